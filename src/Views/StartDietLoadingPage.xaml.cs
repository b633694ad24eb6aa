/*
 * Xamarin.Forms page whose constructor just loads the layout declared in its XAML.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views
{
    [DesignTimeVisible(false)]
    public partial class StartDietLoadingPage : ContentPage
    {
        public StartDietLoadingPage()
        {
            // Controls named in the XAML are null until this call creates them.
            InitializeComponent();
        }
    }
}
