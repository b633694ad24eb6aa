using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Shown while the sign-in service is open; the view model signs in as soon as it shows.
        /// </summary>
        public LoginPage()
        {
            InitializeComponent();
        }
    }
}
