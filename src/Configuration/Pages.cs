/*
 * Names the navigation targets as strings. Each value is produced by nameof and equals its
 * constant's name, except MasterDetailPage.
 */
namespace Zalvidex.Mobile.Configuration
{
    public static class Pages
    {
        /// <summary>
        /// This is the one literal value here, so it differs from the member name. Renaming the
        /// constant leaves this string unchanged.
        /// </summary>
        public const string MasterDetailPage = "CustomMasterDetailPage";

        /// <summary>
        /// Because of nameof, renaming any of these constants also changes the string value it
        /// holds.
        /// </summary>
        public const string LoadingPage = nameof(LoadingPage);

        public const string WeeklyDietPlanPage = nameof(WeeklyDietPlanPage);

        public const string ItemDetailPage = nameof(ItemDetailPage);

        public const string FavoriteItemsPage = nameof(FavoriteItemsPage);

        public const string ShoppingListPage = nameof(ShoppingListPage);

        public const string AboutPage = nameof(AboutPage);

        public const string BasicSettingsPage = nameof(BasicSettingsPage);

        public const string InitErrorPage = nameof(InitErrorPage);

        public const string LoginPage = nameof(LoginPage);

        public const string LogoutPage = nameof(LogoutPage);

        public const string PendingLogoutPage = nameof(PendingLogoutPage);

        public const string StartDietPage = nameof(StartDietPage);

        public const string StartDietLoadingPage = nameof(StartDietLoadingPage);

        public const string DiversificationPage = nameof(DiversificationPage);

        public const string DiversificationTooLatePage = nameof(DiversificationTooLatePage);
    }
}
