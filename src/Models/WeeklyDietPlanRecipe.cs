/*
 * A time-of-day recipe tagged with the date the weekly plan recommends it for.
 */
using System;

namespace Zalvidex.Mobile.Models
{
    public class WeeklyDietPlanRecipe : RecipeTimeOfDay
    {
        public DateTime DateRecommended { get; set; }
    }
}
