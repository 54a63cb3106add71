// Stand-in for Plugin.SimpleAudioPlayer (not served here): the phone has the speaker; this only notes what would play.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(Stream audioStream);
        bool Load(string fileName);
        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new Player();

        class Player : ISimpleAudioPlayer
        {
            string loaded;
            public bool Load(Stream audioStream) { loaded = audioStream == null ? null : "stream"; return loaded != null; }
            public bool Load(string fileName) { loaded = fileName; return fileName != null; }
            public void Play() { if (loaded != null) Console.WriteLine("[sound] " + loaded); }
        }
    }
}
