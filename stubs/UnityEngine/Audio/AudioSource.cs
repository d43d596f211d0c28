// Stand-in for UnityEngine's AudioSource: no sound output; keeps the play/pause state and the play position in unscaled time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        bool playing, paused;
        float startedAt, pausedPosition;

        /// <summary>
        /// Read-only here; Unity's AudioSource.time also has a setter that seeks within the clip.
        /// </summary>
        public float time
        {
            get
            {
                if (!playing) return pausedPosition;
                float t = Time.unscaledTime - startedAt;
                float len = clip != null ? clip.length : 0f;
                return len <= 0 ? t : loop ? t % len : Mathf.Min(t, len);
            }
        }

        public bool isPlaying
        {
            get { return playing && (loop || clip == null || Time.unscaledTime - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = paused = false;
            pausedPosition = 0f;
        }

        public void Pause()
        {
            if (!playing) return;
            pausedPosition = time;
            playing = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            startedAt = Time.unscaledTime - pausedPosition;
        }
    }
}
