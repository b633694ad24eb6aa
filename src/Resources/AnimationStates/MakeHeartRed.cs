/*
 * Trigger action that, on the main thread, sets the sender's Lottie animation to progress 1 to 1,
 * holding its last frame; any exception is swallowed.
 */
using Lottie.Forms;
using Xamarin.Forms;

namespace Zalvidex.Mobile.Resources.AnimationStates
{
    public class MakeHeartRed : TriggerAction<AnimationView>
    {
        protected override void Invoke(AnimationView sender)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    sender.PlayMinAndMaxProgress(1f, 1f);
                }
                catch { }
            });
        }
    }
}
