/*
 * Code-behind for a XAML resource dictionary; the constructor loads the entries defined in its
 * markup.
 */
using Xamarin.Forms;

namespace Zalvidex.Mobile.Resources
{
    public partial class Colors : ResourceDictionary
    {
        public Colors()
        {
            InitializeComponent();
        }
    }
}
