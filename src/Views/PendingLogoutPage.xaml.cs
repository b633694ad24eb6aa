/*
 * Code-behind for a Xamarin.Forms view whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingLogoutPage
    {
        public PendingLogoutPage()
        {
            // Creates the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
