/*
 * Feeds the tuner scene generated guitar plucks as its input and checks the note, cents and string
 * states it shows. Pluck synthesizes decaying string tones into a float buffer and writes them as
 * a 16-bit mono WAV file, whose path StartTuner passes to the scene. StartTuner also sets the
 * tutorial flag by reflection before loading.
 */
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TunerTests
{
    static Transform StartTuner(string micWav, bool tutorial = false)
    {
        typeof(TutorialInfo).GetField("_isShowingTutorial", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, tutorial);
        GameRun.Start("Tuner", micWav);
        return GameRun.Find<TunerController>().transform;
    }

    static TMP_Text Text(Transform tuner, string path) => tuner.Find(path).GetComponent<TMP_Text>();

    static void Press(Transform tuner, string path) => tuner.Find(path).GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// The cents label must hold a plain integer, or int.Parse throws.
    /// </summary>
    static int Cents(Transform tuner) => int.Parse(Text(tuner, "Tracer Head/Cents").text);

    /// <summary>
    /// 113 Hz against A at 110 Hz is 1200·log2(113/110) ≈ 47 cents, past the limit, so that row
    /// expects "Too high!" and the string out of tune. Exact pitches expect 0 within ±3.
    /// </summary>
    [Theory]
    [InlineData(110.0, "A", 0, false)]
    [InlineData(113.0, "A", 47, true)]
    [InlineData(82.41, "E", 0, false)]
    [InlineData(329.63, "e", 0, false)]
    public void PluckShowsItsStringAndCents(double hz, string name, int cents, bool tooHigh)
    {
        // Three seconds of audio holding one pluck that starts at 0.5 s and lasts 2.5 s, ending at
        // the buffer's end.
        var tuner = StartTuner(Pluck.Wav(Pluck.Samples(3, (hz, 0.5, 2.5))));
        EngineHost.Step(100);
        Assert.True(Text(tuner, "activeNoteText").gameObject.activeSelf);
        Assert.Equal(name, Text(tuner, "activeNoteText").text);
        Assert.InRange(Cents(tuner), cents - 3, cents + 3);
        var limit = Text(tuner, "needleLimitText");
        Assert.Equal(tooHigh ? "Too high!" : null, limit.gameObject.activeSelf ? limit.text : null);
        Assert.Equal(!tooHigh, tuner.Find("Strings/" + name).GetComponent<TunerNote>().inTune);
    }

    [Fact]
    public void SilenceShowsNoStringAndBackReturnsToMenu()
    {
        TunerInfo.tunerReturnScene = PrivariaScene.Menu;
        // A null path gives no pluck, so no note shows, only the auto label, and no string is in
        // tune.
        var tuner = StartTuner(null);
        EngineHost.Step(120);
        Assert.True(Microphone.IsRecording(null));
        Assert.False(tuner.Find("Permissions Popup").gameObject.activeSelf);
        Assert.False(Text(tuner, "activeNoteText").gameObject.activeSelf);
        Assert.True(Text(tuner, "autoText").gameObject.activeSelf);
        Assert.DoesNotContain(tuner.GetComponentsInChildren<TunerNote>(), n => n.inTune);
        Press(tuner, "Back");
        GameRun.StepUntilScene("Menu");
    }

    [Fact]
    public void SelectedStringLocksTheTuner()
    {
        var tuner = StartTuner(Pluck.Wav(Pluck.Samples(3, (146.83, 0.5, 2.5))));
        Press(tuner, "Strings/A");
        EngineHost.Step(100);
        Assert.Equal("A", Text(tuner, "activeNoteText").text);
        // With A selected, a D pluck at 146.83 Hz reads about 1200·log2(146.83/110) ≈ 500 cents,
        // far too high.
        Assert.InRange(Cents(tuner), 490, 510);
        Assert.Equal("Too high!", Text(tuner, "needleLimitText").text);
        Assert.False(tuner.Find("Strings/D").GetComponent<TunerNote>().inTune);

        Press(tuner, "Auto Button");
        EngineHost.Step(30);
        Assert.Equal("D", Text(tuner, "activeNoteText").text);
    }

    [Fact]
    public void AllSixStringsInTuneFinishTheTutorialAndOpenTheFirstExercise()
    {
        // The six open-string pitches, each plucked for 2 s starting at 0.5, 2.5 … 10.5 s, so all
        // of them fit in 13 s.
        var plucks = new[] { 82.41, 110, 146.83, 196, 246.94, 329.63 }.Select((hz, i) => (hz, 0.5 + 2 * i, 2.0)).ToArray();
        var tuner = StartTuner(Pluck.Wav(Pluck.Samples(13, plucks)), tutorial: true);
        ExercisesHandlerSingleton.Instance.SetCurrentGoalSong("song.9", "song.9.annotation.0", () => { }, e => { });
        Assert.True(tuner.Find("Intro Popup").gameObject.activeSelf);
        Press(tuner, "Intro Popup/Close");

        var complete = tuner.Find("Tuning Complete Popup").gameObject;
        // Waits up to 900 steps for all six strings to count as in tune.
        Assert.True(EngineHost.StepUntil(() => complete.activeSelf, 900));
        Assert.Equal("<color=#38E49E>6</color>/6", Text(tuner, "Strings In Tune").text);
        Press(tuner, "Tuning Complete Popup/Start Practice");
        Assert.False(TutorialInfo.isShowingTutorial);
        Assert.True(PrivariaPlayerPrefs.HasShownTutorial());
        Assert.True(PrivariaPlayerPrefs.HasScheduledIdleNotification());
        GameRun.StepUntilScene("Game");
    }
}

