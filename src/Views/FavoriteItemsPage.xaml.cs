/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its XAML markup.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Zalvidex.Mobile.Views
{
    [DesignTimeVisible(false)]
    public partial class FavoriteItemsPage : ContentPage
    {
        public FavoriteItemsPage()
        {
            // Builds the XAML-declared elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
