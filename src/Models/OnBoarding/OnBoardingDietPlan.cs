/*
 * An onboarding diet plan, made up of its code, its details text and the ingredients it contains,
 * which are matched against user selections.
 */
using System.Collections.Generic;

namespace Zalvidex.Mobile.Models.OnBoarding
{
    public class OnBoardingDietPlan
    {
        public string Code { get; set; }

        public string OnBoardingDetails { get; set; }

        public IEnumerable<PlanIngredient> Ingredients { get; set; }
    }
}
