/*
 * Shows a platform toast message with either a long or a short duration.
 */
namespace Zalvidex.Mobile.Services.PlatformSpecific
{
    public interface IToastMessages
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
