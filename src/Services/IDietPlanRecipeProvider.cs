/*
 * Converts a weekly diet plan recipe into its WeeklyDietPlanRecipeBindingModel form.
 */
using Zalvidex.Mobile.Models;

namespace Zalvidex.Mobile.Services
{
    public interface IDietPlanRecipeProvider
    {
        WeeklyDietPlanRecipeBindingModel GetRecipeBindingModel(WeeklyDietPlanRecipe recipe);
    }
}
