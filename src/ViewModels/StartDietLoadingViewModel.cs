/*
 * Serves as a timed loading screen for menu generation. On arrival it reads the plan start date
 * passed by StartDietViewModel, pauses, and asks the menu service to generate recipes for that
 * date using the stored access token. It alerts on failure, pauses again, and returns to the
 * previous page.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using IdentityModel.Client;
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Resources;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Zalvidex.Mobile.ViewModels
{
    public class StartDietLoadingViewModel : ViewModelBase
    {
        private readonly IPageDialogService _pageDialogService;

        public StartDietLoadingViewModel(INavigationService navigation, IPageDialogService pageDialogService) : base(navigation)
        {
            _pageDialogService = pageDialogService;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without the date, the error is reported and the method returns before any request.
            // In that case the page does not navigate back on its own.
            if (!parameters.TryGetValue<DateTime>("PlanStartDate", out var planStartDate))
            {
                Crashes.TrackError(new Exception("Can't get required parameter in StartDietLoadingViewModel"));
                return;
            }

            // Fixed 2.5 second pauses come before and after the request, so the page stays up for
            // at least five seconds.
            await Task.Delay(2500);
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Configuration.Settings.MenuUrl);
                
                // The token is read from secure storage under the key "AccessToken" and sent as a
                // bearer header.
                client.SetBearerToken(await SecureStorage.GetAsync("AccessToken"));
                
                // The date is sent in the path as yyyyMMdd, e.g. 2024-03-05 becomes 20240305. A
                // failed status or request only shows an alert, and the page still navigates back
                // afterwards.
                HttpResponseMessage response = null;
                try
                {
                    // The POST carries an empty body labelled as JSON. Only the date in the path
                    // tells the service which week to generate.
                    response = await client.PostAsync($"recipes/generate/{planStartDate:yyyyMMdd}", new StringContent(string.Empty, Encoding.UTF8, "application/json"));
                }
                catch (Exception exception)
                {
                    Crashes.TrackError(exception);
                }

                if (response == null || !response.IsSuccessStatusCode)
                {
                    await _pageDialogService.DisplayAlertAsync(Localization.StartDietMenuPreparation, Localization.StartDietMenuPreparationError, "OK");
                }
            }
            
            await Task.Delay(2500);
            await NavigationService.GoBackAsync();
        }
    }
}
