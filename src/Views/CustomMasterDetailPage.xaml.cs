/*
 * A master-detail page whose content is declared in XAML that is compiled at build time.
 */
namespace Zalvidex.Mobile.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CustomMasterDetailPage : Xamarin.Forms.MasterDetailPage {
        
        public CustomMasterDetailPage() {
            // Builds the page from its XAML declaration.
            this.InitializeComponent();
        }
    }
}
