/*
 * Builds a Xamarin.Forms content page from its compiled XAML, logging any load failure to the
 * console.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvidex.Mobile.Views.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiversificationTooLatePage : ContentPage
    {
        public DiversificationTooLatePage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                // A bare throw keeps the original stack trace, so construction still fails.
                throw;
            }
        }
    }
}
