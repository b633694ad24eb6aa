/*
 * On arrival it runs logout through IAuthenticationService, then goes to LoadingPage with the
 * standard loading title and configuration text, so the prerequisite service picks the next page.
 */
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services.Infrastructure;
using Zalvidex.Mobile.Views;
using Prism.Navigation;
using Prism.Services;
using System;
using Xamarin.Essentials;

namespace Zalvidex.Mobile.ViewModels
{
    public class LogoutViewModel : ViewModelBase
    {
        private readonly IAuthenticationService _authenticationService;

        public LogoutViewModel(INavigationService navigation, IAuthenticationService authenticationService)
            : base(navigation)
        {
            _authenticationService = authenticationService;
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Navigation starts only after the logout call has finished.
            await _authenticationService.PerformLogoutAsync();
            await NavigationService.NavigateAsync("LoadingPage", new NavigationParameters
                {
                    { "LoadingDetails", new LoadingDetails { Title = Resources.Localization.LoadingTitle, Contents = Resources.Localization.LoadingConfiguration } }
                });

        }
    }
}
