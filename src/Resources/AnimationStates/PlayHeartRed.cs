/*
 * Trigger action that, on the main thread, plays the sender's Lottie animation over its whole
 * range, progress 0 to 1; any exception is swallowed.
 */
using Lottie.Forms;
using Xamarin.Forms;

namespace Zalvidex.Mobile.Resources.AnimationStates
{
    public class PlayHeartRed : TriggerAction<AnimationView>
    {
        protected override void Invoke(AnimationView sender)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    sender.PlayMinAndMaxProgress(0f, 1f);
                }
                catch { }
            });
        }
    }
}
