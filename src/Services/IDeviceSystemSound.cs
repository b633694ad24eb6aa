/*
 * Declares a pair of calls that switch the device's system sound on and off.
 */
namespace Zalvidex.Mobile.Services
{
    public interface IDeviceSystemSound
    {
        void EnableSound();
        void DisableSound();
    }
}
