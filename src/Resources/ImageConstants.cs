namespace Zalvidex.Mobile.Resources
{
    public static class ImageConstants
    {
        public const string Question = "resource://Zalvidex.Mobile.Resources.Images.question.svg";
        public const string Snack = "resource://Zalvidex.Mobile.Resources.Images.snack.svg";
        public const string Dinner = "resource://Zalvidex.Mobile.Resources.Images.dinner.svg";
        public const string Breakfast = "resource://Zalvidex.Mobile.Resources.Images.breakfast.svg";
        public const string Lunch = "resource://Zalvidex.Mobile.Resources.Images.lunch.svg";
        /// <summary>
        /// This is the only entry whose file name is not the lowercase form of its constant's name.
        /// </summary>
        public const string Share = "resource://Zalvidex.Mobile.Resources.Images.share-blue.svg";
        public const string Boy = "resource://Zalvidex.Mobile.Resources.Images.boy.svg";
        public const string Girl = "resource://Zalvidex.Mobile.Resources.Images.girl.svg";
        public const string Sample = "resource://Zalvidex.Mobile.Resources.Images.sample.svg";
    }
}
