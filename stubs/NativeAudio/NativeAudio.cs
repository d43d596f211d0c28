// Stand-in for E7 Native Audio: no native output here, so a loaded clip is kept and each play is counted and logged.
using UnityEngine;

namespace E7.Native
{
    public static class NativeAudio
    {
        public static bool Initialized { get; private set; }

        public static void Initialize() { Initialized = true; }

        public static NativeAudioPointer Load(AudioClip audioClip) { return new NativeAudioPointer(audioClip); }
    }

    public class NativeAudioPointer
    {
        public AudioClip Clip { get; }
        public int PlayCount { get; private set; }

        internal NativeAudioPointer(AudioClip clip) { Clip = clip; }

        public void Play()
        {
            PlayCount++;
            Debug.Log("NativeAudio: play " + (Clip != null ? Clip.name : "(no clip)"));
        }
    }
}
