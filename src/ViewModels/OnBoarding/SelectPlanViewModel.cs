/*
 * Runs the onboarding step where the user picks ingredients to choose a diet plan. OnNavigatedTo
 * takes the onboarding details, loads plans and ingredients, and preselects the plan already
 * recorded in the details, if any. Each tap on an ingredient toggles it and then recomputes which
 * ingredients belong to a plan that still covers the selection, disabling all others. OnNext runs
 * the same coverage test to pick the plan, writes its code into the details and saves them before
 * opening the loading page.
 */
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Models.OnBoarding;
using Zalvidex.Mobile.Resources;
using Zalvidex.Mobile.Services;
using Zalvidex.Mobile.Services.Infrastructure;
using Zalvidex.Mobile.Views.OnBoarding;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Zalvidex.Mobile.ViewModels.OnBoarding
{
    /// <summary>
    /// Onboarding step where the user narrows the diet plans by picking ingredients; the first plan
    /// that holds every selected ingredient is saved.
    /// </summary>
    public class SelectPlanViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// The onboarding answers received on navigation; OnNext writes the plan code into this
        /// instance.
        /// </summary>
        private OnBoardingInfoDetails _details;
        private readonly IPrerequisiteService _prerequisiteService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IOnBoardingDietPlanData _dietPlanRepository;
        /// <summary>
        /// _values holds every loaded plan, and _ingredients holds the full list whose items carry
        /// selection and enabled state.
        /// </summary>
        private List<OnBoardingDietPlan> _values;
        private OnBoardingDietPlan _selectedValue;
        private List<PlanIngredient> _ingredients;
        private List<PlanIngredient> _filteredIngredients;

        #endregion

        #region Props

        /// <summary>
        /// Set by OnNavigatedTo from a stored plan code and by OnNext from the current selection.
        /// </summary>
        public OnBoardingDietPlan SelectedValue { get => _selectedValue; set => SetProperty(ref _selectedValue, value); }

        public List<OnBoardingDietPlan> Values
        {
            get => _values;
            set => SetProperty(ref _values, value);
        }

        public List<PlanIngredient> Ingredients
        {
            get => _ingredients;
            set => SetProperty(ref _ingredients, value);
        }

        public List<PlanIngredient> FilteredIngredients
        {
            get => _filteredIngredients;
            set => SetProperty(ref _filteredIngredients, value);
        }


        #endregion

        #region Commands

        public ICommand ItemSelectedCommand { get; set; }

        public ICommand NextCommand { get; private set; }

        #endregion Commands

        #region C'tor
        public SelectPlanViewModel(INavigationService navigation,
            IOnBoardingDietPlanData dietPlan,
            IPrerequisiteService prerequisiteService,
            IPageDialogService pageDialogService)
            : base(navigation)
        {
            _dietPlanRepository = dietPlan;
            _pageDialogService = pageDialogService;
            _prerequisiteService = prerequisiteService;

            SetUpCommands();
        }

        private void SetUpCommands()
        {
            NextCommand = new DelegateCommand(OnNext);
            // The tapped PlanIngredient arrives as the command parameter.
            ItemSelectedCommand = new DelegateCommand<PlanIngredient>(OnItemSelected);
        }

        #endregion

        private void OnItemSelected(PlanIngredient selected)
        {
            // Find compares by reference, so the parameter has to be one of the instances held in
            // Ingredients.
            var item = Ingredients.Find(x => x == selected);

            // Taps on disabled items are ignored, so new picks come only from plans that still
            // match.
            if (!item.IsEnabled)
                return;

            item.IsSelected = !item.IsSelected;

            // A lazy query that is re-run for each plan below, so it already includes the toggle
            // just made.
            var allSelected = Ingredients.Where(x => x.IsSelected);
    
            // Keeps the plans whose ingredient codes include every selected code, then takes their
            // ingredients, distinct by code. For example, with plans A{rice, carrot} and B{carrot,
            // pea}, selecting rice leaves only A, so pea gets disabled. With nothing selected,
            // both plans remain, because All is true on an empty set.
            var availableItems = Values
                .Where(p => allSelected.All(x => p.Ingredients.Any(y => y.Code == x.Code)))
                .SelectMany(x => x.Ingredients)
                .GroupBy(x => x.Code)
                .Select(x => x.First()).ToList();

            // Every ingredient, selected or not, is enabled or disabled according to whether its
            // code appears in that set.
            Ingredients.ForEach(x => x.IsEnabled = availableItems.Any(y => x.Code == y.Code));
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            
            // Uses the same key as the other onboarding step. On a miss, the error is reported to
            // App Center Crashes and nothing is loaded.
            if (!parameters.TryGetValue("OnBoardingDetails", out OnBoardingInfoDetails details))
            {
                Crashes.TrackError(new Exception("Can't get required parameter in SelectPlanViewModel"));
                return;
            }
            else
            {
                _details = details;
            }

            // Plans and the ingredient list arrive together in one result.
            var plans = await _dietPlanRepository.GetAvailableDietPlansAsync(true);

            // ToList copies into List<T> so that filtering can use Find and ForEach.
            Values = plans.Plans.ToList();
            Ingredients = plans.Ingredients.ToList();
            // Points at the same list instance as Ingredients, so both bindings show the same item
            // objects.
            FilteredIngredients = Ingredients;

            // Without a stored plan code nothing is preselected. With a code that matches no
            // loaded plan, SelectedValue is left as it was.
            if (string.IsNullOrWhiteSpace(details.DietPlanCode))
                return;

            var planItem = Values.FirstOrDefault(v => v.Code == details.DietPlanCode);

            if (planItem == null)
                return;

            SelectedValue = planItem;
        }

        /// <summary>
        /// Picks the first plan whose ingredients cover all selected ingredients, saves its code and
        /// opens the loading page. IsBusy is cleared on the failure paths only.
        /// </summary>
        private async void OnNext()
        {
            IsBusy = true;

            // A lazy query over the current selection state.
            var allSelected = Ingredients.Where(x => x.IsSelected);

            // Uses the same coverage test as the filtering. With nothing selected, the first plan
            // is picked, because All holds on an empty set.
            SelectedValue = Values.FirstOrDefault(plan => allSelected.All(x => plan.Ingredients.Any(y => y.Code == x.Code)));

            // No plan covers the selected set, so the user is warned and nothing is saved.
            if (SelectedValue == null)
            {
                await _pageDialogService.DisplayAlertAsync(Localization.OnBoardValidationAlertTitle,
                    Localization.OnBoardValidationAlert,
                    Localization.DialogUnderstandButton);

                IsBusy = false;

                return;
            }

            // Only the code is stored, and it stays in _details even if the save below fails.
            _details.DietPlanCode = SelectedValue.Code;

            // On a failed save the user stays here with the selection intact and can tap again to
            // retry.
            if (!await _prerequisiteService.SetOnBoardingInfoAsync(_details))
            {
                await _pageDialogService.DisplayAlertAsync(
                    Localization.OnBoardValidationAlertTitle,
                   Localization.OnBoardValidationCommunicationAlert,
                    Localization.DialogUnderstandButton);

                IsBusy = false;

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
    }
}
