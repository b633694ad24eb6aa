/*
 * Trigger action that, on the main thread, sets the sender's Lottie animation to progress 0 to 0,
 * holding its first frame; any exception is swallowed.
 */
using Lottie.Forms;
using Xamarin.Forms;

namespace Zalvidex.Mobile.Resources.AnimationStates
{
    public class MakeHeartGray : TriggerAction<AnimationView>
    {
        protected override void Invoke(AnimationView sender)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    sender.PlayMinAndMaxProgress(0f, 0f);
                }
                catch { }
            });
        }
    }
}