/// <summary>
/// Plucked strings (Karplus–Strong with a fractional delay, so each string is in tune) at 44.1 kHz.
/// </summary>
static class Pluck
{
    public const int Rate = 44100;

    public static float[] Samples(double seconds, params (double hz, double at, double length)[] notes)
    {
        // All plucks are summed into this one buffer.
        var mix = new float[(int)(seconds * Rate)];
        var random = new System.Random(1);
        foreach (var (hz, at, length) in notes)
        {
            // The two-point average adds half a sample to the loop, so the delay is rate/hz - 0.5.
            double delay = Rate / hz - 0.5;
            var y = new double[(int)(length * Rate)];
            for (int n = 0; n < y.Length; n++)
            {
                // The first delay+1 samples are noise in [-1, 1). For example, at 110 Hz the delay
                // is 44100/110 - 0.5 ≈ 400.41, so samples 0 to 401 are noise. This also keeps i -
                // 1 from going below zero later.
                if (n <= delay + 1)
                {
                    y[n] = random.NextDouble() * 2 - 1;
                    continue;
                }
                double t = n - delay, f = t - Math.Floor(t);
                int i = (int)t;
                // Reads the signal delay samples back by linear interpolation at t and t - 1,
                // averages the two, and scales by 0.996 so the tone decays.
                y[n] = 0.996 * 0.5 * (y[i] + f * (y[i + 1] - y[i]) + y[i - 1] + f * (y[i] - y[i - 1]));
            }
            // Starts at sample at·Rate and stops at the note's end or the buffer's end, whichever
            // comes first. Anything past that is cut off.
            for (int n = 0, start = (int)(at * Rate); n < y.Length && start + n < mix.Length; n++)
            {
                mix[start + n] += (float)(0.5 * y[n]);
            }
        }
        return mix;
    }

    public static string Wav(float[] samples)
    {
        string path = Path.Combine(Path.GetTempPath(), "guitargame-tests", Guid.NewGuid().ToString("N") + ".wav");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using var w = new BinaryWriter(File.Create(path));
        // Standard RIFF header: the chunk size is 36 plus the data bytes, then a 16-byte PCM
        // format block for one channel at Rate, with 2 bytes per sample and 16 bits.
        w.Write("RIFF"u8); w.Write(36 + samples.Length * 2); w.Write("WAVEfmt "u8);
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(Rate); w.Write(Rate * 2); w.Write((short)2); w.Write((short)16);
        w.Write("data"u8); w.Write(samples.Length * 2);
        foreach (float s in samples)
        {
            // Clamps to [-1, 1] before scaling, so summed notes cannot wrap past the 16-bit range.
            w.Write((short)(Math.Clamp(s, -1f, 1f) * 32000));
        }
        return path;
    }
}
