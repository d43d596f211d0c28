using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// Recording a game from the pause menu, then saving, deleting or previewing it; tip videos in practice.
/// </summary>
public class VideoTests
{
    static Button ButtonNamed(string name) => UnityEngine.Object.FindObjectsOfType<Button>(true).Single(b => b.name == name);

    static void Press(string name)
    {
        var button = ButtonNamed(name);
        Assert.True(button.gameObject.activeInHierarchy, name + " is hidden");
        button.onClick.Invoke();
    }

    static string VideosDir => Path.Combine(Application.persistentDataPath, "videos");

    // Toggles recording in the pause menu, plays on for the given time, toggles it off again; returns the
    // recording the popup offers.
    static string Record(double seconds, out double from, out double to)
    {
        from = to = 0;
        foreach (bool on in new[] { true, false })
        {
            Press("Pause Button");
            if (!ButtonNamed("videoRecordButton").gameObject.activeInHierarchy) Press("More");
            Press("videoRecordButton");
            Assert.True(EngineHost.StepUntil(() => GameInfo.isRecording == on, 10));
            if (on) from = Time.unscaledTime; else to = Time.unscaledTime;
            Press("Resume");
            Assert.True(EngineHost.StepUntil(() => !PauseMenu.GameIsPaused, 300));
            if (on) EngineHost.Step((int)(seconds * 60));
        }
        var view = GameRun.Find<VideoDownloaderView>();
        Assert.True(EngineHost.StepUntil(() => view.isShowing, 10));
        return GameRun.Find<VideoStreamer>().GetComponentInChildren<VideoPlayer>().url;
    }

    static float[] WavSamples(string path, int width)
    {
        byte[] b = File.ReadAllBytes(path);
        return Enumerable.Range(0, (b.Length - 44) / width).Select(i => width == 4 ? BitConverter.ToSingle(b, 44 + 4 * i) : BitConverter.ToInt16(b, 44 + 2 * i) / 32768f).ToArray();
    }

    // A song from the songs list (none chosen: the bundled fallback track), not recording yet.
    static void StartGame(string wav = null)
    {
        GameInfo.selectedSong = null;
        GameInfo.isPracticeMode = false;
        GameInfo.isRecording = false;
        Microphone.End(null);
        GameRun.Start("Game", wav);
        Assert.True(EngineHost.StepUntil(() => Microphone.IsRecording(null), 10));
    }

    [Fact]
    public void RecordingHoldsTheMicrophoneAndIsSavedDeletedOrPreviewed()
    {
        string wav = Pluck.Wav(Pluck.Samples(20, Enumerable.Range(0, 40).Select(i => (110.0 + 20 * i, i * 0.5, 0.5)).ToArray()));
        StartGame(wav);
        // The device started during the frame just stepped and heard one frame's samples at once.
        double micStart = Time.unscaledTime - 2 * Time.unscaledDeltaTime;
        EngineHost.Step(30);

        // The recording holds the WAV's samples from the toggle on to the toggle off.
        float[] mic = WavSamples(wav, 2);
        string first = Record(0.5, out double from, out double to);
        float[] got = WavSamples(first, 4);
        int at = Enumerable.Range(0, mic.Length - got.Length).FirstOrDefault(k => Enumerable.Range(0, got.Length).All(i => Math.Abs(mic[k + i] - got[i]) < 1e-4), -1);
        Assert.InRange(at / 44100.0 + micStart - from, -0.1, 0.1);
        Assert.InRange((at + got.Length) / 44100.0 + micStart - to, -0.1, 0.1);

        // Preview plays the recording to its end and holds off the automatic save; Save moves it to videos/.
        var player = GameRun.Find<VideoStreamer>().GetComponentInChildren<VideoPlayer>();
        Press("Preview");
        Assert.True(EngineHost.StepUntil(() => player.isPlaying, 10));
        Assert.Equal((first, Math.Round(got.Length / 44100.0, 6)), (player.url, Math.Round(player.length, 6)));
        Assert.True(EngineHost.StepUntil(() => !player.isPlaying, (int)(player.length * 60) + 2));
        EngineHost.Step(180);
        Assert.True(File.Exists(first));
        Press("Save");
        Assert.EndsWith("_" + Path.GetFileName(first), Directory.GetFiles(VideosDir).Single());
        Assert.False(File.Exists(first));

        // Delete removes the next recording, and leaving the game saves nothing more.
        Press("Resume");
        Assert.True(EngineHost.StepUntil(() => !PauseMenu.GameIsPaused, 300));
        string second = Record(0.5, out _, out _);
        Press("Delete");
        Assert.False(File.Exists(second));
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            Press("Pause Button");
            Press("Exit");
            GameRun.StepUntilScene("GameOver");
        }
        finally { Console.SetOut(console); }
        Assert.DoesNotContain("game_save_video", log.ToString());
        Assert.Single(Directory.GetFiles(VideosDir));
    }

    [Fact]
    public void UndecidedRecordingsAreSavedAfterTheCountdownOrWhenTheGameEnds()
    {
        StartGame();
        // A recording stopped before the camera's first frames leaves nothing and does not hold up the next.
        Press("Pause Button");
        Press("More");
        Press("videoRecordButton");
        EngineHost.Step(1);
        Press("videoRecordButton");
        EngineHost.Step(1);
        Press("Resume");
        Assert.True(EngineHost.StepUntil(() => !PauseMenu.GameIsPaused, 300));
        string first = Record(0.5, out _, out _);
        EngineHost.Step(3 * 60 + 2);
        Assert.False(GameRun.Find<VideoDownloaderView>().isShowing);
        Assert.EndsWith("_" + Path.GetFileName(first), Directory.GetFiles(VideosDir).Single());

        Press("Pause Button");
        Press("videoRecordButton");
        Press("Resume");
        EngineHost.Step(150);
        var webcam = GameRun.Find<CameraController>().webCamTexture;
        Press("Pause Button");
        Press("Exit");
        GameRun.StepUntilScene("GameOver");
        EngineHost.Step(2);
        Assert.Equal(2, Directory.GetFiles(VideosDir).Length);
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.mp4"));
        // Recording is still asked for, but the camera is let go with the game.
        Assert.True(GameInfo.isRecording);
        Assert.False(webcam.isPlaying);
    }

    [Fact]
    public void PracticeTipPlaysItsClipOnceInTheOverlay()
    {
        GameInfo.isRecording = false;
        GameRun.Start("Startup");
        ExercisesHandlerSingleton.Instance.SetCurrentGoalSong("song.27", "song.27.annotation.0", () => { }, e => throw e);
        ExercisesHandlerSingleton.Instance.PlayCurrentExercise();
        GameRun.StepUntilScene("Game");
        var task = ExercisesHandlerSingleton.Instance.currentExercise.exercise.Task;
        Assert.Equal("one_note_e.mp4", task.VideoHref);

        var player = GameRun.Find<VideoOverlay>().videoPlayer;
        Assert.True(EngineHost.StepUntil(() => player.isPlaying, 10));
        Assert.Equal(GameInfo.toolTipVideoPath + "/one_note_e.mp4", player.url);
        Assert.True(File.Exists(player.url));
        float started = Time.unscaledTime;
        Assert.True(EngineHost.StepUntil(() => !player.isPlaying, 200));
        Assert.Equal(VideoPlayer.DefaultLength, Time.unscaledTime - started, 1);
        EngineHost.Step(120);
        Assert.False(player.isPlaying);
    }
}
