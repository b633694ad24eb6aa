/*
 * Code-behind for a XAML resource dictionary, compiled at build time rather than parsed at
 * runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            // Fills this dictionary with the resources declared in its XAML markup.
            InitializeComponent();
        }
    }
}
