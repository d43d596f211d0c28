/*
 * Checks the pitch and strike detector on synthetic plucks. Detect feeds an 8192-sample window to
 * DetectionAlgorithm every 1/60 s of audio and records each output. Frame turns a time into the
 * index of the last frame whose window ends by then, and the tests assert on those frames. The
 * last test instead runs the MicTest scene on a WAV and reads the lines its controller draws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DetectionTests
{
    /// <summary>
    /// Clones the arrays so each record keeps its own frame's values even if the same arrays are
    /// handed out again.
    /// </summary>
    class Outputs : IHandler
    {
        public List<(double[] peaks, double[] values, int strikes)> frames = new List<(double[], double[], int)>();
        public void Handle(DetectionOutput o) => frames.Add(((double[])o.maxFrequencies.Clone(), (double[])o.maxFrequencyValues.Clone(), o.strikeEventIndex));
    }

    /// <summary>
    /// Feeds the newest 8192 samples each 1/60 s, as AudioController does with a 44.1 kHz microphone.
    /// </summary>
    static Outputs Detect(float[] audio)
    {
        var algo = new DetectionAlgorithm(Pluck.Rate, 20);
        var outputs = new Outputs();
        algo.RegisterHandler(outputs);
        var buffer = new float[8192];
        // end is one past the window's last sample; windows advance by Rate / 60 samples (735 at
        // 44100), and a tail shorter than one step is never fed.
        for (int end = buffer.Length; end <= audio.Length; end += Pluck.Rate / 60)
        {
            Array.Copy(audio, end - buffer.Length, buffer, 0, buffer.Length);
            algo.HandleData(buffer, 0);
        }
        return outputs;
    }

    /// <summary>
    /// At 44100, Frame(0.5) = (22050 − 8192) / 735 = 18.85, truncated to 18, a frame whose window
    /// ends at sample 21422, just before 0.5 s.
    /// </summary>
    static int Frame(double seconds) => (int)((seconds * Pluck.Rate - 8192) / (Pluck.Rate / 60));

    [Fact]
    public void PluckIsHeardAtItsPitchAndSilenceAsNothing()
    {
        var frames = Detect(Pluck.Samples(1.5, (110, 0.5, 1))).frames;
        // Every frame before that one holds only the silence before the pluck, and its first peak
        // slot holds 0.
        Assert.All(frames.Take(Frame(0.5)), f => Assert.Equal(0, f.peaks[0]));
        Assert.Equal(0, frames[Frame(0.5)].strikes);

        // A window of about 0.19 s that ends by 1.0 s lies wholly inside the note ringing from 0.5
        // s.
        var (peaks, values, _) = frames[Frame(1.0)];
        int strongest = Array.IndexOf(values, values.Max());
        // The detector's scale is the tuner's less 8 (A2 = 25 there): 17, with the octave at 29.
        Assert.InRange(peaks[strongest], 16.95, 17.05);
        // The octave, 220 Hz, sits 12 above at 29, so the scale steps in semitones.
        Assert.Contains(peaks, p => Math.Abs(p - 29) < 0.05);
    }

    [Fact]
    public void StrikeCounterRisesOnEachPluckNotWhileItRings()
    {
        var frames = Detect(Pluck.Samples(3.5, (110, 0.5, 1.5), (146.83, 2.0, 1.5))).frames;
        var rises = Enumerable.Range(1, frames.Count - 1).Where(i => frames[i].strikes > frames[i - 1].strikes).ToList();
        // Ten frames allow about 0.17 s of reaction after the pluck starts.
        Assert.InRange(rises.First(), Frame(0.5), Frame(0.5) + 10);
        Assert.Contains(rises, i => i >= Frame(2.0) && i <= Frame(2.0) + 10);
        Assert.DoesNotContain(rises, i => i > Frame(1.0) && i < Frame(2.0));
        // Rises must be at least 5 frames (about 83 ms) apart.
        Assert.All(rises.Zip(rises.Skip(1)), r => Assert.True(r.Second - r.First >= 5));
    }

    [Fact]
    public void MicTestScreenShowsVolumeRateAndDetectorValues()
    {
        GameRun.Start("MicTest", Pluck.Wav(Pluck.Samples(2, (110, 0.2, 1.8))));
        EngineHost.Step(60);
        var micTest = GameRun.Find<MicTestController>();
        Assert.Contains("sample rate: 44100", micTest.text.text);
        Assert.True(float.Parse(micTest.text.text.Split('\n')[0].Substring("Loudness: ".Length)) > 0.01f);
        // The result trace peaks at the pluck's note: bin (17 - 9.5) * 20 of 52 notes * 20 steps.
        var result = micTest.resultLine.GetComponent<LineRenderer>();
        Assert.Equal(52 * 20, result.positionCount);
        var ys = Enumerable.Range(0, result.positionCount).Select(i => result.GetPosition(i).y).ToList();
        // (17 − 9.5) × 20 = 150; the range allows two points on either side.
        Assert.InRange(ys.IndexOf(ys.Max()), 148, 152);

        // The average trace is three quarters of the spectrum's mean over the 20 bins around each bin.
        float[] Heights(LineRenderer line) => Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i).y - Screen.height * 0.9f).ToArray();
        var spectrum = Heights(micTest.spectrumLine.GetComponent<LineRenderer>());
        var average = Heights(micTest.spectrumAverageLine.GetComponent<LineRenderer>());
        // For each i from 10 to 10 short of the end, points i − 9 to i + 10 are averaged, so the
        // window never runs off the array; the tolerance is 0.01.
        Assert.All(Enumerable.Range(10, spectrum.Length - 20), i => Assert.Equal(0.75 * spectrum.Skip(i - 9).Take(20).Average(), average[i], 0.01));
    }
}
