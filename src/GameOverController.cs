/*
 * Fills the end-of-game results screen from the shared GameInfo state and handles its two
 * navigation buttons. Start first checks GameInfo.gameOverInfo. When no result exists, it writes
 * sample values into GameInfo so the screen can be shown on its own. ConfigureLabels then fills
 * the labels, and the album art download starts from the selected song's cover link. The button
 * handlers log an analytics event and load another scene; nothing here changes the stored results.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Google.Protobuf;

public class GameOverController : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI songText;
    [SerializeField] private TextMeshProUGUI annotationText;
    [SerializeField] private AlbumArtImage albumImage;
    [SerializeField] private TextMeshProUGUI scoreText;
    [SerializeField] private TextMeshProUGUI comboText;
    [SerializeField] private TextMeshProUGUI greatText;
    [SerializeField] private TextMeshProUGUI goodText;
    [SerializeField] private TextMeshProUGUI lateEarlyTest;
    [SerializeField] private TextMeshProUGUI missText;
    [SerializeField] private TextMeshProUGUI chordsText;
    [SerializeField] private TextMeshProUGUI hammerOnsText;
    [SerializeField] private TextMeshProUGUI pullOffsText;
    [SerializeField] private TextMeshProUGUI slidesText;
    [SerializeField] private TextMeshProUGUI bendsText;
    /// <summary>
    /// Font size, as a percent of the label's size, for the "/total" part of each technique label;
    /// 80 draws it at four fifths of the score's size.
    /// </summary>
    [SerializeField] private int scoreTotalSizePercentange = 80;

    void Awake () {
        // Returns the screen sleep timeout to the system setting while the results are shown.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void Start () {
        // Sample results are created only when no game result is present, and they must exist
        // before ConfigureLabels reads them.
        if (GameInfo.gameOverInfo == null) AddDebugValues();

        ConfigureLabels();
        // Runs after the labels are filled and starts loading the cover image for the selected
        // song.
        albumImage.DownloadImage(GameInfo.selectedSong.song.CoverArtHref);
    }

    #region UI Configuration

    /// <summary>
    /// Writes fixed sample values into GameInfo so the screen has content without a played game.
    /// When no song is selected either, it loads the first listed song from its .pbdata file under
    /// GameInfo.grpcSongsPath and selects that song's first annotation.
    /// </summary>
    void AddDebugValues () {
        if (GameInfo.selectedSong == null) {
            var parser = new JsonParser(new JsonParser.Settings(100));
            var songs = new string[3] {"sweetChild", "asturias", "comfortablyNumb"};
            GameInfo.selectedSong = new SongInfo(Privaria.Gateway.V1.Song.Parser.ParseFrom(System.IO.File.ReadAllBytes(GameInfo.grpcSongsPath + "/" + songs[0] + ".pbdata")));
            GameInfo.selectedSong.selectedAnnotation = GameInfo.selectedSong.song.Annotations[0];
        }

        var trackLength = 123;
        var trackTime = 666;
        var trackMax = 88;

        var trackChords = 3;
        var trackHammerOns = 2;
        var trackPullOffs = 1;

        var correctChordPercentage = new GameScoreInfo(42, 50);
        var correctHammerOnsPercentage = new GameScoreInfo(31, 31);
        var correctPullOffsPercentage = new GameScoreInfo(0, 2);
        var correctSlidesPercentage = new GameScoreInfo(1, 1);
        var correctBendsPercentage = new GameScoreInfo(4, 5);

        var score = new GameScoreInfo(73453, 84359);
        GameInfo.gameOverInfo = new GameOverInfo(
            73, trackLength, trackTime, trackMax, trackChords, trackHammerOns, trackPullOffs, correctChordPercentage, correctHammerOnsPercentage, correctPullOffsPercentage, correctSlidesPercentage, correctBendsPercentage, score
        );
    }

    /// <summary>
    /// A missing song blanks the song and annotation labels. Missing results log a message and
    /// blank the listed statistic labels instead of filling them.
    /// </summary>
    void ConfigureLabels () {
        if (GameInfo.selectedSong == null) {
            songText.text = "";
            annotationText.text = "";
        }
        else {
            songText.text = string.Format("{0} - {1}", GameInfo.selectedSong.song.DisplayName, GameInfo.selectedSong.song.Artist);
            annotationText.text = GameInfo.selectedSong.selectedAnnotation.Inline.DisplayName;
        }

        var info = GameInfo.gameOverInfo;
        if (info == null) {
            PrivariaLogger.Log("There is no game over info. Care to elaborate?");

            TextMeshProUGUI[] clearLabels = new TextMeshProUGUI[] { comboText, greatText, goodText, lateEarlyTest, missText, chordsText, hammerOnsText, pullOffsText, slidesText, bendsText };

            foreach (TextMeshProUGUI label in clearLabels) label.text = "";
        }
        else {
            // show percents
            var before = "<color=#8795A8><size=" + scoreTotalSizePercentange + "%>";
            var after = "</size></color>";

            scoreText.text = info.scorePercentage + "%";
            comboText.text = info.maxCombo.ToString();

            greatText.text = info.great.ToString();
            // Each timing label is tinted with the color that PrivariaColorUtility returns for its
            // ScoreType.
            greatText.color = PrivariaColorUtility.GetTimingColor(ScoreType.Great);

            goodText.text = info.good.ToString();
            goodText.color = PrivariaColorUtility.GetTimingColor(ScoreType.Good);

            // Early and late hits are added into one count, and the label is colored as Late.
            lateEarlyTest.text = (info.early + info.late).ToString();
            lateEarlyTest.color = PrivariaColorUtility.GetTimingColor(ScoreType.Late);

            missText.text = info.miss.ToString();
            missText.color = PrivariaColorUtility.GetTimingColor(ScoreType.Miss);

            // Each technique label shows the score at full size, followed by "/total" wrapped in
            // the before and after tags. With score 42, total 50 and size 80, it shows 42 and then
            // /50 at 80% size in the tag's color.
            chordsText.text = string.Format("{0}{1}/{2}{3}", info.chords.score, before, info.chords.total, after);
            hammerOnsText.text = string.Format("{0}{1}/{2}{3}", info.hammerOns.score, before, info.hammerOns.total, after);
            pullOffsText.text = string.Format("{0}{1}/{2}{3}", info.pullOffs.score, before, info.pullOffs.total, after);
            slidesText.text = string.Format("{0}{1}/{2}{3}", info.slides.score, before, info.slides.total, after);
            bendsText.text = string.Format("{0}{1}/{2}{3}", info.bends.score, before, info.bends.total, after);
        }
    }

    #endregion

    #region Interactions

    /// <summary>
    /// Logs an analytics event and loads the song list scene.
    /// </summary>
    public void OnSongsButtonPressed () {
        PrivariaFirebase.LogEvent("gameover_show_songs_list");
        PrivariaSceneManager.LoadScene(PrivariaScene.Songs);
    }

    /// <summary>
    /// Logs the replay event with the annotation id only when that id is non-empty. It then loads
    /// the Game scene and leaves GameInfo.selectedSong as it is.
    /// </summary>
    public void OnReplayButtonPressed () {
        if (!string.IsNullOrEmpty(GameInfo.selectedSong.selectedAnnotation.Id)) {
            PrivariaFirebase.LogEvent("gameover_replay_game", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);
        }
        PrivariaSceneManager.LoadScene(PrivariaScene.Game);
    }

    #endregion
}
