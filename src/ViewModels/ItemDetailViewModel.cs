/*
 * Shows one recipe's details. On navigation it reads the RecipeCode parameter and fetches the
 * detail from IRecipeDetailData. It then copies the recipe's DisplayVitamins flag and builds a
 * meal-time caption by passing the five serving flags through RecipeTimeOfDayConverter. A missing
 * parameter or a failed fetch is only logged. A command toggles the recipe's favorite state
 * through IFavoriteData.
 */
using Microsoft.AppCenter.Crashes;
using Zalvidex.Mobile.Logic;
using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Globalization;
using System.Net.Http;
using System.Windows.Input;

namespace Zalvidex.Mobile.ViewModels
{
    public class ItemDetailViewModel : ViewModelBase
    {
        private readonly IRecipeDetailData _recipeDetailRepository;
        private readonly IFavoriteData _favoriteRepository;

        /// <summary>
        /// Null until a fetch succeeds; SetMealTypeText reads it.
        /// </summary>
        private RecipeDetail _item;
        public RecipeDetail Item
        {
            get => _item;
            set => SetProperty(ref _item, value);
        }

        private string _mealTypeTitle;
        public string MealTypeTitle
        {
            get => _mealTypeTitle;
            set => SetProperty(ref _mealTypeTitle, value);
        }

        private bool _displayVitamins;
        public bool DisplayVitamins
        {
            get => _displayVitamins;
            set => SetProperty(ref _displayVitamins, value);
        }

        public ICommand ToggleFavoriteRecipeCommand { get; }

        public ItemDetailViewModel(INavigationService navigation, IRecipeDetailData detail, IFavoriteData favoriteRepository)
            : base(navigation)
        {
            _recipeDetailRepository = detail;
            _favoriteRepository = favoriteRepository;
            // The parameter is the shown recipe's code.
            ToggleFavoriteRecipeCommand = new DelegateCommand<string>(async code => await _favoriteRepository.ToggleItemAsync(code));
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without the code, a new exception is logged and Item stays unset.
            if (!parameters.TryGetValue("RecipeCode", out string recipeCode))
            {
                Crashes.TrackError(new Exception("Can't get required parameter in ItemDetailViewModel"));
                return;
            }

            // A failed fetch or a null result is logged and the page stays empty.
            try
            {
                Item = await _recipeDetailRepository.GetDetail(recipeCode);
                DisplayVitamins = Item.DisplayVitamins;
                // Must run after Item is assigned, since it reads Item's serving flags.
                SetMealTypeText();
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
        }

        private void SetMealTypeText()
        {
            // The value converter is called directly: a temporary WeeklyDietPlanRecipeBindingModel
            // carries only the five serving flags, the parameter is null, and the result is cast
            // to string.
            MealTypeTitle = (string)new RecipeTimeOfDayConverter().Convert(new WeeklyDietPlanRecipeBindingModel
            {
                CanBeServedAsMorningSnack = Item.CanBeServedAsMorningSnack,
                CanBeServedAsEveningSnack = Item.CanBeServedAsEveningSnack,
                CanBeServedAtBreakfast = Item.CanBeServedAtBreakfast,
                CanBeServedAtLunch = Item.CanBeServedAtLunch,
                CanBeServedAtDinner = Item.CanBeServedAtDinner
            }, typeof(string), null, CultureInfo.CurrentCulture);
        }
    }
}
