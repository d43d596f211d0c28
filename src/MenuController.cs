/*
 * Runs the main menu scene. On load it lays out the tuner, songs and practice buttons, shows the
 * user's current goal song on the practice button, and, when loadSongsLocally is set, loads the
 * song list from a local protobuf file. HasGoalSong checks whether ExercisesHandlerSingleton holds
 * a current exercise, ConfigurePracticeButton renders that exercise, and
 * GetCurrentGoalSongIfNeeded fetches one asynchronously and then renders again. Button handlers
 * log an event and load the tuner, songs or attributions scene, or change the language by saving
 * it and reloading the startup scene. Every frame it also checks whether a forced app update is
 * required.
 */
using Google.Protobuf;
using Privaria.Gateway.V1;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Shown when a goal song exists; noPracticeSongContainer is shown otherwise (see
    /// SetPracticeContainerShown).
    /// </summary>
    [SerializeField]
    GameObject praciceSongContainer;
    [SerializeField]
    GameObject noPracticeSongContainer;
    [SerializeField]
    TextMeshProUGUI practiceSongText;
    [SerializeField]
    TextMeshProUGUI practiceAnnotationText;
    [SerializeField]
    AlbumArtImage practiceAlbumArt;


    [SerializeField]
    AppUpdatePopup appUpdatePopup;
    [SerializeField]
    PermissionsPopup permissionsPopup;
    [SerializeField]
    PrivariaPopup selectLanguagePopup;
    [SerializeField] GameObject languageButton;

    [SerializeField]
    GameObject topContainer;

    [SerializeField]
    GameObject buttonsContainer;
    [SerializeField]
    Button tunerButton;
    [SerializeField]
    Button songsButton;
    [SerializeField]
    Button practiceButton;

    [SerializeField] LaunchTransitionOverlay transitionOverlay;

    /// <summary>
    /// When set, Start reads the song list from songsList.pbdata into SongsListInfo.songs, and the
    /// flag is copied to SongsListInfo as well.
    /// </summary>
    [SerializeField]
    bool loadSongsLocally;

    /// <summary>
    /// Set once the update popup has been shown, so Update does not open it again on every later
    /// frame.
    /// </summary>
    bool forceUpdateStarted = false;

    private void Awake()
    {
        PrivariaFirebase.FetchAsync();
        // Prevent screen from turning off 
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The language picker button is visible only in debug builds.
        languageButton.SetActive(Debug.isDebugBuild);
    }

    private void Update()
    {
        if (!forceUpdateStarted && PrivariaFirebase.NeedForceUpdate())
        {
            forceUpdateStarted = true;
            appUpdatePopup.ShowWithUpdateUrl(PrivariaFirebase.updateAppUrl);
        }
    }

    private void Start()
    {

        // Clear stored song info, if one was set from the songs list scene
        SongsListInfo.lastSelectedSong = null;
        LayoutButtons();

        APIClientSingleton.Instance.NOP();

        // Renders whichever exercise is already loaded, then requests one only if none exists; the
        // request's callback renders the button again when the reply arrives.
        ConfigurePracticeButton();

        GetCurrentGoalSongIfNeeded();

        //Use Local File For Song List
        SongsListInfo.loadSongsLocally = loadSongsLocally;
        if (loadSongsLocally)
        {
            var path = GameInfo.GetSongsListPath() + "/songsList.pbdata";
            var fileBytes = File.ReadAllBytes(path);
            var response = ListSongsResponse.Parser.ParseFrom(fileBytes);
            List<SongInfo> songInfos = new List<SongInfo>();

            foreach (var song in response.Songs)
            {
                // Songs that have no annotations are left out of the local list.
                if (song.Annotations.Count > 0)
                {
                    SongInfo songToAdd = new SongInfo(song);
                    songInfos.Add(songToAdd);
                }
            }
            
            SongsListInfo.songs = songInfos.ToArray();


        }
    }

    void LayoutButtons()
    {
        var containerSize = buttonsContainer.GetComponent<RectTransform>().rect.size;

        // Adjust button size
        var tunerButtonSizeDelta = tunerButton.GetComponent<RectTransform>().sizeDelta;
        float tunerButtonWidthToHeightRatio = tunerButtonSizeDelta.x / tunerButtonSizeDelta.y;
        float tunerButtonHeightToWidthRatio = tunerButtonSizeDelta.y / tunerButtonSizeDelta.x;
        // Button width starts at 30% of the container width, and height follows the tuner button's
        // aspect ratio. If that makes the button taller than the container, width is recomputed
        // from the container height. For example, with a 1000×300 container and a 200×250 tuner
        // button, a width of 300 gives a height of 375, which exceeds 300, so width becomes 300 ×
        // 0.8 = 240.
        var buttonWidth = containerSize.x * 0.3f;
        var buttonHeight = buttonWidth * tunerButtonHeightToWidthRatio;
        var maxButtonHeight = containerSize.y;
        if (buttonHeight > maxButtonHeight)
        {
            buttonWidth = maxButtonHeight * tunerButtonWidthToHeightRatio;
        }

        // Place buttons equidistance from the middle
        var buttonInset = (containerSize.x / 2.0f) - (buttonWidth / 2.0f) - buttonWidth - (containerSize.x * 0.02f);
        // The inset is half the container width minus half a middle button, one side button and a
        // 2% gap. With the numbers above, 500 − 120 − 240 − 20 = 120, so the tuner spans 120–360
        // from the left and the practice button spans 640–880.
        tunerButton.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, buttonInset, buttonWidth);

        // Only the songs button's width is set here. With a height delta of 0, its height equals
        // the span between its anchors.
        songsButton.GetComponent<RectTransform>().sizeDelta = new Vector2(buttonWidth, 0);


        practiceButton.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, buttonInset, buttonWidth);

        //Adjust top sizing
        var buttonSizeDelta = tunerButton.GetComponent<RectTransform>().sizeDelta;
        var buttonHeightRaw = buttonSizeDelta.y;
        // Centres a band of button height within the container: a container height of 300 and a
        // button height of 250 give a top inset of 25.
        var yInset = buttonsContainer.GetComponent<RectTransform>().rect.size.y / 2.0f - (buttonHeightRaw / 2.0f);

        // The top container runs from the tuner's left edge to the practice button's right edge
        // (120 to 880 in the example, a width of 760). It is 44 units tall and placed yInset below
        // the top of its parent.
        topContainer.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, buttonInset, containerSize.x - buttonInset * 2.0f);
        topContainer.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, yInset, 44.0f);
    }

    /// <summary>
    /// Requests the goal song only when no exercise is loaded. On success the practice button is
    /// configured again; errors are only logged, and the no-goal state stays shown.
    /// </summary>
    public void GetCurrentGoalSongIfNeeded()
    {
        if (!HasGoalSong())
        {
            ExercisesHandlerSingleton.Instance.GetCurrentGoalSong(() =>
            {
                // A destroyed MonoBehaviour compares equal to null in Unity, so a reply that
                // arrives after the menu is gone does not touch its UI.
                if(this != null)
                {
                    ConfigurePracticeButton();
                }
            }, (e) =>
            {
                PrivariaLogger.Log($"Got Error: {e}");
            });
        }
    }

    /// <summary>
    /// Shows the goal container whenever an exercise exists. The song text and album art are filled
    /// only if the exercise has a song whose annotations include the user's goal annotation ID;
    /// otherwise both are cleared.
    /// </summary>
    void ConfigurePracticeButton()
    {
        if (HasGoalSong())
        {
            //load Song from UserGoal
            SetPracticeContainerShown(true);
            Song goalSong = ExercisesHandlerSingleton.Instance.currentExercise.songInfo.song;
            Annotation goalAnnotation = null;
            string goalAnnotationId = APIClientSingleton.Instance.GetUserGoalAnnotationID();
            if (goalSong != null)
            {
                foreach (var annotation in goalSong.Annotations)
                {
                    if (annotation.Id.Equals(goalAnnotationId))
                    {
                        goalAnnotation = annotation;
                        break;
                    }
                }
            }

            if (goalSong != null && goalAnnotation != null)
            {
                string artist = "";
                string title = "";
                // Splits the annotation's display name on a spaced em dash: "Artist — Title" gives
                // the title "Title" and the artist "Artist". Without the separator, the whole name
                // becomes the title and the song's own artist is used.
                var nameParts = goalAnnotation.Inline.DisplayName.Split(new string[] { " — " }, System.StringSplitOptions.None);
                if (nameParts.Length > 1)
                {
                    title = nameParts[1];
                    artist = nameParts[0];
                }
                else
                {
                    title = nameParts[0];
                    artist = goalSong.Artist;
                }

                PrivariaLogger.Log(goalSong.DisplayName);
                PrivariaLogger.Log(goalSong.Artist);

                practiceSongText.text = string.Format("{0}\n{1}", title, artist);
                practiceAlbumArt.DownloadImage(goalSong.CoverArtHref);
            }
            else
            {
                practiceAlbumArt.image.texture = null;
                practiceSongText.text = "";
            }

            // The annotation line is cleared in both branches.
            practiceAnnotationText.text = "";
        }
        else
        {
            SetPracticeContainerShown(false);
        }
    }

    /// <summary>
    /// The two containers are always in opposite states. The practice Button component is disabled
    /// when there is no goal, so it receives no clicks.
    /// </summary>
    void SetPracticeContainerShown(bool shown)
    {
        praciceSongContainer.SetActive(shown);
        noPracticeSongContainer.SetActive(!shown);
        practiceButton.enabled = shown;
    }

    // LocalizationButton
    public void OnLanguageButtonPressed()
    {
        selectLanguagePopup.Show();
    }

    public void OnEnglishLanguageButtonPressed()
    {
        RestartWithLocalization(LocalizationManager.PreferredLocalization.English);
    }

    public void OnRussianLanguageButtonPressed()
    {
        RestartWithLocalization(LocalizationManager.PreferredLocalization.Russian);
    }

    /// <summary>
    /// Saves the chosen language and reloads from the startup scene. Localized text and sprites
    /// apply their values only in Start, so the reload is what makes the change visible.
    /// </summary>
    void RestartWithLocalization(LocalizationManager.PreferredLocalization localization)
    {
        LocalizationManager.Instance.SetPreferredLocalization(localization);
        transitionOverlay.Reset();
        PrivariaSceneManager.LoadScene(PrivariaScene.Startup);
    }

    // Attributions Button
    public void OnAttributionsButtonPressed()
    {
        PrivariaFirebase.LogEvent("menu_show_attributions");
        PrivariaSceneManager.LoadScene(PrivariaScene.Attributions);
    }

    // Tuner Button
    public void OnTunerButtonPressed()
    {
        PrivariaFirebase.LogEvent("menu_show_tuner");
        // Records the menu as the scene the tuner returns to.
        TunerInfo.tunerReturnScene = PrivariaScene.Menu;
        PrivariaSceneManager.LoadScene(PrivariaScene.Tuner);
    }

    // Songs button
    public void OnSongsButtonPressed()
    {
        PrivariaFirebase.LogEvent("menu_show_songs_list");
        PrivariaSceneManager.LoadScene(PrivariaScene.Songs);
    }

    // Practice Button
    public void OnPracticeButtonPressed()
    {
        if(HasGoalSong())
        {
            // Runs as a coroutine because the permission request is awaited by yielding.
            StartCoroutine(StartPracticeIfPossible());
        }
    }

    IEnumerator StartPracticeIfPossible()
    {
        CalvoNia.Type permissionType = CalvoNia.Type.Microphone;
        yield return PermissionsHandler.RequestPermission(permissionType);

        // Permission is checked again after the request because it may have been denied; in that
        // case the permissions popup opens with a localized practice message instead of the
        // exercise starting.
        if (PermissionsHandler.HasPermission(CalvoNia.Type.Microphone))
        {
            var annotationId = ExercisesHandlerSingleton.Instance.currentExercise.songInfo.selectedAnnotation.Id;
            // The event is logged only when the selected annotation has a non-empty ID.
            if (!string.IsNullOrEmpty(annotationId)) {
                PrivariaFirebase.LogEvent("menu_continue_practice", "annotation_id", annotationId);
            }
            // Marks the practice as started from the menu rather than from the songs list before
            // handing control to the exercise handler.
            PracticeInfo.selectedFromSongsList = false;
            ExercisesHandlerSingleton.Instance.PlayCurrentExercise();
        }
        else
        {
            permissionsPopup.ShowWithPermissionType(permissionType, Localized.String("MICROPHONE_PERMISSION_PRACTICE"));
        }
    }

    /// <summary>
    /// Returns true exactly when the exercise handler holds a current exercise; it does not check
    /// whether that exercise has a song or an annotation.
    /// </summary>
    private bool HasGoalSong()
    {
        return ExercisesHandlerSingleton.Instance.currentExercise != null;
    }
}
