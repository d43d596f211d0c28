// Stand-in for UnityEngine's Microphone: one device that "hears" the mono WAV file named by the MIC_WAV environment variable
// (16-bit PCM or 32-bit float; none set = silence). The file is written into the looping clip at its own sample rate as
// unscaled (simulated) time passes; after its end the device hears silence.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Microphone
    {
        public const string EnvironmentVariable = "MIC_WAV";
        const string DeviceName = "Built-in Microphone";

        static AudioClip clip;
        static bool recording, looping;
        static float[] source = new float[0];
        static int rate;
        static double startTime;
        static long firstChunk, written;

        static string cachedKey;
        static float[] cachedSamples;
        static int cachedRate;

        public static string[] devices { get { return new[] { DeviceName }; } }

        // A file fixes the rate (min = max = its rate); without one any rate is accepted (0, 0).
        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
        {
            minFreq = maxFreq = LoadFile() ? cachedRate : 0;
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            bool hasFile = LoadFile();
            source = hasFile ? cachedSamples : new float[0];
            rate = hasFile ? cachedRate : frequency;
            clip = AudioClip.Create("Microphone", lengthSec * rate, 1, rate, false);
            clip.beforeRead = Pump;
            looping = loop;
            recording = true;
            startTime = Time.unscaledTime;
            // One frame's worth is there at once, so the position is past 0 right after Start.
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            firstChunk = Math.Max(1, rate / fps);
            written = 0;
            Pump();
            return clip;
        }

        public static void End(string deviceName)
        {
            Pump();
            recording = false;
        }

        public static bool IsRecording(string deviceName)
        {
            Pump();
            return recording;
        }

        public static int GetPosition(string deviceName)
        {
            Pump();
            return recording ? (int)(written % clip.samples) : 0;
        }

        // Writes the samples heard since the last call (file samples, then silence) into the clip.
        static void Pump()
        {
            if (!recording || clip == null || clip.samples == 0) return;
            long target = firstChunk + (long)Math.Floor((Time.unscaledTime - startTime) * rate);
            if (!looping && target >= clip.samples)
            {
                target = clip.samples;
                recording = false;
            }
            for (long i = Math.Max(written, target - clip.samples); i < target; i++)
                clip.SetSample(i, i < source.Length ? source[i] : 0f);
            if (target > written) written = target;
        }

        // Reads MIC_WAV once per file version; false when the variable is unset or empty.
        static bool LoadFile()
        {
            string path = Environment.GetEnvironmentVariable(EnvironmentVariable);
            if (string.IsNullOrEmpty(path)) return false;
            var info = new FileInfo(path);
            if (!info.Exists) throw new FileNotFoundException(EnvironmentVariable + " names a missing file", path);
            string key = info.FullName + "|" + info.Length + "|" + info.LastWriteTimeUtc.Ticks;
            if (key != cachedKey)
            {
                cachedSamples = ReadWav(File.ReadAllBytes(path), out cachedRate);
                cachedKey = key;
            }
            return true;
        }

        // RIFF/WAVE: format 1 (PCM, 16-bit) or 3 (IEEE float, 32-bit), also inside WAVE_FORMAT_EXTENSIBLE.
        // Several channels are averaged to mono.
        static float[] ReadWav(byte[] b, out int sampleRate)
        {
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
                throw new InvalidDataException(EnvironmentVariable + ": not a RIFF/WAVE file");
            int format = 0, channels = 0, bits = 0;
            sampleRate = 0;
            for (int pos = 12; pos + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                long size = BitConverter.ToUInt32(b, pos + 4);
                int body = pos + 8;
                if (id == "fmt ")
                {
                    format = BitConverter.ToUInt16(b, body);
                    channels = BitConverter.ToUInt16(b, body + 2);
                    sampleRate = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToUInt16(b, body + 14);
                    if (format == 0xFFFE && size >= 40) format = BitConverter.ToUInt16(b, body + 24);
                }
                else if (id == "data")
                {
                    if (channels == 0) throw new InvalidDataException(EnvironmentVariable + ": data before fmt chunk");
                    int width = bits / 8;
                    if (!(format == 1 && bits == 16) && !(format == 3 && bits == 32))
                        throw new NotSupportedException(EnvironmentVariable + ": only 16-bit PCM or 32-bit float WAV (format " + format + ", " + bits + " bits)");
                    long bytes = Math.Min(size, b.Length - body);
                    int frames = (int)(bytes / (width * channels));
                    var result = new float[frames];
                    for (int f = 0; f < frames; f++)
                    {
                        float sum = 0f;
                        for (int c = 0; c < channels; c++)
                        {
                            int at = body + (f * channels + c) * width;
                            sum += format == 1 ? BitConverter.ToInt16(b, at) / 32768f : BitConverter.ToSingle(b, at);
                        }
                        result[f] = sum / channels;
                    }
                    return result;
                }
                pos = (int)Math.Min(b.Length, body + size + (size & 1));
            }
            throw new InvalidDataException(EnvironmentVariable + ": no data chunk");
        }
    }
}
