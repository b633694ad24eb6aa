/*
 * Drives the onboarding screen where the child's name, sex flag and diversification choice are
 * entered. OnNavigatedTo fills the fields from the "OnBoardingDetails" parameter and turns its
 * diversification text into an enum value. OnNextAsync turns that value back into the same text.
 * It rejects the empty choice, saves the details through the prerequisite service, and navigates
 * to the loading page only when the save succeeds. The diversification text is kept in sync by
 * hand in two places: the parsing in OnNavigatedTo and the building of the details in OnNextAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Models.OnBoarding;
using Zalvidex.Mobile.Resources;
using Zalvidex.Mobile.Services.Infrastructure;
using Zalvidex.Mobile.Views.OnBoarding;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace Zalvidex.Mobile.ViewModels.OnBoarding
{
    public class BasicInfoViewModel : ViewModelBase
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly IPrerequisiteService _prerequisiteService;
        private string _name;
        private bool _isBoy;
        private DiversificationTypeBindingModel _diversificationType;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public bool IsBoy
        {
            get => _isBoy;
            set => SetProperty(ref _isBoy, value);
        }

        public DiversificationTypeBindingModel DiversificationType
        {
            get => _diversificationType;
            set => SetProperty(ref _diversificationType, value);
        }

        /// <summary>
        /// Each read builds a new list of new instances, so items from two reads are never the same
        /// objects. That is why the selected entry is matched by Value rather than by reference.
        /// </summary>
        public ICollection<DiversificationTypeBindingModel> DiversificationTypes => new List<DiversificationTypeBindingModel>
        {
            new DiversificationTypeBindingModel
            {
                // The empty-label entry stands for "nothing chosen". It is the value OnNextAsync
                // rejects with the validation alert.
                Label = string.Empty,
                Value = Models.DiversificationTypes.None
            },
            new DiversificationTypeBindingModel
            {
                Label = Localization.ProfileDiversificationTypeClassic,
                Value = Models.DiversificationTypes.Classic
            },
            new DiversificationTypeBindingModel
            {
                Label = Localization.ProfileDiversificationTypeBLW,
                Value = Models.DiversificationTypes.BLW
            },
        };

        public ICommand NextCommand { get; private set; }
        public ICommand ChildSexToggleCommand { get; private set; }

        public BasicInfoViewModel(INavigationService navigation, IPageDialogService pageDialogService, IPrerequisiteService prerequisiteService)
            : base(navigation)
        {
            _pageDialogService = pageDialogService;
            _prerequisiteService = prerequisiteService;

            SetUpCommands();
        }

        private void SetUpCommands()
        {
            NextCommand = new DelegateCommand(OnNextAsync);
            // Each execution flips the current flag, so two taps return to the starting value.
            ChildSexToggleCommand = new DelegateCommand(() => IsBoy = !IsBoy);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            
            // When the parameter is missing, the error is reported and the method stops. The
            // fields then keep whatever values they already had.
            if (!parameters.TryGetValue<OnBoardingInfoDetails>("OnBoardingDetails", out var onBoardingDetails))
            {
                Crashes.TrackError(new System.Exception("Can't get required parameter in BasicInfoViewModel"));
                return;
            }

            
            // Blank or whitespace text maps to None and exactly "Clasic" maps to Classic. Any
            // other non-blank text, such as "BLW", maps to BLW.
            var diversification = string.IsNullOrWhiteSpace(onBoardingDetails.DiversificationType) ? Models.DiversificationTypes.None : (onBoardingDetails.DiversificationType == "Clasic" ? Models.DiversificationTypes.Classic : Models.DiversificationTypes.BLW);

            // Every value produced above has an entry in the list, so a match is found whenever
            // the parameter was read.
            DiversificationType = DiversificationTypes.FirstOrDefault(dt => dt.Value == diversification);
            Name = onBoardingDetails.Name;
            // A null IsBoy becomes false.
            IsBoy = onBoardingDetails.IsBoy.GetValueOrDefault();
        }

        private async void OnNextAsync()
        {
            // IsBusy is cleared on each early return. On success it stays set while the page
            // navigates away.
            IsBusy = true;

            if (DiversificationType.Value == Models.DiversificationTypes.None)
            {
                await _pageDialogService.DisplayAlertAsync(Localization.OnBoardValidationAlertTitle, Localization.OnBoardValidationAlert,
                    Localization.DialogUnderstandButton);
                IsBusy = false;
                return;
            }

            // None was rejected above, so only Classic or BLW reach here. Classic becomes "Clasic"
            // and anything else becomes "BLW", matching the strings parsed in OnNavigatedTo.
            var onBoardingInfoDetails = new OnBoardingInfoDetails
            {
                Name = Name,
                IsBoy = IsBoy,
                DiversificationType = DiversificationType.Value == Models.DiversificationTypes.Classic ? "Clasic" : "BLW"
            };

            // A false result means the details were not stored. The user sees the communication
            // alert and stays on this page.
            if (!await _prerequisiteService.SetOnBoardingInfoAsync(onBoardingInfoDetails))
            {
                await _pageDialogService.DisplayAlertAsync(Localization.OnBoardValidationAlertTitle, Localization.OnBoardValidationCommunicationAlert,
                    Localization.DialogUnderstandButton);
                IsBusy = false;
                return;
            }

            await NavigationService.NavigateAsync(nameof(LoadingPage), new NavigationParameters
                {
                    {
                        "LoadingDetails", new LoadingDetails
                        {
                            Title = Localization.LoadingTitle,
                            Contents = Localization.LoadingConfiguration
                        }
                    }
                });
        }
    }
}
