/*
 * On arrival it runs login through IAuthenticationService, then goes to LoadingPage with the
 * standard loading title and configuration text; that page hands over to the prerequisite service.
 */
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services.Infrastructure;
using Prism.Commands;
using Prism.Navigation;
using System;

namespace Zalvidex.Mobile.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        private readonly IAuthenticationService _authenticationService;

        public LoginViewModel(INavigationService navigation, IAuthenticationService authenticationService)
            : base(navigation)
        {
            _authenticationService = authenticationService;
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Navigation starts only after the login call has finished.
            await _authenticationService.PerformLoginAsync();
            // The same LoadingDetails are sent after logout and after a reset.
            await NavigationService.NavigateAsync("LoadingPage", new NavigationParameters
                {
                    { "LoadingDetails", new LoadingDetails { Title = Resources.Localization.LoadingTitle, Contents = Resources.Localization.LoadingConfiguration } }
                });
            
        }
    }
}
