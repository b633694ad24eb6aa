/*
 * Drives the onboarding step where the user picks a day count from a fixed list and sets whether
 * milk and eggs are allowed. The constructor fills twelve day options and selects the first, and
 * the add and subtract commands move through that list by index. OnNavigatedTo has to receive the
 * onboarding details under the "OnBoardingDetails" key before Continue is tapped. Continue writes
 * the choices into that object, saves it through the prerequisite service and, on success, opens
 * the loading page.
 */
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Models.OnBoarding;
using Zalvidex.Mobile.Services.Infrastructure;
using Zalvidex.Mobile.Views.OnBoarding;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Zalvidex.Mobile.Resources;

namespace Zalvidex.Mobile.ViewModels.OnBoarding
{
    public class DiversificationViewModel : ViewModelBase
    {
        private readonly IPrerequisiteService _prerequisiteService;
        private readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// The onboarding answers object received from the previous page. Continue writes into this
        /// same instance and then saves it.
        /// </summary>
        private OnBoardingInfoDetails _details;

        #region Diversification

        /// <summary>
        /// Holds the fixed option instances; CurrentDiversificationValue always points at one of
        /// them after construction.
        /// </summary>
        private List<DiversificationStartValue> _diversificationList;

        private DiversificationStartValue _currentDiversificationValue;

        /// <summary>
        /// IndexOf matches by reference, since DiversificationStartValue does not override Equals.
        /// It returns -1 when the current value is not one of the list's own instances.
        /// </summary>
        private int CurrentDiversificationIndex => DiversificationList.IndexOf(_currentDiversificationValue);

        /// <summary>
        /// Both dietary flags start as allowed, and the toggle commands overwrite them.
        /// </summary>
        private bool _allowEggs = true;

        private bool _allowMilk = true;

        public bool AllowMilk { get => _allowMilk; set => SetProperty(ref _allowMilk, value); }

        public bool AllowEggs { get => _allowEggs; set => SetProperty(ref _allowEggs, value); }

        public List<DiversificationStartValue> DiversificationList
        {
            get => _diversificationList;
            set => SetProperty(ref _diversificationList, value);
        }

        public DiversificationStartValue CurrentDiversificationValue
        {
            get => _currentDiversificationValue;
            set => SetProperty(ref _currentDiversificationValue, value);
        }

        /// <summary>
        /// Add and subtract step the selected option one place up or down the list.
        /// </summary>
        public ICommand AddCommand { get; set; }

        public ICommand SubtractCommand { get; set; }

        /// <summary>
        /// The toggle commands set the flag to the bool passed as command parameter instead of
        /// flipping the current value.
        /// </summary>
        public ICommand ToggleMilkCommand { get; set; }

        public ICommand ToggleEggsCommand { get; set; }

        #endregion

        /// <summary>
        /// Saves the answers and moves on to the loading page.
        /// </summary>
        public ICommand ContinueCommand { get; set; }

        public DiversificationViewModel(INavigationService navigationService, IPrerequisiteService prerequisiteService, IPageDialogService pageDialogService)
            : base(navigationService)
        {
            _prerequisiteService = prerequisiteService;
            _pageDialogService = pageDialogService;
            // Defaults are set in the constructor, so the view binds to a selected option and both
            // flags from the start.
            InitDefaultData();
            InitCommands();
        }

        private void InitCommands()
        {
            AddCommand = new DelegateCommand(OnAddDaysTapped);
            SubtractCommand = new DelegateCommand(OnSubtractDaysTapped);
            // Xamarin's Command<bool> takes the view's parameter as the new flag value, so the
            // binding has to pass a bool.
            ToggleMilkCommand = new Command<bool>(allowMilk => AllowMilk = allowMilk);
            ToggleEggsCommand = new Command<bool>(allowEggs => AllowEggs = allowEggs);
            ContinueCommand = new DelegateCommand(OnContinueTappedAsync);
        }

