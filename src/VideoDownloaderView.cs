/*
 * Offers a just-recorded video for saving or deleting, and saves it automatically when the player
 * makes no choice. ShowWithVideoPath passes the path to the VideoStreamer on the same object and
 * starts a three-second countdown on the save button. When the countdown reaches zero, the video
 * is saved through GameVideoHandler and the view hides, unless the player has already saved,
 * deleted or started a preview. OnDestroy saves a recording that is still undecided.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using NatShareU;

public class VideoDownloaderView : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI saveText;
    [SerializeField] private GameObject contentView;
    [SerializeField] private PauseMenu pauseMenu;
    /// <summary>
    /// These flags record the player's decision for the current video; if any of them is set, the
    /// automatic save is cancelled.
    /// </summary>
    private bool hasSavedVideo;
    private bool hasDeletedVideo;
    private bool isPreviewingVideo;

    private string path;
    /// <summary>
    /// Increased by each ShowWithVideoPath. A countdown whose captured index no longer matches
    /// belongs to an earlier showing, so it neither waits nor saves.
    /// </summary>
    private int showIndex;

    #region Public

    public bool isShowing {
        get { return contentView.activeInHierarchy && !string.IsNullOrEmpty(path); }
    }

    void OnDestroy () {
        // A recording the player never decided on is saved on teardown, so leaving the scene keeps
        // it.
        if (!hasSavedVideo && !hasDeletedVideo && !string.IsNullOrEmpty(path)) { // view destroyed before user could decided to save. Save it ourselves
            PrivariaLogger.Log("DownloaderView OnDestroy called. Saving video...");
            GameVideoHandler.SaveVideo(path);
        }
    }

    public void Hide () {
        contentView.SetActive(false);
    }

    public void ShowWithVideoPath (string path) {
        showIndex += 1;
        hasSavedVideo = false;
        hasDeletedVideo = false;
        isPreviewingVideo = false;
        contentView.SetActive(true);
        GetComponent<VideoStreamer>().SetVideoPath(path);
        this.path = path;
        StartCoroutine(StartCountdown(3, showIndex));
    }

    /// <summary>
    /// With a countdown of 3, the label shows Save (3), (2) and (1), one second apart, then plain
    /// Save just before saving. The loop stops as soon as the player decides, and the label returns
    /// to plain Save without saving.
    /// </summary>
    IEnumerator StartCountdown (int countdown, int index) {
        if (countdown > 0) {
            UpdateSaveText(countdown);
            for (int i = countdown; i > 0; i--) {
                if (showIndex == index) {
                    if (!ShouldAutomaticallySaveVideo())
                        break;
                    UpdateSaveText(i);
                    yield return new WaitForSeconds(1f);
                }
            }

            if (showIndex == index) {
                UpdateSaveText(0);
                if (ShouldAutomaticallySaveVideo()) {
                    SaveVideoAndHide();
                }
            }
        }
    }

    bool ShouldAutomaticallySaveVideo () {
        return !hasSavedVideo && !hasDeletedVideo && !isPreviewingVideo;
    }

    void UpdateSaveText (int count) {
        // A positive count is added in parentheses; zero or less shows the plain localized save
        // text.
        saveText.text = count > 0 ? Localized.String("ACTION_SAVE") + " (" + count.ToString() + ")" : (Localized.String("ACTION_SAVE"));
    }

    /// <summary>
    /// The flag is set first so that a running countdown and OnDestroy do not save the same file
    /// again.
    /// </summary>
    public void SaveVideoAndHide () {
        hasSavedVideo = true;
        if (!string.IsNullOrEmpty(path)) {
            GameVideoHandler.SaveVideo(path);
        }
        Hide();
    }

    public void DeleteVideoAndHide () {
        hasDeletedVideo = true;
        GameVideoHandler.DeleteVideo(path);
        Hide();
    }

    void PreviewVideo () {
        isPreviewingVideo = true;
        GetComponent<VideoStreamer>().TogglePlay();
    }

    // to fit with Android styling
    private void SaveRecordingDesktop (string path) {
        var pathComponents = path.Split('/');
        if (pathComponents.Length == 0) return;
        var filename = "timbro_" + pathComponents[pathComponents.Length - 1];

        // persistentDataPath does not throw exception if it doesn't exist... Need to create own folder
        string androidPath = Path.Combine(Application.persistentDataPath, "videos");
        if (!Directory.Exists(androidPath)) {
            Directory.CreateDirectory(androidPath);
        }

        var destinationPath = Path.Combine(androidPath, filename);

        if (!string.IsNullOrEmpty(destinationPath)) {
            if (File.Exists(destinationPath)) {
                File.Delete(destinationPath);
            }
            File.Move(path, destinationPath);
            PrivariaLogger.Log("Saved recording to: " + destinationPath);
        }
        else {
            File.Delete(path); // delet temp file
        }
    }

    private void SaveRecordingMobile (string path) {
        PrivariaLogger.Log("Saving file to camera roll: " + path);
        NatShare.SaveToCameraRoll(path);
    }

    #endregion Public

    public void OnSaveButtonPressed () {
        SaveVideoAndHide();
    }

    public void OnDeleteButtonPresed () {
        DeleteVideoAndHide();
    }

    /// <summary>
    /// Marks a preview, which cancels the automatic save, then pauses the game through the pause
    /// menu.
    /// </summary>
    public void OnPreviewButtonPresed () {
        PreviewVideo();
        pauseMenu.Pause();
    }
}
