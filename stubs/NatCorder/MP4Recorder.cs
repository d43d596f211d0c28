// Stand-in for NatCorder's MP4Recorder: no video encoder here, so frames are only counted; Dispose writes the committed
// audio samples to a ".mp4" file under Application.persistentDataPath (a RIFF/WAVE file, 32-bit float) and reports its
// path on the next frame, as the real recorder reports once encoding has finished.
using System;
using System.Collections.Generic;
using System.IO;
using NatCorder.Dispatch;
using UnityEngine;

namespace NatCorder
{
    public sealed class MP4Recorder : IMediaRecorder
    {
        readonly int width, height, sampleRate, channelCount;
        readonly Action<string> recordingCallback;
        readonly List<float> samples = new List<float>();
        RenderTexture frame;

        public int FrameCount { get; private set; }

        public MP4Recorder(int width, int height, float framerate, int sampleRate, int channelCount,
            Action<string> recordingCallback, int bitrate = 5909760, int keyframeInterval = 3)
        {
            this.width = width;
            this.height = height;
            this.sampleRate = sampleRate;
            this.channelCount = channelCount;
            this.recordingCallback = recordingCallback;
        }

        public RenderTexture AcquireFrame()
        {
            return frame ?? (frame = new RenderTexture(width, height, 24));
        }

        public void CommitFrame(RenderTexture frame, long timestamp) { FrameCount++; }

        public void CommitSamples(float[] sampleBuffer, long timestamp) { samples.AddRange(sampleBuffer); }

        public void Dispose()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            string path = Path.Combine(Application.persistentDataPath, "recording_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_fff") + ".mp4");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                int dataBytes = samples.Count * 4;
                w.Write("RIFF"u8); w.Write(36 + dataBytes); w.Write("WAVE"u8);
                w.Write("fmt "u8); w.Write(16); w.Write((short)3); w.Write((short)channelCount);
                w.Write(sampleRate); w.Write(sampleRate * channelCount * 4); w.Write((short)(channelCount * 4)); w.Write((short)32);
                w.Write("data"u8); w.Write(dataBytes);
                foreach (float s in samples) w.Write(s);
            }
            var callback = recordingCallback;
            new MainDispatcher().Dispatch(() => callback?.Invoke(path));
        }
    }
}