        private void InitDefaultData()
        {
            // Twelve options with day counts 0 to 11. The last one uses the 10-plus label, so
            // picking it stores 11 as the day count.
            DiversificationList = new List<DiversificationStartValue>
            {
                new DiversificationStartValue()
                {
                    NumberOfDays = 0,
                    Label = Localization.OnBoardingDiversificationStarted0Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 1,
                    Label = Localization.OnBoardingDiversificationStarted1Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 2,
                    Label = Localization.OnBoardingDiversificationStarted2Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 3,
                    Label = Localization.OnBoardingDiversificationStarted3Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 4,
                    Label = Localization.OnBoardingDiversificationStarted4Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 5,
                    Label = Localization.OnBoardingDiversificationStarted5Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 6,
                    Label = Localization.OnBoardingDiversificationStarted6Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 7,
                    Label = Localization.OnBoardingDiversificationStarted7Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 8,
                    Label = Localization.OnBoardingDiversificationStarted8Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 9,
                    Label = Localization.OnBoardingDiversificationStarted9Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 10,
                    Label = Localization.OnBoardingDiversificationStarted10Days
                },
                new DiversificationStartValue()
                {
                    NumberOfDays = 11,
                    Label = Localization.OnBoardingDiversificationStarted10PlusDays
                }
            };
            // Starts on the first option (0 days) with both flags allowed, matching the field
            // defaults.
            CurrentDiversificationValue = DiversificationList[0];
            AllowMilk = true;
            AllowEggs = true;
        }

        /// <summary>
        /// Copies the choices into the details passed on navigation, saves them, then opens the
        /// loading page; a failed save keeps the user here with an alert. It relies on
        /// OnNavigatedTo having set _details.
        /// </summary>
        private async void OnContinueTappedAsync()
        {
            // Stores the option's NumberOfDays, not its list index; for the last option this is
            // 11.
            _details.HeadStartDays = _currentDiversificationValue.NumberOfDays;
            _details.AllowEggs = AllowEggs;
            _details.AllowMilk = AllowMilk;
            // The details object is already updated at this point, so a later retry sends the same
            // values again.
            if (!await _prerequisiteService.SetOnBoardingInfoAsync(_details))
            {
                await _pageDialogService.DisplayAlertAsync(Localization.OnBoardValidationAlertTitle, Localization.OnBoardValidationCommunicationAlert,
                    Localization.DialogUnderstandButton);
                return;
            }

            // The loading page receives its title and text under the LoadingDetails type name as
            // the key.
            await NavigationService.NavigateAsync(nameof(LoadingPage), new NavigationParameters()
            {
                {nameof(LoadingDetails), new LoadingDetails
                {
                    Title = Localization.LoadingTitle,
                    Contents = Localization.LoadingConfiguration
                }}
            });
        }

        /// <summary>
        /// Moves the selection one option down, toward 0 days.
        /// </summary>
        private void OnSubtractDaysTapped()
        {
            // At the first option nothing changes; from index 3, for example, the selection moves
            // to index 2.
            if (CurrentDiversificationIndex == 0) return;

            CurrentDiversificationValue = DiversificationList[CurrentDiversificationIndex - 1];
        }

        /// <summary>
        /// Moves the selection one option up, toward the 10-plus option.
        /// </summary>
        private void OnAddDaysTapped()
        {
            // With 12 options, Count - 2 is 10, so indexes 0 to 10 can advance; index 10 moves to
            // 11, and 11, the last, stays where it is.
            if (CurrentDiversificationIndex > DiversificationList.Count - 2) return;

            CurrentDiversificationValue = DiversificationList[CurrentDiversificationIndex + 1];
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            
            // The key is a string literal and has to match what the previous page sends. On a
            // miss, the error is reported to App Center Crashes and _details keeps its old value.
            if (!parameters.TryGetValue("OnBoardingDetails", out OnBoardingInfoDetails details))
            {
                Crashes.TrackError(new Exception("Can't get required parameter in DiversificationViewModel"));
                return;
            }

            // Keeps the received instance itself, so the answers written later land in the object
            // the earlier steps filled.
            _details = details;
        }
    }
}
