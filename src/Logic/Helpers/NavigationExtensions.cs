/*
 * Builds a navigation path, e.g. "Home" becomes "CustomMasterDetailPage/NavigationPage/Home".
 */
namespace Zalvidex.Mobile.Logic.Helpers
{
    public static class NavigationExtensions
    {
        public static string GetNavigationPage(this string page)
        {
            return "CustomMasterDetailPage/NavigationPage/" + page;
        }
    }
}
