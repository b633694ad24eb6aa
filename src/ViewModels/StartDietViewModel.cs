/*
 * Drives the start-diet page. It proposes a start date derived from the onboarding head-start days
 * and opens the loading page with that date. After the command has run, any later arrival on this
 * page sends the user straight back, so returning from the loading page also leaves this page.
 */
using System;
using System.Net.Http;
using System.Windows.Input;
using IdentityModel.Client;
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Resources;
using Zalvidex.Mobile.Services;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Zalvidex.Mobile.ViewModels
{
    public class StartDietViewModel : ViewModelBase
    {
        private readonly IOnBoardingData _onBoardingData;
        private DateTime _startDate;
        private bool _startDateEnabled;

        public ICommand GenerateMenuCommand { get; }

        public DateTime StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }

        public bool StartDateEnabled
        {
            get => _startDateEnabled;
            set => SetProperty(ref _startDateEnabled, value);
        }

        /// <summary>
        /// It is set to true by the command and never reset in this class. Every arrival after the
        /// first generation goes back at once.
        /// </summary>
        public bool GenerateMenuRan { get; set; }

        public StartDietViewModel(INavigationService navigation, IOnBoardingData onBoardingData) : base(navigation)
        {
            _onBoardingData = onBoardingData;
            Title = Localization.PreparingMenu;
            GenerateMenuCommand = new Command(async () =>
            {
                GenerateMenuRan = true;
                await NavigationService.NavigateAsync("StartDietLoadingPage", new NavigationParameters
                {
                    { "PlanStartDate", StartDate }
                });
            });
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (!GenerateMenuRan)
            {
                var onBoardingInfo = await _onBoardingData.GetOnBoardingDataAsync();
                // `*` binds tighter than `??`, so this is (-1 * HeadStartDays) ?? 0. A null head
                // start gives today, and 3 gives three days before today.
                StartDate = DateTime.Today.AddDays(-1 * onBoardingInfo.HeadStartDays ?? 0);
                // The date can be edited only when the head start is exactly 0. A null value is
                // not equal to 0, so it leaves the date locked.
                StartDateEnabled = onBoardingInfo.HeadStartDays == 0;
            }
            else
            {
                await NavigationService.GoBackAsync();
            }
        }
    }
}
