/*
 * Runs the in-game pause overlay. Space, Escape or a tap on the pause view switches between Pause,
 * which halts the game controller's background, audio controller and AudioSource and shows the
 * menu, and Resume, which restarts them after a countdown coroutine. The static GameIsPaused flag
 * holds the paused state, while isResuming and pauseIndex let a later Pause or Resume cancel a
 * countdown already running. The menu also restarts or exits the game and toggles metronome,
 * looping and camera-gated recording. It sets the game speed per annotation and loads the tuner as
 * an additive scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so it can be read without a reference; set by SetPaused and by the loading and error
    /// view methods.
    /// </summary>
    public static bool GameIsPaused;
    /// <summary>
    /// Slider value at the last Pause; ResumeGame compares against it to log a tempo change.
    /// </summary>
    private float tempoBeforeResume = 100f;
    /// <summary>
    /// Blocks pausing while the tuner scene is loaded.
    /// </summary>
    private bool isShowingTuner = false;
    /// <summary>
    /// Set when the tuner opens and cleared by Pause, so the next resume resets the audio
    /// controller only if the tuner was used during this pause.
    /// </summary>
    private bool hasShownTuner = false;

    [SerializeField] private GameController gameController;
    [SerializeField] private GameObject pauseMenuUI;
    [SerializeField] private GameObject countdownContainer;
    [SerializeField] private GameObject contentView;
    [SerializeField] private TextMeshProUGUI countdownText;
    [SerializeField] private TextMeshProUGUI songText;
    [SerializeField] private TextMeshProUGUI annotationText;
    [SerializeField] private TextMeshProUGUI exerciseText;
    [SerializeField] private AlbumArtImage albumImage;
    [SerializeField] private LoadingView loadingView;
    [SerializeField] private PrivariaPopup errorView;

    [SerializeField] private Slider slider;
    [SerializeField] private TextMeshProUGUI sliderText;
    [SerializeField] private GameObject moreContainer;
    [SerializeField] private GameObject moreIcon;
    [SerializeField] private TextMeshProUGUI moreText;

    [SerializeField] private FilterButton metronomeButton;
    [SerializeField] private FilterButton videoRecordButton;
    [SerializeField] private FilterButton loopSongButton;
    [SerializeField] private FilterButton resetButton;

    [SerializeField] private PermissionsPopup permissionsPopup;

    /// <summary>
    /// Countdown steps before resuming, each 0.6 seconds: 3 shows 3, 2, 1 over 1.8 seconds.
    /// </summary>
    public int pauseDelay;
    private bool isResuming;
    private bool isPracticeMode;
    private bool isShowingMore;
    private bool isAskingForCameraPermission;

    private float moreHeight;
    private float contentViewHeight;

    private RectTransform contentTransform;

    /// <summary>
    /// Generation counter bumped by each ResumeGame; a countdown that sees a different value has
    /// been superseded and stops.
    /// </summary>
    private int pauseIndex;

    void Awake()
    {
    }

    private void Start()
    {
        // Base heights are cached so ToggleMoreContainer can add the extra section's height to the
        // original content height.
        moreHeight = moreContainer.GetComponent<RectTransform>().rect.height;
        contentTransform = contentView.GetComponent<RectTransform>();
        contentViewHeight = contentTransform.rect.height;

        // Counts NoteInspector mode as practice for titles and exit, while the block below keys on
        // GameInfo.isPracticeMode alone.
        isPracticeMode = GameInfo.isPracticeMode || GameInfo.gameMode == GameMode.NoteInspector;

        UpdateMoreText();
        UpdateTitleTexts();
        UpdateFilterButtons();

        // In practice mode the speed slider and loop button are disabled, and the label shows a
        // fixed tempo: 100% for NoteInspector, otherwise the exercise handler's current tempo.
        if (GameInfo.isPracticeMode)
        {
            resetButton.SetSelected(false);
            sliderText.color = PrivariaColorUtility.ColorFromString("#5A687A");
            slider.GetComponent<PauseMenuSpeedSlider>().SetEnabled(false);
            if (GameInfo.gameMode == GameMode.NoteInspector)
            {
                sliderText.text = "100%";
            }
            else
            {
                sliderText.text = ExercisesHandlerSingleton.Instance.currentTempo + "%";
            }

            loopSongButton.SetEnabled(false);
        }
    }

    private bool CanPause()
    {
        return gameController.canPause && !isShowingTuner;
    }

    void Update()
    {
        if (HasPausedOnPC() && CanPause())
        {
            TogglePause();
        }
    }

    public void TogglePause()
    {
        // During a countdown GameIsPaused is still true but isResuming is set, so a toggle then
        // calls Pause and cancels the countdown.
        if (GameIsPaused && !isResuming)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }

    private bool HasPausedOnPC()
    {
        return Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape);
    }

    /// <summary>
    /// True only for the first touch's Began phase while not paused.
    /// </summary>
    private bool HasPausedOnMobile()
    {
        if (Input.touchCount > 0 && !GameIsPaused)
        {
            return Input.GetTouch(0).phase == TouchPhase.Began;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Texts are cleared first so nothing stale remains without a selected song; in practice mode
    /// the exercise handler's song, when set, supplies the artist and name.
    /// </summary>
    private void UpdateTitleTexts()
    {
        songText.text = "";
        annotationText.text = "";
        exerciseText.text = "";

        if (GameInfo.selectedSong != null)
        {
            if (isPracticeMode && ExercisesHandlerSingleton.Instance.currentSong != null)
            {
                songText.text = $"{ExercisesHandlerSingleton.Instance.currentSong.Artist} - {ExercisesHandlerSingleton.Instance.currentSong.DisplayName}";
            }
            else
            {
                songText.text = $"{GameInfo.selectedSong.artist} - {GameInfo.selectedSong.songName}";
            }

            annotationText.text = GameInfo.selectedSong.selectedAnnotation.Inline.DisplayName;

            if (ExercisesHandlerSingleton.Instance.currentExercise != null && isPracticeMode)
            {
                exerciseText.text = ExercisesHandlerSingleton.Instance.currentExercise.description;
            }
        }
    }

    private void UpdateFilterButtons()
    {
        loopSongButton.SetSelected(gameController.loopGame);
        videoRecordButton.SetSelected(GameInfo.isRecording);
        metronomeButton.SetSelected(GameInfo.isMetronome);
    }

    public void Resume()
    {
        PrivariaFirebase.LogEvent("game_resume_game", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);

        int delay = pauseDelay;

        // NoteInspector mode resumes at once, with no countdown.
        if (GameInfo.gameMode == GameMode.NoteInspector)
        {
            delay = 0;
        }

        StartCoroutine(ResumeGame(delay));
    }

    private void ToggleCountdownContainer(bool show)
    {
        countdownContainer.SetActive(show);
        contentView.SetActive(!show);
    }

    /// <summary>
    /// The counter wraps to 0 past 10000 to stay bounded and is captured locally. The countdown and
    /// final unpause run only while isResuming is set and pauseIndex still matches, so Pause
    /// clearing isResuming or a newer Resume bumping the index stops this coroutine.
    /// </summary>
    private IEnumerator ResumeGame(int delay = 3)
    {
        //Fix pause timout bug
        if (pauseIndex > 10000)
        {
            pauseIndex = 0;
        }
        else
        {
            pauseIndex++;
        }

        int index = pauseIndex;

        isResuming = true;

        if (delay > 0)
        {
            countdownText.text = delay.ToString();
            ToggleCountdownContainer(true);
            // Example: delay 3 shows 3, 2 and 1, waiting 0.6 seconds after each, then hides the
            // countdown if still current.
            for (int i = delay; i > 0; --i)
            {
                if (!IsResumingCurrentPause(index))
                {
                    break;
                }

                countdownText.text = i.ToString();
                yield return new WaitForSeconds(0.6f);
            }

            if (IsResumingCurrentPause(index))
            {
                ToggleCountdownContainer(false);
            }
        }

        if (IsResumingCurrentPause(index))
        {
            SetPaused(false);

            if (!gameController.disableAudioController)
            { 

                // Only if the tuner was opened during this pause is the audio controller reset
                // before it resumes.
                if (hasShownTuner)
                {
                    gameController.audioController.Reset();
                }

                gameController.audioController.Resume();
            }

            gameController.SetBackgroundPaused(false);

            gameController.GetComponent<AudioSource>().UnPause();

            // Compared as whole numbers, so a change smaller than 1 is not logged.
            if ((int)tempoBeforeResume != (int)slider.value)
            {
                PrivariaFirebase.LogEvent("game_change_tempo", "tempo", PrivariaFirebase.LogStringForValue((int)slider.value, 10, (int)slider.maxValue + 10));
            }
            
            isResuming = false;
        }

    }

    private bool IsResumingCurrentPause(int index)
    {
        return isResuming && (index == pauseIndex);
    }

    public void Pause()
    {
        PrivariaFirebase.LogEvent("game_pause_game", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);

        // A countdown on screen is hidden so the menu content shows again; clearing isResuming
        // makes its coroutine stop.
        if (isResuming)
        {
            ToggleCountdownContainer(false);
        }

        isResuming = false;
        hasShownTuner = false;
        SetPaused(true);

        // Practice mode fills the titles once in Start.
        if (!isPracticeMode)
        {
            UpdateTitleTexts();
        }
        
        albumImage.DownloadImage(GameInfo.selectedSong.song.CoverArtHref);
        tempoBeforeResume = slider.value;
        gameController.SetBackgroundPaused(true);
        gameController.audioController.Pause();
        gameController.GetComponent<AudioSource>().Pause();
    }

    /// <summary>
    /// Unlike Resume, always resets the audio controller before resuming it, then asks the game
    /// controller to restart.
    /// </summary>
    private void Restart()
    {
        PrivariaFirebase.LogEvent("game_restart_game", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);

        SetPaused(false);

        if (!gameController.disableAudioController)
        {
            gameController.audioController.Reset();

            gameController.audioController.Resume();
        }

        gameController.SetBackgroundPaused(false);
        gameController.RestartGame();

        gameController.GetComponent<AudioSource>().UnPause();
    }

    public void Exit()
    {
        PrivariaFirebase.LogEvent("game_exit_game", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);

        SetPaused(false);
        // Practice sessions return to the songs list or main menu depending on where the exercise
        // was chosen; other modes end through the game controller's GameOver.
        if (isPracticeMode)
        {
            if (PracticeInfo.selectedFromSongsList)
            {
                PrivariaSceneManager.LoadScene(PrivariaScene.Songs);
            }
            else
            {
                PrivariaSceneManager.LoadScene(PrivariaScene.Menu);
            }
        }
        else
        {
            gameController.GameOver();
        }
    }

    private void SetPaused(bool paused)
    {
        //Fix pause dim timeout bug
        if (paused)
        {
            // While paused the screen may dim after GameInfo.pauseDimTime; during play it is kept
            // awake.
            Screen.sleepTimeout = GameInfo.pauseDimTime;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        GameIsPaused = paused;
        pauseMenuUI.SetActive(paused);
    }

    public void ShowLoadingView()
    {
        // These set GameIsPaused without showing the pause menu or pausing any audio.
        GameIsPaused = true;
        loadingView.Show();
    }

    public void ShowErrorPopup()
    {
        GameIsPaused = true;
        errorView.Show();
    }

    public void HideErrorPopup()
    {
        GameIsPaused = false;
        errorView.Hide();
    }

    public void HideLoadingView()
    {
        GameIsPaused = false;
        loadingView.Hide();
    }

    public void OnPauseViewTapped()
    {
        if (CanPause())
        {
            TogglePause();
        }
    }

    public void OnPauseButtonPresed()
    {
        Pause();
    }

    public void OnResumeButtonPressed()
    {
        Resume();
    }

    public void OnRestartButtonPressed()
    {
        Restart();
    }

    public void OnTunerButtonPressed()
    {
        // The audio controller is resumed before the tuner loads; UnloadTuner pauses it again.
        gameController.audioController.Resume();
        ShowTuner();
    }

    public void OnMoreButtonPressed()
    {
        isShowingMore = !isShowingMore;
        PrivariaFirebase.LogEvent(isShowingMore ? "game_toggle_pause_more_show" : "game_toggle_pause_more_hide");
        ToggleMoreContainer();
    }

    public void OnResetSpeedButtonPressed()
    {
        // The handler is called directly after setting the slider, so speed, label and stored
        // tempo all update to 100.
        slider.value = 100;
        PrivariaFirebase.LogEvent("game_reset_tempo");
        OnGameSpeedSliderChanged(100f);
    }

    public void OnExitButtonPressed()
    {
        // Looping is switched off before Exit runs.
        gameController.loopGame = false;
        Exit();
    }

    public void OnMetronomeButtonPressed()
    {
        GameInfo.isMetronome = !GameInfo.isMetronome;
        PrivariaFirebase.LogEvent(GameInfo.isMetronome ? "game_toggle_metronome_on" : "game_toggle_metronome_off");
        PrivariaLogger.Log("METRONOME: " + GameInfo.isMetronome);
        UpdateFilterButtons();
    }

    public void OnVideoRecordButtonPressed()
    {
        if (AndroidRuntimePermissions.CheckPermission("android.permission.WRITE_EXTERNAL_STORAGE") != AndroidRuntimePermissions.Permission.Granted)
        {
            AndroidRuntimePermissions.RequestPermission("android.permission.READ_EXTERNAL_STORAGE");
        }
        StartCoroutine(AskForPermissionAndToggleVideoRecording());
    }

    public void OnLoopSongButtonPressed()
    {
        gameController.loopGame = !gameController.loopGame;
        PrivariaFirebase.LogEvent(gameController.loopGame ? "game_toggle_loop_song_on" : "game_toggle_loop_song_off");
        UpdateFilterButtons();
    }

    IEnumerator AskForPermissionAndToggleVideoRecording()
    {
        // Waits for the camera permission request to finish before toggling recording.
        yield return PermissionsHandler.RequestPermission(CalvoNia.Type.Camera);
        ToggleVideoRecording();
    }

    /// <summary>
    /// Without camera permission the recording flag stays unchanged and a popup asks for it; the
    /// buttons are refreshed either way.
    /// </summary>
    private void ToggleVideoRecording()
    {
        if (PermissionsHandler.HasPermission(CalvoNia.Type.Camera))
        {
            GameInfo.isRecording = !GameInfo.isRecording;
            PrivariaFirebase.LogEvent(GameInfo.isRecording ? "game_toggle_video_recording_on" : "game_toggle_video_recording_off");
        }
        else
        {
            permissionsPopup.ShowWithPermissionType(CalvoNia.Type.Camera, Localized.String("CAMERA_PERMISSION_RECORD"));
        }

        UpdateFilterButtons();

        PrivariaLogger.Log("RECORDING: " + GameInfo.isRecording);
    }

    private void ToggleMoreContainer()
    {
        moreContainer.SetActive(isShowingMore);
        UpdateMoreText();
        moreIcon.transform.rotation = Quaternion.Euler(0, 0, isShowingMore ? 180 : 0);

        // The content grows by the More section's height while it is shown, anchored to the bottom
        // edge: a base of 400 plus 120 gives 520. The arrow icon turns 180 degrees while open.
        var size = contentViewHeight;

        if (isShowingMore)
        {
            size += moreHeight;
        }

        contentTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, size);
    }

    private void UpdateMoreText()
    {
        moreText.text = isShowingMore ? Localized.String("GAME_PAUSE_LESS", "LESS") : Localized.String("GAME_PAUSE_MORE", "MORE");
    }

    public void OnGameSpeedSliderChanged(float value)
    {
        // The label and game speed use the value truncated to a whole percent, while the raw value
        // is stored under the selected annotation's id.
        var tempo = (int)value;
        sliderText.text = tempo + "%";
        gameController.AdjustGameSpeed(tempo);

        if (GameInfo.selectedSong != null && GameInfo.selectedSong.selectedAnnotation != null)
        { 
            GameInfo.selectedSong.annotationTempo[GameInfo.selectedSong.selectedAnnotation.Id] = value;
        }
    }

    public void AdjustGameSpeedSliderValue(float value)
    {
        slider.value = value;
    }

    private void ShowTuner()
    {
        // The guard stops a second load while the tuner is shown.
        if (isShowingTuner == false)
        {
            PrivariaFirebase.LogEvent("game_show_tuner", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);
            StartCoroutine(LoadTuner());
        }
    }

    private void HideTuner()
    {
        if (isShowingTuner == true)
        {
            StartCoroutine(UnloadTuner());
        }
    }

    IEnumerator LoadTuner()
    {
        // Flags are set before the async load so CanPause blocks pausing at once. Once loaded, the
        // tuner scene becomes active, the pause menu hides, and each root object with a
        // TunerController gets HideTuner as its back action.
        isShowingTuner = true;
        hasShownTuner = true;

        yield return PrivariaSceneManager.AddSceneAsync(PrivariaScene.Tuner);
        Scene tunerScene = PrivariaSceneManager.GetScene(PrivariaScene.Tuner);

        PrivariaSceneManager.SetActiveScene(tunerScene);
        pauseMenuUI.SetActive(false);

        foreach (var item in tunerScene.GetRootGameObjects())
        {
            TunerController controller = item.GetComponent<TunerController>();
            if (controller != null)
            {
                controller.backButtonAction = HideTuner;
            }
        }
    }

    IEnumerator UnloadTuner()
    {
        // The audio controller is paused and its tuner switched off before unloading;
        // isShowingTuner is cleared only at the end, so pausing stays blocked until the game scene
        // is active again.
        gameController.audioController.Pause();
        gameController.audioController.enableTuner = false;

        yield return PrivariaSceneManager.UnloadSceneAsync(PrivariaScene.Tuner);

        Scene gameScene = PrivariaSceneManager.GetScene(PrivariaScene.Game);
        PrivariaSceneManager.SetActiveScene(gameScene);
        pauseMenuUI.SetActive(true);

        isShowingTuner = false;
    }
}
