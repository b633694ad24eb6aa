// Stand-in for Com.Airbnb.Xamarin.Forms.Lottie (not served): an animation that only keeps the
// progress it was last played to; a tap raises Clicked.
using System;
using Xamarin.Forms;

namespace Lottie.Forms
{
    public enum RepeatMode
    {
        Restart
    }

    public class AnimationView : View
    {
        public AnimationView()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Clicked?.Invoke(this, EventArgs.Empty)) });
        }

        public event EventHandler Clicked;

        public string Animation { get; set; }

        public int RepeatCount { get; set; }

        public RepeatMode RepeatMode { get; set; }

        public bool AutoPlay { get; set; }

        /// <summary>
        /// Where the animation stands, from 0 to 1.
        /// </summary>
        public float Progress { get; private set; }

        public void PlayMinAndMaxProgress(float minProgress, float maxProgress)
        {
            Progress = maxProgress;
        }
    }
}
