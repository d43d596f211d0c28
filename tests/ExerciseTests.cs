using System.Collections.Generic;
using System.Linq;
using Privaria.Gateway.V1;
using Xunit;

/// <summary>
/// Adaptive practice through ExercisesHandler, as the practice screens and the game call it.
/// </summary>
public class ExerciseTests
{
    const string Goal = "song.27.annotation.0"; // one rehearsal: 8 + 8 + 1 play events, notes n1..n20
    static ExercisesHandler Handler => ExercisesHandlerSingleton.Instance;

    static AnnotationRange Range(int m1, int p1, int m2, int p2) =>
        new AnnotationRange { AnnotationId = Goal, M1 = m1, P1 = p1, M2 = m2, P2 = p2 };

    static Dictionary<string, float> Notes(int first, int last, float score) =>
        Enumerable.Range(first, last - first + 1).ToDictionary(i => "n" + i, i => score);

    static (AnnotationRange, int) Current() =>
        (Handler.currentExercise.exercise.Task.AnnotationRange, Handler.currentExercise.exercise.Tempo);

    static (AnnotationRange, int) Next(AnnotationRange played, bool passed)
    {
        bool found = false;
        Handler.PlayNextExercise(f => found = f, played, passed);
        Assert.True(found);
        return Current();
    }

    [Fact]
    public void TipsComeFirstThenPassagesAndTemposFollowResults()
    {
        GameRun.Start("Startup");
        // The client keeps its practice state in memory (a new process starts without it); a
        // change of goal clears it.
        Handler.SetCurrentGoalSong("song.26", "song.26.annotation.0", () => { }, e => throw e);
        Handler.SetCurrentGoalSong("song.27", Goal, () => { }, e => throw e);

        // Tips not yet passed stand in for the goal: the finger-style basics, then the chord tip.
        var tips = new List<string>();
        while (Handler.currentExercise.id != "" && tips.Count < 20)
        {
            var tip = Handler.currentExercise;
            tips.Add(tip.id);
            Assert.Equal(100, tip.exercise.Tempo);
            Handler.FinishedExercise(tip, new AnnotationResult { AnnotationId = tip.songInfo.selectedAnnotation.Id, OverallScore = 100 });
            Handler.PlayNextExercise(null, tip.exercise.Task.AnnotationRange, true);
        }
        Assert.Equal((13, "exercise.one_note_e", "exercise.chord"), (tips.Count, tips[0], tips[^1]));
        Assert.Equal((Range(0, 0, 2, 0), 100), Current());
        Assert.Equal((Goal, GameMode.NoteInspector), (GameInfo.selectedSong.selectedAnnotation.Id, GameInfo.gameMode));
        Assert.Equal("Current tempo: 100%", Handler.currentExercise.exercise.Task.Text);

        // A poor play: slowest tempo and only the first ten play events.
        APIClientSingleton.Instance.AddScore(Goal, Notes(1, 20, 0.1f));
        Assert.Equal((Range(0, 0, 1, 1), 40), Next(Range(0, 0, 2, 0), true));
        // Failed: the same passage; failed again at the same end: only the last two events.
        Assert.Equal((Range(0, 0, 1, 1), 40), Next(Range(0, 0, 1, 1), false));
        Assert.Equal((Range(1, 0, 1, 1), 60), Next(Range(0, 0, 1, 1), false));
        // Passed after playing the first ten well: from the measure start to the end, faster.
        APIClientSingleton.Instance.AddScore(Goal, Notes(1, 10, 1f));
        Assert.Equal((Range(0, 0, 2, 0), 72), Next(Range(1, 0, 1, 1), true));
        // A failed full play keeps the passage, 2% slower per failure.
        Assert.Equal((Range(0, 0, 2, 0), 70), Next(Range(0, 0, 2, 0), false));
    }
}
