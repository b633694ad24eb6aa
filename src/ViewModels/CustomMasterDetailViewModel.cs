/*
 * Provides two string-parameter menu commands. One navigates to a named page inside a
 * NavigationPage; the other opens CustomTabbedPage with the chosen tab passed as a query
 * parameter.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using Prism.Services;

namespace Zalvidex.Mobile.ViewModels
{
    public class CustomMasterDetailViewModel : ViewModelBase
    {

        public DelegateCommand<string> Navigate { get; }

        public DelegateCommand<string> NavigateCustomTab { get; }

        public CustomMasterDetailViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            Navigate = new DelegateCommand<string>(NavigateAsync);
            NavigateCustomTab = new DelegateCommand<string>(NavigateCustomTabAsync);
        }

        private async void NavigateCustomTabAsync(string tab)
        {
            // For tab "X" the URI is NavigationPage/CustomTabbedPage?selectedTab=X; being async
            // void, the command does not wait for it.
            await NavigationService.NavigateAsync($"NavigationPage/CustomTabbedPage?selectedTab={tab}");
        }

        private async void NavigateAsync(string page)
        {
            await NavigationService.NavigateAsync($"NavigationPage/{page}");
        }
    }
}
