/*
 * Drives the song list's filter popup by taps, then checks the filter object it returns and which
 * songs and tracks stay shown. Each round opens the popup with Filter, taps choices, then calls
 * Done, which closes the popup and reads the shared static filter.
 */
using System.Linq;
using Xunit;
using static ScreensTests;

/// <summary>
/// The songs list filter: what the popup hands back, and which tracks and songs it leaves shown.
/// </summary>
public class FilterTests
{
    static SongListFilterInfo Done()
    {
        Tap("Done");
        return SongsListInfo.filterInfo;
    }

    [Fact]
    public void FilterPopupNarrowsTheListAndTheLabelSaysWhat()
    {
        StartAt("SongsList");
        Tap("Filter");
        // Tapping the lone selected guitar type swaps it for the other, so this leaves Electric,
        // as the label and the expected instrument show.
        Tap("Acoustic");
        Named("Frets Slider").GetComponent<UnityEngine.UI.Slider>().value = 3;
        Tap("Difficulty 3");
        Done();
        Assert.False(Named("Filter Popup").activeSelf);
        Assert.Equal("Fingerstyle & Plectrum / Electric / Frets: 3", TextOf("Filter Text"));

        var shown = UnityEngine.Object.FindObjectsOfType<SongCellAnnotation>().Select(t => t.annotation.Id);
        // Both playstyles stay selected, so only instrument, frets and the 3 to 8 difficulty range
        // filter the tracks. Assert.Equal compares the ids in order.
        var expected = SongsListInfo.songs.SelectMany(s => s.song.Annotations)
            .Where(a => a.Inline.Instrument == "electric-guitar" && a.Inline.Frets <= 3 && a.Difficulty >= 3 && a.Difficulty <= 8)
            .Select(a => a.Id);
        Assert.Equal(expected, shown);
        Assert.NotEmpty(shown);
        var songsShown = UnityEngine.Object.FindObjectsOfType<SongCell>().Length;
        // A song counts as shown when at least one of its tracks passed the filter.
        Assert.Equal(SongsListInfo.songs.Count(s => s.song.Annotations.Any(a => expected.Contains(a.Id))), songsShown);
    }

    [Fact]
    public void OneGuitarTypeAndOnePlaystyleStaySelected()
    {
        StartAt("SongsList");
        Tap("Filter");
        // Tapping a lone selection flips it, so Acoustic then Electric ends on Acoustic. Tapping
        // Fingerstyle while both playstyles are on leaves Plectrum alone.
        Tap("Acoustic");
        Tap("Electric");
        Tap("Fingerstyle");
        var filter = Done();
        Assert.Equal(SongListFilterInfo.GuitarType.Acoustic, filter.guitarType);
        Assert.Equal(SongListFilterInfo.GuitarPlaystyle.Plectrum, filter.playstyle);

        Tap("Filter");
        Tap("Plectrum");
        filter = Done();
        Assert.Equal(SongListFilterInfo.GuitarPlaystyle.Finger, filter.playstyle);
        Assert.Equal("Fingerstyle / Acoustic / Frets: 24", TextOf("Filter Text"));
    }

    [Fact]
    public void DifficultyTapsStretchCollapseOrMoveTheNearerEnd()
    {
        StartAt("SongsList");
        Tap("Filter");
        // Each triple is the tapped level, then the expected min and max. Tracing it: 6 is nearer
        // 8 than 3, so the max moves to 6. Then 4 is nearer 3, so the min moves to 4. Tapping 4
        // again, which is already an end, collapses the range to 4 to 4.
        foreach (var (tap, min, max) in new[] { (8, 8, 8), (3, 3, 8), (6, 3, 6), (4, 4, 6), (4, 4, 4) })
        {
            Tap("Difficulty " + tap);
            var filter = Done();
            Assert.Equal((min, max), (filter.difficulty.min, filter.difficulty.max));
            Tap("Filter");
        }
        Assert.False(Named("Max").activeSelf);
    }
}
