/*
 * Declares platform lookups for the app version and the operating system version, both returned as
 * strings.
 */
namespace Zalvidex.Mobile.Logic.Helpers
{
    public interface INativeHelper
    {
        string GetAppVersion();

        string GetOsVersion();
    }
}
