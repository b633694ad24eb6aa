using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentPage
    {
        /// <summary>
        /// Shows the loading title and detail while the next page is chosen.
        /// </summary>
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
