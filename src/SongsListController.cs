/*
 * Runs the songs list screen. Start sets up the shared filter held in SongsListInfo, clears any
 * cached songs and requests the list either from the API or from a protobuf file on disk;
 * LoadSongs then turns each song into a SongInfo, builds one SongCell per song and applies the
 * filter to every cell. Tapping a cell opens the choose-annotation view, whose play and practice
 * buttons first request microphone permission before loading the game scene or setting a goal
 * song. The tuner is added and removed as an extra scene over this one, and Update checks for a
 * forced app update each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Privaria.Gateway.V1;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Linq;

public class SongsListController : MonoBehaviour
{
    [SerializeField]
    int timesShownForReload = 5;

    [SerializeField]
    GameObject canvas;
    [SerializeField]
    GameObject songsListContainer;
    [SerializeField]
    GameObject chooseAnnotationContainer;
    [SerializeField]
    ChooseAnnotationController chooseAnnotationController;
    [SerializeField]
    AppUpdatePopup appUpdatePopup;
    [SerializeField]
    PermissionsPopup permissionsPopup;
    [SerializeField]
    SongsFilterPopup filterPopup;
    [SerializeField]
    TextMeshProUGUI filterText;
    [SerializeField]
    LoadingView listLoadingView;
    [SerializeField]
    LoadingView loadingView;
    [SerializeField]
    ErrorPopup errorView;
    [SerializeField]
    SongCell cellPrefab;
    public GameObject contentView;
    [SerializeField]
    DifficultyRangeView difficultyRangeView;
    [SerializeField]
    GuitarFilterContainer guitarFilterContainer;
    [SerializeField]
    Toggle showTracksToggle;

    List<SongCell> songCellsList = new List<SongCell>();
    bool isShowingTuner = false;
    SongInfo[] songs;

    bool isLoadingPractice = false;
    bool forceUpdateStarted = false;

    private void Awake()
    {
        // Starts the remote config fetch that Update polls through NeedForceUpdate.
        PrivariaFirebase.FetchAsync();
    }

    private void Update()
    {
        if (!forceUpdateStarted && PrivariaFirebase.NeedForceUpdate())
        {
            // Set before showing the popup so it opens only once, even though Update keeps running
            // every frame.
            forceUpdateStarted = true;
            appUpdatePopup.ShowWithUpdateUrl(PrivariaFirebase.updateAppUrl);
        }
    }

    void Start()
    {
        APIClientSingleton.Instance.NOP();

        ClearList();

        // song list filter info configuration is defaulted here
        // so that we can present filter popup with prefilled info
        if (SongsListInfo.filterInfo == null)
        {
            // Defaults: 24 frets, both guitar types, both playstyles and difficulty 1 to 8, the
            // full range the filter popup accepts.
            SongsListInfo.filterInfo = new SongListFilterInfo(24, SongListFilterInfo.GuitarType.Both, SongListFilterInfo.GuitarPlaystyle.Both, new SongListFilterInfo.Difficulty {
                min = 1,
                max = 8
            });
        }

        // this is overriden here but we want to have this setting persisted for this specific UI:
        // the user should be able to toggle between showing tracks or not when songlist filter pop
        // is presented but not when in the game scene for example.
        SongsListInfo.filterInfo.showAnnotations = true;

        showTracksToggle.isOn = SongsListInfo.filterInfo.showAnnotations;

        UpdateUIFromCurrentFilterInfo();

        // always clear songs cached list and load a new one
        SongsListInfo.songs = null;
        // Remote loading is asynchronous, so songs below is filled only on the local path or if
        // the API callback has already run; otherwise it stays null and the stored last selection
        // is used as is.
        GetSongs();

        songs = SongsListInfo.songs;

        SongInfo lastSelectedSong = SongsListInfo.lastSelectedSong;
        // Swaps the stored selection for the instance with the same id from the freshly loaded
        // list, so the choose view gets current data.
        if (lastSelectedSong != null && songs != null)
        {
            foreach (SongInfo song in songs)
            {
                if (lastSelectedSong.id.Equals(song.id))
                {
                    lastSelectedSong = song;
                    SongsListInfo.lastSelectedSong = lastSelectedSong;
                }
            }
        }

        if (lastSelectedSong != null)
        {
            // Reopens the choose-annotation view for the last played or practised song when
            // returning to this scene.
            ShowChooseAnnotationView(lastSelectedSong);
        }
    }

    bool ShouldReloadSongs()
    {
        DateTime lastSongsLoadTime = SongsListInfo.timeLastLoadedSongs;
        if (!SongsListInfo.loadSongsLocally)
        {
            // Reload is due only for remote loading and only after an hour; e.g. a load 61 minutes
            // ago gives 3660 seconds and true.
            if ((DateTime.UtcNow - lastSongsLoadTime).TotalSeconds >= 3600)
                return true;
        }
        return false;
    }
    void GetSongs()
    {
        List<SongInfo> songsList = new List<SongInfo>();
        ClearList();

        if (SongsListInfo.loadSongsLocally)
        {
            LoadSongsLocally(songsList);
        }
        else
        {
            listLoadingView.Show();

            ListSongsRequest request = new ListSongsRequest();
            APIClientSingleton.Instance.ListSongs(request, (ListSongsResponse r) => {
                // Unity's overloaded null check is true once this component has been destroyed, so
                // a reply arriving after leaving the scene touches no views.
                if (this != null)
                {
                    listLoadingView.Hide();
                    PrivariaLogger.Log("Got Songs: " + r.Songs.Count);
                    SongsListInfo.timeLastLoadedSongs = DateTime.UtcNow;
                    LoadSongs(r.Songs, songsList);
                }
            }, (Exception e) => {
                PrivariaLogger.Log("Got Error: " + e);
                if (this != null)
                {
                    listLoadingView.Hide();
                    // GetSongs is handed to the error view as its retry action.
                    errorView.Show(GetSongs);
                }
            });
        }
    }

    void LoadSongs (RepeatedField<Song> protoSongs, List<SongInfo> songsList)
    {
        // The list arrives empty from GetSongs, so this is 0 and cells are built for every song;
        // the songs array is rebuilt from the whole list.
        int startIndex = songsList.Count;

        foreach (Song song in protoSongs)
        {
            // Songs with a null annotation list are skipped; songs with an empty one are kept, and
            // their cells hide themselves when the filter is applied.
            if (song.Annotations != null)
            {
                SongInfo songInfo = new SongInfo(song);
                songsList.Add(songInfo);
            }
        }

        songs = songsList.ToArray();
        SongsListInfo.songs = songs;

        PopulateList(startIndex);
    }

    void ClearList()
    {
        // Children are detached before Destroy, which only takes effect at the end of the frame,
        // so the content view is empty at once; going backwards keeps the remaining indices valid
        // as each child leaves.
        for (int i = contentView.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = contentView.transform.GetChild(i);
            child.transform.SetParent(null);
            Destroy(child.gameObject);
        }
    }

    void PopulateList (int startIndex = 0)
    {
        for (int i = startIndex; i < songs.Length; i++)
        {
            SongCell cell = Instantiate(cellPrefab);
            cell.transform.SetParent(contentView.transform, false);

            SongInfo song = songs[i];
            // A for loop's variable is shared by every closure made in it, so the copy gives each
            // listener its own index; without it every cell would look up songs.Length.
            int index = i;
            cell.LayoutWithSongInfo(song);
            cell.button.onClick.AddListener(() => OnSongCellSelected(index));

            // save view instance
            songCellsList.Add(cell);
        }

        // Filtering runs once all cells exist, which also hides cells whose songs match nothing.
        UpdateListFromCurrentFilterInfo();
    }

    void PlaySong(SongInfo song, Annotation annotation)
    {
        // Game-scene inputs are set in static GameInfo before the scene load; lastSelectedSong
        // makes Start reopen this song's view on return.
        GameInfo.selectedSong = song;
        GameInfo.selectedSong.selectedAnnotation = annotation;
        GameInfo.isPracticeMode = false;
        GameInfo.gameMode = GameMode.Normal;
        loadingView.Show();

        SongsListInfo.lastSelectedSong = song;

        GameInfo.appTutorial = null;
        ExercisesHandlerSingleton.Instance.currentExercise = null;

        PrivariaFirebase.LogEvent("songslist_play_song", "annotation_id", annotation.Id);
        PrivariaSceneManager.LoadScene(PrivariaScene.Game);
    }

    void SetSongAsGoal(SongInfo song, Annotation annotation)
    {
        loadingView.Show();
        // On success the song is remembered and the next exercise is started; on failure only the
        // loading view is hidden, leaving the user on this screen.
        ExercisesHandlerSingleton.Instance.SetCurrentGoalSong(song.song.Id, annotation.Id, () => {
            PrivariaLogger.Log("USER");
            if (this != null)
            {
                SongsListInfo.lastSelectedSong = song;
                PracticeInfo.selectedFromSongsList = true;
                PrivariaFirebase.LogEvent("songslist_practice_song", "annotation_id", annotation.Id);
                LoadExercises();
            }
        }, (Exception e) => {
            PrivariaLogger.Log("Got Error: " + e);
            if (this != null)
            {
                loadingView.Hide();
            }
        });
    }

    void LoadExercises()
    {
        ExercisesHandlerSingleton.Instance.PlayNextExercise(null, null, false);
    }

    public void UpdateListFromCurrentFilterInfo ()
    {
        if (songCellsList.Count > 0)
        {
            foreach(SongCell cell in songCellsList)
            {
                cell.ApplyFilterSettings(SongsListInfo.filterInfo);
            }
        }
    }

    // Delegate Methods
    public void OnSongCellSelected(int index)
    {
        PrivariaLogger.Log("Song selected at index: " + index);
        // The index is the position in songs captured when the cell was built, so it matches while
        // songs is the array the cells were made from.
        SongInfo song = songs[index];
        ShowChooseAnnotationView(song);
    }

    public void OnSongPlayButtonPressed()
    {
        StartCoroutine(PlaySongIfPossible(chooseAnnotationController.songInfo, chooseAnnotationController.selectedAnnotation));
    }

    IEnumerator PlaySongIfPossible(SongInfo songInfo, Annotation selectedAnnotation)
    {
        var permissionType = CalvoNia.Type.Microphone;
        // Waits for the permission request to finish before checking; when refused, a popup
        // explains the microphone need instead of starting the song.
        yield return PermissionsHandler.RequestPermission(permissionType);
        if (PermissionsHandler.HasPermission(permissionType)) {
            PlaySong(songInfo, selectedAnnotation);
        } else
        {
            permissionsPopup.ShowWithPermissionType(permissionType, Localized.String("MICROPHONE_PERMISSION_PLAY"));
        }
    }

    public void OnSongPracticeButtonPressed()
    {
        StartCoroutine(SetSongAsGoalIfPossible(chooseAnnotationController.songInfo, chooseAnnotationController.selectedAnnotation));
    }

    IEnumerator SetSongAsGoalIfPossible(SongInfo songInfo, Annotation selectedAnnotation)
    {
        var permissionType = CalvoNia.Type.Microphone;
        yield return PermissionsHandler.RequestPermission(permissionType);
        if (PermissionsHandler.HasPermission(permissionType))
        {
            SetSongAsGoal(songInfo, selectedAnnotation);
        }
        else
        {
            permissionsPopup.ShowWithPermissionType(permissionType, Localized.String("MICROPHONE_PERMISSION_PRACTICE"));
        }
    }

    public void OnBackButtonPressed()
    {
        PrivariaSceneManager.LoadScene(PrivariaScene.Menu);
    }

    public void OnShowTracksToggle (bool show)
    {
        PrivariaFirebase.LogEvent(show ? "songslist_toggle_show_tracks_on" : "songslist_toggle_show_tracks_off");
        // Writes into the shared filter and re-applies it to every cell, so rows appear, disappear
        // and resize at once.
        SongsListInfo.filterInfo.showAnnotations = show;
        UpdateListFromCurrentFilterInfo();
    }

    public void OnFilterButtonPressed()
    {
        PrivariaFirebase.LogEvent("songslist_show_filter");
        // The popup returns a new filter object, which replaces the shared one before the label
        // and the cells are refreshed.
        filterPopup.Show(SongsListInfo.filterInfo, (filterInfo) => {
            // complete
            SongsListInfo.filterInfo = filterInfo;
            UpdateUIFromCurrentFilterInfo();
            UpdateListFromCurrentFilterInfo();
        });
    }

    public void OnTunerButtonPressed()
    {
        PrivariaFirebase.LogEvent("songslist_show_tuner");
        ShowTuner();
    }

    void UpdateUIFromCurrentFilterInfo()
    {
        string fretsString = Localized.String("GUITAR_FRETS", "Frets");
        // Produces text such as "Fingerstyle / Acoustic / Frets: 24" for a finger, acoustic,
        // 24-fret filter with those localized names; Both values join the two names with the
        // locale's joining word.
        filterText.text = string.Format("{0} / {1} / {2}: {3}", GuitarStyleText(), GuitarTypeText(), fretsString, SongsListInfo.filterInfo.maxFrets);

        difficultyRangeView.UpdateRange(SongsListInfo.filterInfo.difficulty.min, SongsListInfo.filterInfo.difficulty.max);
        guitarFilterContainer.ConfigureWithInfo(SongsListInfo.filterInfo);
    }

    string GuitarStyleText()
    {
        var fingerStyle = Localized.String("GUITAR_FINGERSTYLE", "Fingerstyle");
        var plectrum = Localized.String("GUITAR_PLECTRUM", "Plectrum");
        var andChar = LocalizationManager.Instance.AndCharacterForCurrentLocalization();
        // The default branch covers Both, so any value other than Finger or Plectrum shows both
        // names.
        switch (SongsListInfo.filterInfo.playstyle)
        {
            case SongListFilterInfo.GuitarPlaystyle.Finger:
                return fingerStyle;
            case SongListFilterInfo.GuitarPlaystyle.Plectrum:
                return plectrum;
            default:
                return string.Format("{0} {1} {2}", fingerStyle, andChar, plectrum);
        }
    }
    string GuitarTypeText()
    {
        var acoustic = Localized.String("GUITAR_ACOUSTIC", "Acoustic");
        var electric = Localized.String("GUITAR_ELECTRIC", "Electric");
        var andChar = LocalizationManager.Instance.AndCharacterForCurrentLocalization();
        switch (SongsListInfo.filterInfo.guitarType)
        {
            case SongListFilterInfo.GuitarType.Acoustic:
                return acoustic;
            case SongListFilterInfo.GuitarType.Electric:
                return electric;
            default:
                return string.Format("{0} {1} {2}", acoustic, andChar, electric);
        }
    }

    public void ShowChooseAnnotationView(SongInfo song)
    {
        // The list and the choose view swap visibility, and the controller is enabled only while
        // its view is shown.
        songsListContainer.SetActive(false);

        chooseAnnotationController.enabled = true; 
        chooseAnnotationContainer.SetActive(true);
        chooseAnnotationController.ConfigureWithSong(song, SongsListInfo.filterInfo);
    }

    public void HideChooseAnnotationView()
    {
        songsListContainer.SetActive(true);

        chooseAnnotationController.enabled = false; 
        chooseAnnotationContainer.SetActive(false);
    }

    void ShowTuner()
    {
        // isShowingTuner is set at the start of LoadTuner, before its first wait, so repeated taps
        // during loading start no second load.
        if (!isShowingTuner)
        {
            StartCoroutine(LoadTuner());
        }
    }

    void HideTuner()
    {
        if (isShowingTuner)
        {
            StartCoroutine(UnloadTuner());
        }
    }

    IEnumerator LoadTuner()
    {
        isShowingTuner = true;

        // The Songs camera's listener stays off while the tuner is shown and is re-enabled in
        // UnloadTuner.
        Camera.main.GetComponent<AudioListener>().enabled = false;
        yield return PrivariaSceneManager.AddSceneAsync(PrivariaScene.Tuner);

        Scene scene = PrivariaSceneManager.GetScene(PrivariaScene.Tuner);
        // The tuner becomes the active scene once loaded, and this scene's canvas is hidden
        // beneath it.
        PrivariaSceneManager.SetActiveScene(scene);

        this.canvas.SetActive(false);

        GameObject[] rootObjects = scene.GetRootGameObjects();
        foreach (GameObject obj in rootObjects)
        {
            TunerController controller = obj.GetComponent<TunerController>();
            if (controller != null)
            {
                // Wires every TunerController found among the tuner's root objects to HideTuner
                // for its back button.
                controller.backButtonAction = this.HideTuner;
            }
        }
    }

    IEnumerator UnloadTuner()
    {
        yield return PrivariaSceneManager.UnloadSceneAsync(PrivariaScene.Tuner);

        Scene scene = PrivariaSceneManager.GetScene(PrivariaScene.Songs);
        PrivariaSceneManager.SetActiveScene(scene);

        Camera.main.GetComponent<AudioListener>().enabled = true;
        this.canvas.SetActive(true);

        // Cleared only after the unload and restore finish, so ShowTuner calls made during the
        // unload are ignored.
        isShowingTuner = false;
    }

    void LoadSongsLocally(List<SongInfo> songsList)
    {
        string path = GameInfo.GetSongsListPath() + "/songsList.pbdata";
        // Reads the whole file synchronously; a missing file or bad data throws from ReadAllBytes
        // or ParseFrom rather than showing the error view.
        byte[] fileBytes = System.IO.File.ReadAllBytes(path);
        ListSongsResponse protoData = ListSongsResponse.Parser.ParseFrom(fileBytes);
        LoadSongs(protoData.Songs, songsList);
    }

    void SaveListSongResponseLocally (ListSongsResponse r)
    {
       
        // Writes to the same path LoadSongsLocally reads, replacing any existing file.
        using (var output = System.IO.File.Create(GameInfo.GetSongsListPath() + "/songsList.pbdata"))
        {
            r.WriteTo(output);
        }
    }
}
