/*
 * Code-behind for a page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Zalvidex.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WeeklyDietPlanPage : ContentPage
	{
		public WeeklyDietPlanPage()
		{
			// Builds the controls declared in XAML; without this, the page stays empty.
			InitializeComponent();
		}
	}
}
