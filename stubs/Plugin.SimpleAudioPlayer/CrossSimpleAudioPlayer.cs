// Stand-in for Xam.Plugin.SimpleAudioPlayer (not served): the device's speaker, which says what it
// plays instead of playing it.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(Stream audioStream);
        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new ConsoleAudioPlayer();
    }

    /// <summary>
    /// Keeps the loaded sound's length and prints it when played.
    /// </summary>
    public class ConsoleAudioPlayer : ISimpleAudioPlayer
    {
        private long? _length;

        public bool Load(Stream audioStream)
        {
            _length = audioStream?.Length;
            return _length.HasValue;
        }

        public void Play()
        {
            Console.WriteLine(_length.HasValue ? $"[sound] plays {_length} bytes" : "[sound] nothing loaded");
        }
    }
}
