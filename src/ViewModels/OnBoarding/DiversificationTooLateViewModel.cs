/*
 * Shows a single step whose Next command sends the user on to the loading page with the
 * configuration title and text.
 */
using System;
using System.Windows.Input;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Resources;
using Zalvidex.Mobile.Views.OnBoarding;
using Prism.Commands;
using Prism.Navigation;

namespace Zalvidex.Mobile.ViewModels.OnBoarding
{
    public class DiversificationTooLateViewModel : ViewModelBase
    {
        public ICommand NextCommand { get; private set; }
        
        public DiversificationTooLateViewModel(INavigationService navigation) : base(navigation)
        {
            SetUpCommands();
        }

        private void SetUpCommands()
        {
            NextCommand = new DelegateCommand(OnNext);
        }

        private async void OnNext()
        {
            // IsBusy is set before navigating and is not cleared here, so it stays set after the
            // navigation.
            IsBusy = true;
            await NavigationService.NavigateAsync(nameof(LoadingPage), new NavigationParameters
            {
                { "LoadingDetails", new LoadingDetails
                {
                    Title = Localization.LoadingTitle,
                    Contents = Localization.LoadingConfiguration
                } }
            });
        }
    }
}
