/*
 * Holds the static song-list state: the loaded songs, the time they were last loaded, the last
 * selected song and the current filter. SongListFilterInfo bundles the filter's guitar type,
 * playstyle, difficulty range and fret limit.
 */
using System;

public class SongsListInfo
{
    public static DateTime timeLastLoadedSongs;
    public static SongInfo[] songs;
    public static SongInfo lastSelectedSong;
    public static SongListFilterInfo filterInfo;
    public static bool loadSongsLocally;
}

public class SongListFilterInfo {
    public bool showAnnotations = true;

    public GuitarType guitarType;
    public enum GuitarType {
        Acoustic,
        Electric,
        Both
    }

    public GuitarPlaystyle playstyle;
    public enum GuitarPlaystyle {
        Finger,
        Plectrum,
        Both
    }

    public Difficulty difficulty;
    public int maxFrets;

    public struct Difficulty
    {
        public int min;
        public int max;
    }

    /// <summary>
    /// Sets every filter field except showAnnotations, which keeps its default of true.
    /// </summary>
    public SongListFilterInfo(int maxFrets, GuitarType guitarType, GuitarPlaystyle playstyle, Difficulty difficulty) {
        this.maxFrets = maxFrets;
        this.guitarType = guitarType;
        this.playstyle = playstyle;
        this.difficulty = difficulty;
    }
}
