/*
 * Backs a profile settings page. On navigation it loads the onboarding details from
 * IOnBoardingData and maps them into bindable properties for name, sex, egg and milk choices and
 * diversification type, while weight and height come from Settings. Saving writes weight and
 * height to Settings and sends the same loaded details object, updated in place, back to the
 * store. The other commands log out, open account pages in the external browser, reset the
 * onboarding details or flip the child's sex. IsBusy blocks a second save while one is running.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Collections.Generic;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Zalvidex.Mobile.Models.OnBoarding;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services;
using System.Threading.Tasks;
using System.Globalization;
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Logic.Helpers;
using Zalvidex.Mobile.Resources;

namespace Zalvidex.Mobile.ViewModels
{
    public class BasicSettingsViewModel : ViewModelBase
    {
        private readonly IOnBoardingData _onBoardingData;

        private readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// Fetched in OnNavigatedTo, then changed and sent back by save; it stays null if the load
        /// failed.
        /// </summary>
        private OnBoardingInfoDetails _loadedDetails;

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        /// Selections for the egg and milk pickers, each set to an entry taken from BooleanValues
        /// by matching Value.
        /// </summary>
        private BooleanValueBindingModel _allowsEgg;
        private BooleanValueBindingModel _allowsMilk;
        public BooleanValueBindingModel AllowsEgg
        {
            get => _allowsEgg;
            set => SetProperty(ref _allowsEgg, value);
        }

        public BooleanValueBindingModel AllowsMilk
        {
            get => _allowsMilk;
            set => SetProperty(ref _allowsMilk, value);
        }

        private bool _isBoy;
        public bool IsBoy
        {
            get => _isBoy;
            set => SetProperty(ref _isBoy, value);
        }

        private int _weight;
        public int Weight
        {
            get { return _weight; }
            set { SetProperty(ref _weight, value); }
        }

        private int _height;
        public int Height
        {
            get { return _height; }
            set { SetProperty(ref _height, value); }
        }

        private DiversificationTypeBindingModel _diversificationType;
        public DiversificationTypeBindingModel DiversificationType
        {
            get => _diversificationType;
            set => SetProperty(ref _diversificationType, value);
        }

        /// <summary>
        /// Each get builds a new list, so the code below finds the selected entry by its Value
        /// rather than keeping a reference to it.
        /// </summary>
        public ICollection<BooleanValueBindingModel> BooleanValues
        {
            get
            {
                return new List<BooleanValueBindingModel>
                {
                    new BooleanValueBindingModel { Label = Localization.Yes, Value = true },
                    new BooleanValueBindingModel { Label = Localization.No, Value = false }
                };
            }
        }

        /// <summary>
        /// Also rebuilt on each get; the two entries cover both DiversificationTypes values that
        /// OnNavigatedTo can choose.
        /// </summary>
        public ICollection<DiversificationTypeBindingModel> DiversificationTypes
        {
            get
            {
                return new List<DiversificationTypeBindingModel>
                {
                    new DiversificationTypeBindingModel { Label = Localization.ProfileDiversificationTypeClassic, Value = Models.DiversificationTypes.Classic },
                    new DiversificationTypeBindingModel { Label = Localization.ProfileDiversificationTypeBLW, Value = Models.DiversificationTypes.BLW }
                };
            }
        }

        public ICommand SaveSettingsCommand { get; private set; }
        public ICommand LogoutCommand { get; private set; }
        public ICommand ChangePasswordCommand { get; private set; }
        public ICommand DeleteAccountCommand { get; private set; }
        public ICommand ResetDetailsCommand { get; private set; }
        public ICommand ChildSexToggleCommand { get; private set; }

        public BasicSettingsViewModel(INavigationService navigation, IOnBoardingData onBoardingData, IPageDialogService pageDialogService)
: base(navigation)
        {
            _onBoardingData = onBoardingData;
            _pageDialogService = pageDialogService;
            SetUpCommands();
        }

        private void SetUpCommands()
        {
            SaveSettingsCommand = new DelegateCommand(async () => await ExecuteSaveSettingsAsync());
            LogoutCommand = new DelegateCommand(async () => await ExecuteLogoutAsync());
            ChangePasswordCommand = new DelegateCommand(async () => await ExecuteChangePasswordAsync());
            DeleteAccountCommand = new DelegateCommand(async () => await ExecuteDeleteAccountAsync());
            ResetDetailsCommand = new DelegateCommand(async () => await ExecuteResetDetailsAsync());
            // Only flips the local value; nothing is stored until SaveSettingsCommand runs.
            ChildSexToggleCommand = new DelegateCommand(() =>
            {
                IsBoy = !IsBoy;
            });
        }

        /// <summary>
        /// Prism does not await this void method, so the page can appear before the details arrive;
        /// every failure is caught and logged.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                _loadedDetails = await _onBoardingData.GetOnBoardingDataAsync();
                Name = _loadedDetails.Name;
                // A null sex in the stored details shows as false.
                IsBoy = _loadedDetails.IsBoy.GetValueOrDefault();

                // Only the exact string "Clasic" maps to Classic; any other value, null included,
                // maps to BLW.
                var diversification = _loadedDetails.DiversificationType == "Clasic" ? Models.DiversificationTypes.Classic : Models.DiversificationTypes.BLW;
                DiversificationType = DiversificationTypes.FirstOrDefault(dt => dt.Value == diversification);

                // A null AllowEggs counts as true, so the "Yes" entry is selected; AllowMilk below
                // works the same way.
                AllowsEgg = BooleanValues.FirstOrDefault(bv => bv.Value == (_loadedDetails.AllowEggs ?? true));
                AllowsMilk = BooleanValues.FirstOrDefault(bv => bv.Value == (_loadedDetails.AllowMilk ?? true));

                // Weight and height come from local Settings, not from the onboarding details.
                Weight = Settings.Weight;
                Height = Settings.Height;
            }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExecuteSaveSettingsAsync()
        {
            // A second tap while a save is running returns at once.
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                // Settings are written before the store call, so weight and height are kept even
                // if that call fails.
                Settings.Weight = Weight;
                Settings.Height = Height;

                _loadedDetails.Name = Name;
                _loadedDetails.IsBoy = IsBoy;
                // Egg, milk and diversification choices are not copied back, so only name and sex
                // reach the store. If loading failed, _loadedDetails is null and this throws into
                // the catch below, which tells the user.
                await _onBoardingData.SetOnBoardingDataAsync(_loadedDetails);
            }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
                // Any failure, a network error or a missing _loadedDetails alike, leads to the
                // same alert after it is logged.
                await _pageDialogService.DisplayAlertAsync(Localization.OnBoardValidationAlertTitle, Localization.OnBoardValidationCommunicationAlert,
                    Localization.DialogUnderstandButton);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExecuteLogoutAsync()
        {
            // Only the culture code is removed here; LogoutPage carries out the actual logout.
            SecureStorage.Remove("CurrentCultureCode");

            await NavigationService.NavigateAsync("LogoutPage");
        }

        private async Task ExecuteChangePasswordAsync()
        {
            // CurrentCulture.Name, for example "en-US", is passed as the cultureCode query value.
            var cultureCode = CultureInfo.CurrentCulture.Name;
            await Launcher.OpenAsync(new Uri($"https://accounts.weaning-planner.example/AccountPassword/ForgotPassword?isMobile=true&cultureCode={cultureCode}"));
        }

        private async Task ExecuteDeleteAccountAsync()
        {
            var cultureCode = CultureInfo.CurrentCulture.Name;
            await Launcher.OpenAsync(new Uri($"https://accounts.weaning-planner.example/AccountDelete/DeleteAccount?isMobile=true&cultureCode={cultureCode}"));
            // Runs once the browser launch has been awaited; PendingLogoutPage removes the stored
            // tokens.
            await NavigationService.NavigateAsync("PendingLogoutPage");
        }

        private async Task ExecuteResetDetailsAsync()
        {
            // Unlike save, there is no guard here; the method sets IsBusy right away.
            IsBusy = true;
            try
            {
                await _onBoardingData.ResetOnBoardingDetailsAsync();
                // LoadingViewModel shows these details for one second, then routes to whichever
                // page the prerequisite service picks.
                await NavigationService.NavigateAsync($"LoadingPage", new NavigationParameters
                {
                    { "LoadingDetails", new LoadingDetails { Title = Localization.LoadingTitle, Contents = Localization.LoadingConfiguration } }
                });
            }
            catch (InvalidOperationException)
            {
                // An InvalidOperationException from the reset shows a fixed message to the user;
                // other exceptions are only logged.
                await _pageDialogService
                    .DisplayAlertAsync(Localization.OnBoardValidationAlertTitle, "Nu se mai poate reseta", Localization.DialogUnderstandButton);
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
