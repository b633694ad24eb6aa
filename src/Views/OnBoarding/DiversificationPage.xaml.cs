/*
 * Loads the page's compiled XAML, printing any load exception to the console.
 */
using System;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiversificationPage
    {
        public DiversificationPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
            	Console.WriteLine(ex);
            	// A bare throw keeps the original stack trace and still fails construction.
            	throw;
            }
        }
    }
}
