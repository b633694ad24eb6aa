/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML and is hidden from
 * designers.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartDietPage : ContentPage
    {
        public StartDietPage()
        {
            // Builds the XAML-declared controls; they are null until this runs.
            InitializeComponent();
        }
    }
}
