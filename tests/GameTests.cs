using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using E7.Native;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Game scene played from the microphone stand-in: plucks are made from the notes the game laid out.
/// </summary>
public class GameTests : IDisposable
{
    // Practice leaves its mode behind for later tests otherwise.
    public void Dispose()
    {
        GameInfo.isPracticeMode = false;
        GameInfo.gameMode = GameMode.Normal;
    }

    // The detector reports a pluck about 0.1 s after it starts (its window is 8192 samples).
    const double Latency = 0.1;

    /// <summary>
    /// Opens Game with a fresh non-practice state; with no song chosen it plays the bundled fallback track.
    /// </summary>
    public static GameController OpenGame()
    {
        GameInfo.selectedSong = null;
        GameInfo.isPracticeMode = false;
        GameInfo.gameMode = GameMode.Normal;
        GameInfo.gameOverInfo = null;
        GameInfo.isMetronome = false;
        GameRun.Start("Game");
        return GameRun.Find<GameController>();
    }

    /// <summary>
    /// Right after a Game scene has laid its notes out (its microphone starts on the next frame): the
    /// microphone will hear a pluck of each note shifted by offset(i) seconds from its arrival at the
    /// play line (minus the detector's latency), none where offset gives null.
    /// </summary>
    static void HearPlucks(Func<int, double?> offset)
    {
        var notes = UnityEngine.Object.FindObjectsOfType<Note>(true).OrderBy(n => n.startPos).ToArray();
        var plucks = notes.Select((n, i) => (n, at: offset(i))).Where(p => p.at != null)
            .Select(p => (Hz(p.n), p.n.TimeFromPlayLine() + Time.unscaledDeltaTime - Latency + p.at.Value, 1.5)).ToArray();
        double length = notes.Max(n => n.TimeFromPlayLine()) + 3;
        Environment.SetEnvironmentVariable("MIC_WAV", Pluck.Wav(Pluck.Samples(length, plucks)));
    }

    static double Hz(Note note) => 440 * Math.Pow(2, (note.annotationNote.Pitch.PitchNumber - 69) / 12.0);

