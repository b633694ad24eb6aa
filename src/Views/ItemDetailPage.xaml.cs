/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
namespace Zalvidex.Mobile.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Zalvidex.Mobile.Logic;
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailPage : ContentPage
    {
        public ItemDetailPage()
        {
            // Builds the XAML-defined controls; named elements are null until this runs.
            this.InitializeComponent();
        }
    }
}
