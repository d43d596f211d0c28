/*
 * Drives the game's song API end to end: each test boots a scene with GameRun.Start, then calls
 * APIClient and the exercise handler through their singletons and checks song lists, scores,
 * tutorial picks and the stored goal. Results are read back through fresh ListSongs calls, so
 * every check depends on the API keeping what earlier calls wrote. The error callbacks rethrow, so
 * any API failure ends the test with that exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privaria.Gateway.V1;
using UnityEngine;
using Xunit;
using static LocalizationManager;

/// <summary>
/// APIClient on the bundled data, called through its singleton as the game's controllers call it.
/// </summary>
public class ApiTests
{
    /// <summary>
    /// Expression-bodied, so each use reads the singleton anew instead of holding one instance
    /// across restarts.
    /// </summary>
    static APIClient Api => APIClientSingleton.Instance;

    /// <summary>
    /// Relies on the success callback having run before ListSongs returns; otherwise this gives
    /// null and callers fail on Songs.
    /// </summary>
    static ListSongsResponse ListSongs()
    {
        ListSongsResponse songs = null;
        Api.ListSongs(new ListSongsRequest(), r => songs = r, e => throw e);
        return songs;
    }

    /// <summary>
    /// Re-lists the songs on every call so it sees the latest stored scores; Single throws unless
    /// the song id and the annotation id each match exactly once.
    /// </summary>
    static Annotation Track(string songId, string annotationId) =>
        ListSongs().Songs.Single(s => s.Id == songId).Annotations.Single(a => a.Id == annotationId);

    [Fact]
    public void ListSongsGivesLocalizedNamesAndStoredScoresAndProgress()
    {
        GameRun.Start("Startup");
        // Russian applies to this one listing only and is reset straight after, so the next
        // ListSongs shows the default English names.
        Instance.SetPreferredLocalization(PreferredLocalization.Russian);
        var songs = ListSongs().Songs;
        Instance.ResetPreferredLocalization();
        Assert.Equal(new[] { "song.9", "song.10", "song.11", "song.12", "song.13", "song.14", "song.26", "song.27" }, songs.Select(s => s.Id));
        var song = songs.Single(s => s.Id == "song.11");
        Assert.Equal(("Маленький вальс", "Учебный класс", "Маленький вальс"), (song.DisplayName, song.Artist, song.Annotations[0].Inline.DisplayName));
        Assert.Equal("Little Waltz", ListSongs().Songs.Single(s => s.Id == "song.11").DisplayName);

        // Two plays of every note at 0.5 (a first play is kept at 95%): best score 50.
        var scores = Enumerable.Range(1, 7).ToDictionary(i => "n" + i, i => 0.5f);
        // First play: seven notes at 0.5 make 50, and 95% of that is 47.5, which is stored as the
        // 47 asserted.
        Api.AddScore("song.9.annotation.2", scores);
        Assert.Equal(47, Track("song.9", "song.9.annotation.2").UserBestOverallScore);
        Api.AddScore("song.9.annotation.2", scores);
        var track = Track("song.9", "song.9.annotation.2");
        // Scores alone leave exercise progress at 0 of 8; only the results posted through
        // CreateExerciseResult below raise Completed.
        Assert.Equal((50, 0, 8), (track.UserBestOverallScore, track.UserExerciseProgress.Completed, track.UserExerciseProgress.Total));
        // A song play (soft): notes at 0.5 or below are ignored, better ones averaged in.
        Api.AddScore("song.9.annotation.2", scores.ToDictionary(s => s.Key, s => s.Key == "n1" ? 0.4f : 1f), true);
        Assert.Equal(71, Track("song.9", "song.9.annotation.2").UserBestOverallScore);

        // A passed exercise counts once; a replay of it, a failed one and an empty result add nothing.
        void Post(string exerciseId, int result) => Api.CreateExerciseResult(new CreateExerciseResultRequest
        {
            ExerciseId = exerciseId, Result = result, Tempo = 70,
            AnnotationResult = new AnnotationResult { AnnotationId = "song.9.annotation.2", OverallScore = result },
        }, r => { }, e => throw e);
        Post("exercise.thumb_strings", 100);
        Post("exercise.thumb_strings", 100);
        Post("exercise.index_finger_string", 90);
        // Assert.Equal compares with Equals, so this needs ExerciseResult to compare by value with
        // a default instance.
        Api.CreateExerciseResult(new CreateExerciseResultRequest(), r => Assert.Equal(new ExerciseResult(), r), e => throw e);
        Assert.Equal(1, Track("song.9", "song.9.annotation.2").UserExerciseProgress.Completed);
    }

    [Fact]
    public void TutorialSongsFollowSkillLevelAndStyle()
    {
        GameRun.Start("Startup");
        // Before any skill level or style is set, no tutorial song is offered.
        Assert.Empty(Api.GetTutorialSongAnnotations());
        // Each level adds one song per style to the list of the level before it; at Pro,
        // fingerstyle gains 27 and plectrum gains 26.
        var expected = new Dictionary<TutorialInfo.TutorialSkillLevel, (string, string)>
        {
            [TutorialInfo.TutorialSkillLevel.NeverPlayed] = ("9", "10"),
            [TutorialInfo.TutorialSkillLevel.Beginner] = ("9 11", "10 12"),
            [TutorialInfo.TutorialSkillLevel.Intermediate] = ("9 11 13", "10 12 14"),
            [TutorialInfo.TutorialSkillLevel.Pro] = ("9 11 13 27", "10 12 14 26"),
        };
        foreach (var (level, (finger, plectrum)) in expected)
        {
            Api.SetUserSkillLevel(level);
            foreach (var (style, songs) in new[] { (TutorialInfo.TutorialGuitarStyle.Fingerstyle, finger), (TutorialInfo.TutorialGuitarStyle.Plectrum, plectrum) })
            {
                Api.SetPreferredRightHandStyle(style);
                var found = Api.GetTutorialSongAnnotations();
                // Each number becomes an id, so "9 11" expects song.9.annotation.0 then
                // song.11.annotation.0, in that order.
                Assert.Equal(songs.Split(' ').Select(n => $"song.{n}.annotation.0"), found.Select(a => a.annotationId));
                Assert.All(found, a => Assert.StartsWith(a.songId + ".", a.annotationId));
            }
        }
    }

    [Fact]
    public void GoalIsKeptAcrossRestartAndMissingOrUnknownGoalsFail()
    {
        GameRun.Start("Startup");
        var handler = ExercisesHandlerSingleton.Instance;
        Exception error = null;
        handler.GetCurrentGoalSong(() => Assert.Fail("no goal yet"), e => error = e);
        // The message must match the API's text exactly.
        Assert.Equal("user goal not found found", error.Message);

        bool set = false;
        handler.SetCurrentGoalSong("song.12", "song.12.annotation.0", () => set = true, e => throw e);
        Assert.True(set);

        // A restart starts with no exercise in memory; the menu reads the goal back from the prefs.
        handler.currentExercise = null;
        handler.currentSong = null;
        GameRun.Start("Menu", keepData: true);
        // Steps the engine up to 60 times until the menu has loaded the goal song; false means it
        // never did.
        Assert.True(EngineHost.StepUntil(() => handler.currentSong != null, 60));
        Assert.Equal(("song.12", "song.12.annotation.0"), (handler.currentSong.Id, Api.GetUserGoalAnnotationID()));
        Api.GetUserGoal(new GetUserGoalRequest(), g => Assert.Equal(("song.12", "song.12.annotation.0"), (g.SongId, g.AnnotationId)), e => throw e);

        // An unknown song is refused after the goal was stored; no exercise can be made for it.
        error = null;
        handler.SetCurrentGoalSong("song.99", "song.99.annotation.0", () => Assert.Fail("unknown song"), e => error = e);
        Assert.Equal("song not found found", error.Message);
        // The request still succeeds, just with no exercises in it.
        Api.FindRecommendedExercises(new FindRecommendedExercisesRequest(), r => Assert.Empty(r.Exercises), e => throw e);
        Assert.Throws<NullReferenceException>(() => handler.PlayNextExercise(null, null, false));
    }
}
