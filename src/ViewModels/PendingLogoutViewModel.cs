/*
 * Reached after the account-deletion page opens in the browser. On arrival it removes the stored
 * culture code and the access, refresh and identity tokens from SecureStorage. Its Next command
 * sets IsBusy and goes to LogoutPage, which carries out the logout.
 */
using Zalvidex.Mobile.Views;
using Prism.Commands;
using Prism.Navigation;
using System;
using Xamarin.Essentials;

namespace Zalvidex.Mobile.ViewModels
{
    public class PendingLogoutViewModel : ViewModelBase
    {
        public System.Windows.Input.ICommand NextCommand { get; private set; }

        public PendingLogoutViewModel(INavigationService navigation)
            : base(navigation)
        {
            SetUpCommands();
        }

        private void SetUpCommands()
        {
            NextCommand = new DelegateCommand(OnNextAsync);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Removes the tokens as soon as the page appears, before the user presses Next.
            SecureStorage.Remove("CurrentCultureCode");
            SecureStorage.Remove("AccessToken");
            SecureStorage.Remove("RefreshToken");
            SecureStorage.Remove("IdentityToken");
        }

        private async void OnNextAsync()
        {
            IsBusy = true;
            await NavigationService.NavigateAsync("LogoutPage");
        }
    }
}
