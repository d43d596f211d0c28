/*
 * Holds process-wide static game state: the current mode, the selected song, the last game result,
 * the active exercises and the practice flags. It also holds folder paths built under Unity's
 * StreamingAssets. The other classes here only carry data and have no behaviour. ExerciseInfo
 * pairs an exercise with its SongInfo. SongInfo is built from an annotation, from raw fields with
 * optional MusicXML text, or from a Song record. GameOverInfo gathers the end-of-game tallies,
 * with a GameScoreInfo pair for each technique.
 */
using System.Collections.Generic;
using Privaria.Gateway.V1;

public class GameInfo
{
    public static GameMode gameMode = GameMode.Normal;
    public static float noteInspectorPercent = 0;
    public static AudioController audioController;

    /// <summary>
    /// Each path field is built once, when the class is first used, from the StreamingAssets folder
    /// plus a fixed subfolder name. The fields stay public and writable.
    /// </summary>
    public static string songsPath = UnityEngine.Application.streamingAssetsPath + "/Songs";
    public static string grpcSongsPath = UnityEngine.Application.streamingAssetsPath + "/GrpcSongs";
    private static string songsListPath = UnityEngine.Application.streamingAssetsPath + "/SongsList";
    /// <summary>
    /// Builds the SongsList path again on each call instead of reading a stored field.
    /// </summary>
    public static string GetSongsListPath()
    {
        return UnityEngine.Application.streamingAssetsPath + "/SongsList";
    }
    public static string localizationsPath = UnityEngine.Application.streamingAssetsPath + "/Localizations";
    public static string toolTipVideoPath = UnityEngine.Application.streamingAssetsPath + "/TooltipVideos/h400";
    public static string albumArtPath = UnityEngine.Application.streamingAssetsPath + "/AlbumArt";

    public static SongInfo selectedSong;
    public static GameOverInfo gameOverInfo;
    public static TrainingInfo trainingInfo;
    public static ExerciseInfo[] activeExercises;
    public static bool isRecording = false;
    public static bool isPracticeMode = false;
    public static bool isMetronome = false;
    public static ExerciseTaskAppTutorial appTutorial;
    public static int tunerDimTime = -1;
    public static int pauseDimTime = 900;
}

public class ExerciseInfo
{
    public string id;
    /// <summary>
    /// The only constructor assigns every field, so this default is always replaced by the type
    /// argument it receives.
    /// </summary>
    public string type = "play";
    public SongInfo songInfo;
    public Exercise exercise;
    public string description;
    public ExerciseInfo(string id, SongInfo songInfo, string description, string type, Exercise exercise)
    {
        this.id = id;
        this.songInfo = songInfo;
        this.description = description;
        this.type = type;
        this.exercise = exercise;
    }
}

public class SongInfo
{
    public string id = "";
    public string artist = "";
    public string songName = "";
    public string bgMusicName = "";

    public int startTime;
    public int duration;

    public Song song;
    public Annotation selectedAnnotation;
    public AnnotationRange selectedAnnotationRange;
    public Dictionary<string, float> annotationTempo = new Dictionary<string, float>();
    public int annotationIndex;

    /// <summary>
    /// Annotation-based form: only the annotation, the range and the optional song are set. The id,
    /// artist, names and times keep their empty or zero defaults.
    /// </summary>
    public SongInfo(Annotation annotation, AnnotationRange range, Song song = null) {
        selectedAnnotation = annotation;
        selectedAnnotationRange = range;
        this.song = song;
    }

    public SongInfo(string id, string musicXmlData, string songName, string bgMusicName, int startTime, int duration)
    {
        this.id = id;
        this.songName = songName;
        this.bgMusicName = bgMusicName;
        this.startTime = startTime;
        this.duration = duration;

        // An empty string skips parsing. Any other text is loaded into an XmlDocument, which
        // throws XmlException on malformed input, and then a MusicXML.Song is built from that
        // document.
        if (musicXmlData != "") {
            var xmldoc = new System.Xml.XmlDocument();
            xmldoc.LoadXml(musicXmlData);
            var parsedSong = new MusicXML.Song(xmldoc);
        }
    }

    /// <summary>
    /// Copies the id, display name, artist and duration from the song. bgMusicName and startTime
    /// keep their defaults.
    /// </summary>
    public SongInfo(Song song) {
        id = song.Id;
        songName = song.DisplayName;
        artist = song.Artist;
        duration = song.Duration;
        this.song = song;
    }
}

/// <summary>
/// A count of successes out of a total. The default value is 0 of 0.
/// </summary>
public struct GameScoreInfo
{
    public int score;
    public int total;

    public GameScoreInfo(int score, int total)
    {
        this.score = score;
        this.total = total;
    }
}

public class GameOverInfo
{
    public int maxCombo;
    public int great;
    public int good;
    public int early;
    public int late;
    public int miss;
    public int scorePercentage;

    public GameScoreInfo chords;
    public GameScoreInfo hammerOns;
    public GameScoreInfo pullOffs;
    public GameScoreInfo slides;
    public GameScoreInfo bends;
    public GameScoreInfo score;

    /// <summary>
    /// Copies each argument into its field with no checks, so callers must pass tallies they have
    /// already computed.
    /// </summary>
    public GameOverInfo(int scorePercentage, int maxCombo, int great, int good, int early, int late, int miss, GameScoreInfo chords, GameScoreInfo hammerOns, GameScoreInfo pullOffs, GameScoreInfo slides, GameScoreInfo bends, GameScoreInfo score)
    {
        this.scorePercentage = scorePercentage;
        this.maxCombo = maxCombo;
        this.great = great;
        this.good = good;
        this.early = early;
        this.late = late;
        this.miss = miss;
        this.chords = chords;
        this.hammerOns = hammerOns;
        this.pullOffs = pullOffs;
        this.slides = slides;
        this.bends = bends;
        this.score = score;
    }
}

public class TrainingInfo
{
    public string songName;
    public TrainingInfo(string songName) {
        this.songName = songName;
    }
}
