/*
 * Carries the diet plans offered during onboarding together with the full ingredient list used to
 * filter them.
 */
using Zalvidex.Mobile.Models.OnBoarding;
using System.Collections.Generic;

namespace Zalvidex.Mobile.Models
{
    public class AvailableDietPlans
    {
        public IEnumerable<OnBoardingDietPlan> Plans { get; set; }

        public IEnumerable<PlanIngredient> Ingredients { get; set; }
    }
}
