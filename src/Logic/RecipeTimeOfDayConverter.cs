/*
 * Picks a single localized time-of-day label for a weekly diet plan recipe from its serving flags,
 * returning the same labels RecipeTimeOfDayComparer ranks. It works only for one-way bindings to
 * strings.
 */
using System;
using System.Globalization;

using Zalvidex.Mobile.Models;
using Zalvidex.Mobile.Resources;

using Xamarin.Forms;

namespace Zalvidex.Mobile.Logic
{
    public class RecipeTimeOfDayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null recipe yields the literal text "null value" before the target type is
            // checked.
            if (value == null)
            {
                return "null value";
            }

            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a string");
            }

            var recipe = (WeeklyDietPlanRecipeBindingModel)value;
            // Breakfast wins over every other flag. Snack flags are checked before lunch and
            // dinner, so a recipe allowed both as morning snack and at lunch shows MorningSnack.
            if (recipe.CanBeServedAtBreakfast)
            {
                return Localization.Breakfast;
            }
            else
            {
                if (recipe.CanBeServedAsEveningSnack && recipe.CanBeServedAsMorningSnack)
                {
                    return Localization.Snack;
                }
                else if (recipe.CanBeServedAsMorningSnack)
                {
                    return Localization.MorningSnack;
                }
                else if (recipe.CanBeServedAsEveningSnack)
                {
                    return Localization.EveningSnack;
                }
                else if (recipe.CanBeServedAtLunch)
                {
                    return Localization.Lunch;
                }
                else if (recipe.CanBeServedAtDinner)
                {
                    return Localization.Dinner;
                }

                // A recipe with no flag set falls back to the combined Snack label.
                return Localization.Snack;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
