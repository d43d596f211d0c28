using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The scoring rules and the note layout of the Game scene, on the bundled fallback track (song.9
/// track 2: 7 notes, 4/4 at 90, 2 divisions to the quarter).
/// </summary>
public class ScoringTests
{
    static Note[] Notes() => Object.FindObjectsOfType<Note>(true).OrderBy(n => n.startPos).ToArray();

    [Fact]
    public void TimingClassesMissesAndCombo()
    {
        var game = GameTests.OpenGame();
        var notes = Notes();
        // Milliseconds before (+) or after (-) the play line; null is a miss.
        var hits = new int?[] { 0, 47, -48, 95, null, 96, -96 };
        for (int i = 0; i < notes.Length; i++)
        {
            game.NoteGotScore(hits[i] == null ? 0 : notes[i].scoreValue, notes[i], hits[i] ?? 100000);
            if (i == 3) Assert.Equal("4", Object.FindObjectOfType<ComboCounterText>().text.text);
        }
        game.GameOver();
        var info = GameInfo.gameOverInfo;
        Assert.Equal((85, 4), (info.scorePercentage, info.maxCombo));
        Assert.Equal((2, 2, 1, 1, 1), (info.great, info.good, info.early, info.late, info.miss));
        GameRun.StepUntilScene("GameOver", 5);
        Assert.Equal("85%", GameTests.Label("scoreText"));
    }

    [Fact]
    public void NotesAreLaidOutFromTheMusicSheet()
    {
        var game = GameTests.OpenGame();
        var measures = GameInfo.selectedSong.selectedAnnotation.Inline.Rehearsals[0].Measures;
        var sheet = measures.SelectMany((m, i) => m.Voices[0].PlayEvents.SelectMany(e => e.Notes.Select(n =>
            (n, at: (i * 8 + e.Offset) / 2f * 60 / m.Tempo, length: n.Duration / 2f * 60 / m.Tempo)))).ToArray();
        var notes = Notes();
        Assert.Equal(sheet.Length, notes.Length);
        for (int i = 0; i < notes.Length; i++)
        {
            var (n, at, length) = sheet[i];
            Assert.Equal((n.Id, n.Technical.Fret, n.Technical.StringNumber), (notes[i].id, notes[i].fret, notes[i].lineNumber));
            Assert.Equal(at, (notes[i].startPos - notes[0].startPos) / game.currentNoteSpeed, 3);
            Assert.Equal(length, notes[i].width / game.currentNoteSpeed, 3);
            Assert.Equal(notes.First(o => o.lineNumber == notes[i].lineNumber).transform.localPosition.y, notes[i].transform.localPosition.y);
        }
        // Lower strings lie lower; the hammer-on is marked; the timeline has a block per note; the
        // progress text counts to the track's 6 s.
        Assert.True(notes[0].transform.localPosition.y < notes[2].transform.localPosition.y);
        Assert.Equal("H", notes[3].slurText.text);
        Assert.Equal(notes.Length, Object.FindObjectOfType<GameTimeline>().transform.Find("Notes").childCount);
        Assert.EndsWith("/" + PrivariaStringFormatter.TimeToMinutesAndSeconds(6, null), GameTests.Label("Progress"));
    }

    [Fact]
    public void VibratoOnTheNoteSlidToWavesOverTheSlide()
    {
        // song.13's first slide (n4 to n5), with vibrato on n5: n4's pitch line is flat under n4,
        // then waves on over the slide after it.
        Privaria.Gateway.V1.Song song = null;
        APIClientSingleton.Instance.GetSong(new Privaria.Gateway.V1.GetSongRequest { SongId = "song.13" }, s => song = s, e => throw e);
        var annotation = song.Annotations[0];
        annotation.Inline.Rehearsals[0].Measures[0].Voices[0].PlayEvents[2].Notes[0].Technical.PitchShift =
            new Privaria.Annotation.V1.PitchShift { Type = Privaria.Annotation.V1.PitchShiftType.Vibrato };
        GameInfo.selectedSong = new SongInfo(annotation, null, song);
        GameRun.Start("Game");
        var line = Notes().Single(n => n.id == "n4").pitchLine.GetComponent<LineRenderer>();
        var xs = Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i).x).ToArray();
        Assert.Equal(xs.OrderBy(x => x), xs);
        Assert.True(xs[^1] > xs[1]);
    }

    [Fact]
    public void GameOverOpenedDirectlyShowsTheFallbackSong()
    {
        GameInfo.selectedSong = null;
        GameInfo.gameOverInfo = null;
        GameRun.Start("GameOver");
        Assert.Equal("First Strokes - Practice Room", GameTests.Label("songText"));
        Assert.Equal("73%", GameTests.Label("scoreText"));
    }
}
