/*
 * Gathers onboarding answers across steps. The nullable fields stay null until a step fills them.
 */
namespace Zalvidex.Mobile.Models.OnBoarding
{
    public class OnBoardingInfoDetails
    {
        public string Name { get; set; }
        public string DiversificationType { get; set; }
        public short? HeadStartDays { get; set; }
        public bool? AllowEggs { get; set; }
        public bool? AllowMilk { get; set; }
        public bool? IsBoy { get; set; }
        public string DietPlanCode { get; set; }

        /// <summary>
        /// True once DietPlanCode holds non-blank text; null, empty or whitespace-only codes count
        /// as not done.
        /// </summary>
        public bool Done => !string.IsNullOrWhiteSpace(DietPlanCode);
    }
}
