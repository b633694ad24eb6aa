using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        /// <summary>
        /// Shows the app and OS versions and the link to the recommendations' sources.
        /// </summary>
        public AboutPage()
        {
            InitializeComponent();
        }
    }
}
