/*
 * Xamarin.Forms page code-behind whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class BasicSettingsPage : ContentPage
    {
        public BasicSettingsPage ()
        {
            // Builds the XAML-declared content; named elements are null until this runs.
            InitializeComponent ();
        }
    }
}
