/*
 * Code-behind for a Xamarin.Forms content page whose XAML markup is compiled at build time.
 */
using Zalvidex.Mobile.Resources;
using Zalvidex.Mobile.ViewModels;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingListPage : ContentPage
    {
        public ShoppingListPage ()
        {
            // Builds the controls declared in the page's XAML; named elements stay null until this
            // runs.
            InitializeComponent ();
        }
    }
}
