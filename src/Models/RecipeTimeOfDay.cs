/*
 * Extends a recipe with one flag for each of the five meal slots of a day, marking where it may be
 * served.
 */
namespace Zalvidex.Mobile.Models
{
    public class RecipeTimeOfDay : Recipe
    {
        public bool CanBeServedAsMorningSnack { get; set; }

        public bool CanBeServedAsEveningSnack { get; set; }

        public bool CanBeServedAtBreakfast { get; set; }

        public bool CanBeServedAtLunch { get; set; }

        public bool CanBeServedAtDinner { get; set; }
    }
}
