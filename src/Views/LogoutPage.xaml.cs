using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPage : ContentPage
    {
        /// <summary>
        /// Shown while the view model signs out.
        /// </summary>
        public LogoutPage()
        {
            InitializeComponent();
        }
    }
}
