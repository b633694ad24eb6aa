/*
 * Decides the app's first screen after startup. It loads the stored session, sends unauthenticated
 * users to login, and makes sure the server has a language code for the user. It then fetches the
 * onboarding state and routes to the first onboarding step that is still incomplete, or to the
 * main tabbed page. Onboarding pages receive the fetched details as a navigation parameter.
 */
using System.Globalization;
using System.Threading.Tasks;
using Zalvidex.Mobile.Models.OnBoarding;
using Prism.Navigation;
using Xamarin.Essentials;

namespace Zalvidex.Mobile.Services.Infrastructure
{
    public class PrerequisiteService : IPrerequisiteService
    {
        private readonly INavigationService _navigationService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IOnBoardingData _onBoardingData;
        private readonly IUserDetails _userDetails;

        public PrerequisiteService(IAuthenticationService authenticationService,
            IOnBoardingData onBoardingData,
            IUserDetails userDetails,
            INavigationService navigation)
        {
            _navigationService = navigation;
            _authenticationService = authenticationService;
            _userDetails = userDetails;
            _onBoardingData = onBoardingData;
        }

        public async Task<bool> SetOnBoardingInfoAsync(OnBoardingInfoDetails details)
        {
            return await _onBoardingData.SetOnBoardingDataAsync(details);
        }

        public async Task NavigateToAppropriatePageAsync()
        {
            // Initialization has to come first, or IsAuthenticated would read fields that are
            // still unset.
            await _authenticationService.InitializeAsync();
            if (!_authenticationService.IsAuthenticated)
            {
                await _navigationService.NavigateAsync("LoginPage");

            }
            else
            {
                var userInfoDetails = await _userDetails.GetUserInfoDetailsAsync();
                // The device UI culture is saved as the language code only when the server has
                // none. It is sent to the server and also kept locally in secure storage.
                if (string.IsNullOrWhiteSpace(userInfoDetails.LanguageCode))
                {
                    var cultureName = CultureInfo.CurrentUICulture.Name;
                    await _userDetails.SetLanguageCodeAsync(cultureName);
                    await SecureStorage.SetAsync("CurrentCultureCode", cultureName);
                }

                var details = await _onBoardingData.GetOnBoardingDataAsync();
                // Once onboarding is marked done, all the step checks are skipped and navigation
                // falls through to the main page.
                if (!details.Done)
                {
                    var onBoardingParameters = new NavigationParameters { { "OnBoardingDetails", details } };
                    // The steps are checked in order, and each branch returns, so the user lands
                    // on the earliest step with missing data.
                    if (details.IsBoy == null || string.IsNullOrWhiteSpace(details.DiversificationType))
                    {
                        await _navigationService.NavigateAsync("/BasicInfoPage", onBoardingParameters);
                        return;
                    }
                    if (details.HeadStartDays == null || details.AllowMilk == null || details.AllowEggs == null)
                    {
                        await _navigationService.NavigateAsync("/DiversificationPage", onBoardingParameters);
                        return;
                    }
                    // If the head-start value is too large (11 or more, for example 12), it is set
                    // back to null and saved before moving on. The next startup then sends the
                    // user to DiversificationPage, because HeadStartDays is null again.
                    if (details.HeadStartDays > 10)
                    {
                        details.HeadStartDays = null;
                        await SetOnBoardingInfoAsync(details);
                        await _navigationService.NavigateAsync("/DiversificationTooLatePage", onBoardingParameters);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(details.DietPlanCode))
                    {
                        await _navigationService.NavigateAsync("/SelectPlanPage", onBoardingParameters);
                        return;
                    }
                }
                // The leading slash makes this an absolute route in Prism, which resets the
                // navigation stack and opens the weekly diet plan tab.
                await _navigationService.NavigateAsync("/CustomMasterDetailPage/NavigationPage/CustomTabbedPage?selectedTab=WeeklyDietPlanPage");
            }
        }
    }
}
