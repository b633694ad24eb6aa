/*
 * Code-behind for a resource dictionary whose entries come from its compiled XAML.
 */
namespace Zalvidex.Mobile.Resources
{
	using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fonts : ResourceDictionary
    {
	    public Fonts ()
	    {
		    // Loads the entries declared in the paired XAML into this dictionary.
		    InitializeComponent ();
        }
    }
}
