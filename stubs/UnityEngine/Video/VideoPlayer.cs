// Stand-in for UnityEngine.Video's VideoPlayer: nothing is decoded. Prepare completes on the next frame; playing runs for the
// content's length in unscaled (simulated) time and then raises loopPointReached. A url's length is read from the file when
// it is a RIFF/WAVE file (as the recorder stand-in writes), else it is 2 seconds. The console is told when a clip starts and ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public const double DefaultLength = 2.0;

        public event EventHandler loopPointReached;
        // Nothing is decoded here, so no error is ever reported.
        public event ErrorEventHandler errorReceived { add { } remove { } }

        string _url;
        VideoClip _clip;
        int preparedFrame = -1;
        bool playing;
        double startedAt, position, contentLength;
        readonly Dictionary<ushort, bool> audioTracks = new Dictionary<ushort, bool>();
        readonly Dictionary<ushort, AudioSource> audioTargets = new Dictionary<ushort, AudioSource>();

        public VideoSource source { get; set; }
        // As in Unity, the last of url and clip set is the source; new content must be prepared again.
        public string url { get { return _url; } set { _url = value; source = VideoSource.Url; Stop(); } }
        public VideoClip clip { get { return _clip; } set { _clip = value; source = VideoSource.VideoClip; Stop(); } }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
        public Texture texture { get; private set; }

        public bool isPrepared { get { return preparedFrame >= 0 && Time.frameCount > preparedFrame; } }
        public bool isPlaying { get { return playing; } }
        public double length { get { return preparedFrame >= 0 ? contentLength : 0; } }

        public double time
        {
            get { return playing ? Math.Min(Time.unscaledTime - startedAt, length) : position; }
            set { position = value; startedAt = Time.unscaledTime - value; }
        }

        public void EnableAudioTrack(ushort trackIndex, bool enabled) { audioTracks[trackIndex] = enabled; }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { audioTargets[trackIndex] = source; }

        public void Prepare()
        {
            if (preparedFrame >= 0) return;
            preparedFrame = Time.frameCount;
            contentLength = source == VideoSource.VideoClip ? (clip != null ? clip.length : 0) : UrlLength(url);
            texture = new RenderTexture(16, 9, 0);
        }

        public void Play()
        {
            Prepare();
            if (playing) return;
            playing = true;
            if (position == 0) Debug.Log($"[video: start {ClipName}]");
            startedAt = Time.unscaledTime - position;
        }

        public void Pause()
        {
            if (!playing) return;
            position = time;
            playing = false;
        }

        public void Stop()
        {
            playing = false;
            position = 0;
            preparedFrame = -1;
        }

        // The engine sends Update to every enabled component: at the end the player loops or stops, and loopPointReached fires.
        void Update()
        {
            if (!playing || Time.unscaledTime - startedAt < length) return;
            if (isLooping) startedAt = Time.unscaledTime;
            else { playing = false; position = 0; Debug.Log($"[video: end {ClipName}]"); }
            loopPointReached?.Invoke(this);
        }

        string ClipName => source == VideoSource.Url ? Path.GetFileName(url) : clip?.name;

        static double UrlLength(string url)
        {
            if (string.IsNullOrEmpty(url)) return 0;
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            if (!File.Exists(path)) return DefaultLength;
            byte[] b = File.ReadAllBytes(path);
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return DefaultLength;
            int byteRate = 0;
            for (long pos = 12; pos + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, (int)pos, 4);
                long size = BitConverter.ToUInt32(b, (int)pos + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(b, (int)pos + 16);
                else if (id == "data") return byteRate > 0 ? (double)Math.Min(size, b.Length - pos - 8) / byteRate : DefaultLength;
                pos += 8 + size + (size & 1);
            }
            return DefaultLength;
        }
    }

    public class VideoClip : Object
    {
        public double length { get; set; } = VideoPlayer.DefaultLength;
    }
}
