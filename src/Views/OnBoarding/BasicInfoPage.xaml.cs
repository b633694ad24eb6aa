/*
 * Code-behind for a XAML-compiled content page that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasicInfoPage : ContentPage
    {
        public BasicInfoPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
