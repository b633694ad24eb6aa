/*
 * A tabbed page whose markup is compiled ahead of time and loaded when the page is constructed.
 */
using Zalvidex.Mobile.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTabbedPage : TabbedPage
    {
        public CustomTabbedPage()
        {
            // Builds the page's tabs from its XAML, so it runs before any named elements are used.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {

        }
    }
}