    static T Private<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    static void Press(string button) =>
        UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == button).onClick.Invoke();

    public static string Label(string name, bool hidden = false) => UnityEngine.Object.FindObjectsOfType<TMP_Text>(hidden).First(t => t.name == name).text;

    [Fact]
    public void PlayingTheTrackIsScoredFromTheMicrophone()
    {
        // Song 9 track 2 (7 notes) chosen on the songs list and played with silence: every note is
        // missed, and the results come endDelay (3 s) after the last miss.
        GameInfo.isPracticeMode = false;
        GameInfo.gameMode = GameMode.Normal;
        ScreensTests.StartAt("SongsList");
        GameRun.Find<SongsListController>().OnSongCellSelected(Array.FindIndex(SongsListInfo.songs, s => s.id == "song.9"));
        UnityEngine.Object.FindObjectsOfType<ChooseAnnotationCell>()[2].button.onClick.Invoke();
        Press("Play");
        GameRun.StepUntilScene("Game", 5);
        var last = UnityEngine.Object.FindObjectsOfType<Note>(true).OrderBy(n => n.startPos).Last();
        Assert.True(EngineHost.StepUntil(() => last.hasBeenPlayed, 900));
        float lastMiss = Time.time;
        GameRun.StepUntilScene("GameOver", 300);
        Assert.InRange(Time.time - lastMiss, 3f, 3.3f);
        var info = GameInfo.gameOverInfo;
        Assert.Equal((0, 0, 7, 0), (info.scorePercentage, info.maxCombo, info.miss, info.great));
        Assert.Equal("0%", Label("scoreText"));

        // Replayed with every note plucked in time.
        Press("Replay");
        GameRun.StepUntilScene("Game", 5);
        HearPlucks(i => 0);
        GameRun.StepUntilScene("GameOver", 900);
        info = GameInfo.gameOverInfo;
        Assert.Equal((100, 7, 7, 0), (info.scorePercentage, info.maxCombo, info.great, info.miss));
        Assert.Equal((1, 1, 1, 1), (info.hammerOns.score, info.hammerOns.total, info.pullOffs.score, info.pullOffs.total));
        Assert.Equal("7", Label("comboText"));

        // Notes 3 and 6 left out, 1 and 2 0.1 s early (Good), 5 0.15 s late.
        Press("Replay");
        GameRun.StepUntilScene("Game", 5);
        HearPlucks(i => new double?[] { 0, -0.1, -0.1, null, 0.15, null, 0 }[i]);
        GameRun.StepUntilScene("GameOver", 900);
        info = GameInfo.gameOverInfo;
        Assert.Equal((71, 3, 2, 2, 0, 1, 2), (info.scorePercentage, info.maxCombo, info.great, info.good, info.early, info.late, info.miss));
        Assert.Equal("71%", Label("scoreText"));

        // The songs list shows the best score of the track.
        Press("Songs");
        GameRun.StepUntilScene("SongsList", 5);
        EngineHost.Step();
        var row = UnityEngine.Object.FindObjectsOfType<SongCellAnnotation>(true).First(c => c.annotation.Id == "song.9.annotation.2");
        Assert.True(row.annotation.UserBestOverallScore > 70);
    }

    [Fact]
    public void PauseMenuPausesResumesRestartsLoopsAndShowsTheTuner()
    {
        var game = OpenGame();
        var camera = Camera.main.transform;
        EngineHost.Step(60);
        // Cover art not stored with the game is downloaded from the song's address.
        GameInfo.selectedSong.song.CoverArtHref = new Uri(System.IO.Path.Combine(GameInfo.albumArtPath, "practice.png")).AbsoluteUri;
        Press("Pause Button");
        float x = camera.position.x;
        EngineHost.Step(30);
        Assert.True(PauseMenu.GameIsPaused);
        Assert.Equal(x, camera.position.x);
        Assert.NotNull(GameRun.Find<PauseMenu>().GetComponentInChildren<AlbumArtImage>().image.texture);

        // Resume counts 3, 2, 1 (0.6 s each), then play goes on.
        Press("Resume");
        EngineHost.Step(2);
        Assert.Equal("3", Label("Count"));
        EngineHost.Step(36);
        Assert.Equal("2", Label("Count"));
        Assert.True(EngineHost.StepUntil(() => !PauseMenu.GameIsPaused, 80));
        EngineHost.Step(1);
        Assert.True(camera.position.x > x);

        // Restart takes the camera back to the start.
        x = camera.position.x;
        Press("Pause Button");
        Press("Restart");
        Assert.False(PauseMenu.GameIsPaused);
        Assert.True(camera.position.x < x - 3);

        // "More" shows the metronome and loop buttons: the metronome clicks on the beat, and loop
        // plays the track again instead of ending.
        Press("Pause Button");
        Press("More");
        Assert.Equal(180, GameRun.Find<PauseMenu>().transform.Find("Pause Menu/Content/More Icon").eulerAngles.z, 3);
        Press("metronomeButton");
        Press("loopSongButton");
        Press("Resume");
        var beat = Private<NativeAudioPointer>(game, "beatPointer");
        int clicks = beat.PlayCount;
        EngineHost.Step(200);
        Assert.True(beat.PlayCount > clicks);
        x = camera.position.x;
        Assert.True(EngineHost.StepUntil(() => camera.position.x < x, 1200));
        Assert.Equal("Game", GameRun.ActiveScene);

        // The tuner opens on top of the paused game and its back button returns to it.
        Press("Pause Button");
        Press("Tuner");
        GameRun.StepUntilScene("Tuner", 5);
        Assert.True(PauseMenu.GameIsPaused);
        var pauseView = GameRun.Find<PauseMenu>().transform.Find("Pause Menu").gameObject;
        Assert.False(pauseView.activeSelf);
        GameRun.Find<TunerController>().OnBackButtonPressed();
        Assert.True(EngineHost.StepUntil(() => pauseView.activeSelf && GameRun.ActiveScene == "Game", 5));
        Assert.Null(GameRun.Find<TunerController>());

        // Half speed: the camera moves half as far per frame, and the track keeps that speed.
        Press("Resume");
        Assert.True(EngineHost.StepUntil(() => !PauseMenu.GameIsPaused, 120));
        x = camera.position.x;
        EngineHost.Step(1);
        float step = camera.position.x - x;
        var slider = GameRun.Find<PauseMenu>().GetComponentInChildren<Slider>(true);
        slider.value = 50;
        x = camera.position.x;
        EngineHost.Step(1);
        Assert.Equal(step / 2, camera.position.x - x, 4);

        // Exit ends the run with its results; Replay plays the track at the speed it kept.
        Press("Pause Button");
        Press("Exit");
        GameRun.StepUntilScene("GameOver", 5);
        Press("Replay");
        GameRun.StepUntilScene("Game", 5);
        Assert.Equal(50, GameRun.Find<PauseMenu>().GetComponentInChildren<Slider>(true).value);
    }

    /// <summary>
    /// Steps until a Game scene other than the given one is playing.
    /// </summary>
    static GameController NextGame(GameController previous, int maxFrames = 1500)
    {
        GameController game = null;
        Assert.True(EngineHost.StepUntil(() => (game = GameRun.Find<GameController>()) != null && game != previous, maxFrames));
        return game;
    }

    static ExercisesHandler StartPractice(string goalAnnotationId, bool tipsPassed = false)
    {
        GameInfo.isPracticeMode = false;
        GameInfo.gameMode = GameMode.Normal;
        GameInfo.noteInspectorPercent = 0;
        GameRun.Start("Training");
        // The goal is set as the songs list sets it, with its song (the pause menu shows its art).
        ExercisesHandlerSingleton.Instance.SetCurrentGoalSong(goalAnnotationId.Split(".annotation")[0], goalAnnotationId, () => { }, e => throw e);
        if (tipsPassed)
        {
            var tips = Privaria.Gateway.V1.FindRecommendedExercisesResponse.Parser.ParseFrom(
                System.IO.File.ReadAllBytes(GameInfo.GetSongsListPath() + "/allExercises.pbdata"));
            foreach (var tip in tips.Exercises) PlayerPrefs.SetString("e_r_id:" + tip.Id, "100");
        }
        var handler = ExercisesHandlerSingleton.Instance;
        handler.iterations = 0;
        handler.PlayNextExercise(null, null, false);
        return handler;
    }

    [Fact]
    public void PracticeReportsEachRunAdaptsTheTempoAndMovesOn()
    {
        var handler = StartPractice("song.9.annotation.2");
        var game = NextGame(null);
        var tip = handler.currentExercise;
        var finished = Private<List<ExerciseInfo>>(handler, "previousExercises");
        Assert.Equal(Privaria.Gateway.V1.ExerciseTaskSongMode.Normal, tip.exercise.Task.Mode);
        Assert.Equal(tip.exercise.Task.Text, Label("Tooltip"));
        Assert.Equal(100, Private<int>(game, "gameSpeedPercentage"));

        // A failed run is reported, lowers the tempo by 3, and the retry plays at that tempo.
        int reported = finished.Count;
        game = NextGame(game);
        Assert.Equal((reported + 1, 97, 1), (finished.Count, handler.currentTempo, handler.iterations));
        Assert.Equal(97, Private<int>(game, "gameSpeedPercentage"));
        Assert.Equal("97%", Label("sliderText", true));
        Assert.False(ScreensTests.Named("resetButton").GetComponent<Button>().interactable);

        // After five retries the next exercise is asked for.
        handler.iterations = 5;
        game = NextGame(game);
        Assert.Equal(0, handler.iterations);

        // A clean run passes, and the next exercise starts with its own tip.
        HearPlucks(i => 0);
        game = NextGame(game);
        Assert.NotEqual(tip.id, handler.currentExercise.id);
        Assert.Equal(handler.currentExercise.exercise.Task.Text, Label("Tooltip"));

        // A good run short of the pass mark (9 of 10 notes) is retried 3% faster.
        Privaria.Gateway.V1.ListSongsResponse songs = null;
        APIClientSingleton.Instance.ListSongs(new Privaria.Gateway.V1.ListSongsRequest(), r => songs = r, e => throw e);
        var song = songs.Songs.Single(s => s.Id == "song.14");
        var task = new Privaria.Gateway.V1.ExerciseTask { Mode = Privaria.Gateway.V1.ExerciseTaskSongMode.Normal };
        var exercise = new Privaria.Gateway.V1.Exercise { Id = "song.14.practice", Tempo = 100, Task = task };
        handler.PlayExercise(new ExerciseInfo(exercise.Id, new SongInfo(song.Annotations[0], null, song), "", "play", exercise));
        game = NextGame(game);
        int notes = UnityEngine.Object.FindObjectsOfType<Note>(true).Length;
        HearPlucks(i => i < notes - 1 ? 0 : null);
        game = NextGame(game);
        Assert.Equal(103, handler.currentTempo);
        Assert.Equal(103, Private<int>(game, "gameSpeedPercentage"));
    }

    [Fact]
    public void NoteInspectorWaitsForEachNoteAndEstimatesTheTempo()
    {
        // With every tip passed, practice goes to the goal track's passages in note-inspector mode.
        var handler = StartPractice("song.9.annotation.2", tipsPassed: true);
        var game = NextGame(null);
        Assert.Equal(GameMode.NoteInspector, GameInfo.gameMode);
        int reported = Private<List<ExerciseInfo>>(handler, "previousExercises").Count;
        // Restarted from the pause menu before playing: the estimate below still counts every gap.
        Press("Pause Button");
        Press("Restart");

        // Each note is played some time after the game stops at it (the second 0.4 s, the others 0.2 s): the
        // estimate is the smallest gap / (gap + delay), here the first gap's.
        var notes = UnityEngine.Object.FindObjectsOfType<Note>(true).OrderBy(n => n.startPos).ToArray();
        double at = 1, ratio = 1;
        var plucks = notes.Select((n, i) =>
        {
            double gap = i == 0 ? 0 : (n.startPos - notes[i - 1].startPos) / game.currentNoteSpeed, delay = i == 1 ? 0.4 : 0.2;
            if (i > 0) { at += gap + delay; ratio = Math.Min(ratio, gap / (gap + delay)); }
            return (Hz(n), at - Latency, 1.0);
        }).ToArray();
        Environment.SetEnvironmentVariable("MIC_WAV", Pluck.Wav(Pluck.Samples(at + 2, plucks)));
        EngineHost.Step(20);
        float x = Camera.main.transform.position.x;
        EngineHost.Step(30);
        Assert.Equal(x, Camera.main.transform.position.x);

        game = NextGame(game, 60 * (int)(at + 5));
        Assert.Equal(reported + 1, Private<List<ExerciseInfo>>(handler, "previousExercises").Count);
        Assert.InRange(handler.currentTempo, (int)(100 * ratio) - 2, (int)(100 * ratio));
        Assert.Equal(GameMode.NoteInspector, GameInfo.gameMode);
    }
}
