/*
 * One selectable day count, paired with the label shown for it.
 */
namespace Zalvidex.Mobile.Models.OnBoarding
{
    public class DiversificationStartValue
    {
        public short NumberOfDays { get; set; }

        public string Label { get; set; }
    }
}
