/*
 * Maps a weekly diet-plan recipe model onto its binding model by copying it field by field, with
 * no network or storage access.
 */
using Zalvidex.Mobile.Models;

namespace Zalvidex.Mobile.Services
{
    public class DietPlanRecipeProvider : IDietPlanRecipeProvider
    {
        public WeeklyDietPlanRecipeBindingModel GetRecipeBindingModel(WeeklyDietPlanRecipe recipe)
        {
            // Every field is copied as is, except DateRecommended, which keeps only the date part
            // of the DateTime. For example, 14:30 on a given day becomes midnight of that same
            // day, so comparisons on the binding model work by whole days.
            return new WeeklyDietPlanRecipeBindingModel
            {
                Code = recipe.Code,
                Name = recipe.Name,
                ThumbnailPath = recipe.ThumbnailPath,
                DateRecommended = recipe.DateRecommended.Date,
                MinMonths = recipe.MinMonths,
                Vitamins = recipe.Vitamins,
                CanBeServedAsMorningSnack = recipe.CanBeServedAsMorningSnack,
                CanBeServedAsEveningSnack = recipe.CanBeServedAsEveningSnack,
                CanBeServedAtBreakfast = recipe.CanBeServedAtBreakfast,
                CanBeServedAtLunch = recipe.CanBeServedAtLunch,
                CanBeServedAtDinner = recipe.CanBeServedAtDinner,
                IsFavorite = recipe.IsFavorite
            };
        }
    }
}
