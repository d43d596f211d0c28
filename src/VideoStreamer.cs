/*
 * Previews a recorded video inside a RawImage, with a play icon shown whenever playback is stopped
 * or paused. SetVideoPath points the VideoPlayer at a file and shows a thumbnail on mobile.
 * TogglePlay then starts, pauses or resumes playback, or on mobile hands the file to the
 * full-screen movie player. The firstRun and isPaused flags, shared by these methods, decide which
 * of these TogglePlay does.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using NatShareU;

public class VideoStreamer : MonoBehaviour
{
    public RawImage image; // image to render the video to
    public GameObject playIcon;
    public VideoClip videoToPlay;

    [SerializeField] VideoPlayer videoPlayer;
    [SerializeField] AudioSource audioSource;
    private VideoSource videoSource;

    /// <summary>
    /// Reset by SetVideoPath; while it is true, the next TogglePlay prepares and starts the player
    /// instead of resuming it.
    /// </summary>
    bool firstRun = true;
    bool isPaused;
    string path;
    string fileName;

    #region Public

    public void SetVideoPath(string path)
    {
        this.path = path;
        // The image stays black until a thumbnail or the first video frame is assigned.
        image.color = Color.black;
        videoPlayer.source = VideoSource.Url;
        videoPlayer.url = path;
        firstRun = true;
        isPaused = false;
        playIcon.SetActive(true);
        ShowThumbnail(path);
    }

    void ShowThumbnail(string path)
    {
        image.texture = null;
        // With no path there is nothing to play, so the play icon is hidden.
        if (string.IsNullOrEmpty(path))
        {
            playIcon.gameObject.SetActive(false);
            return;
        }
        if (DeviceInfo.isMobile) {
            var thumbnail = NatShare.GetThumbnail(path);
            if (thumbnail) {
                image.texture = thumbnail;
                image.color = Color.white;
            }
        }
    }

    IEnumerator PlayVideo()
    {
        playIcon.SetActive(false);
        firstRun = false;
        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;
        audioSource.Pause();

        // so we can get current clock time
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;

        // bypass the VideoPlayers internal AudioSource, assign custom one (for loopback testing)
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSource);

        videoPlayer.Prepare();

        // Checks once per frame until the player is ready, because the texture is read only after
        // preparation.
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }

        image.color = Color.white;
        image.texture = videoPlayer.texture;

        videoPlayer.Play();
        audioSource.Play();
        // The handler is added on each first run, so it is removed first to keep one subscription.
        videoPlayer.loopPointReached -= OnVideoFinishedPlaying;
        videoPlayer.loopPointReached += OnVideoFinishedPlaying;
    }

    private void SetPaused(bool paused)
    {
        playIcon.SetActive(paused);
        isPaused = paused;
    }

    private void OnVideoFinishedPlaying (VideoPlayer vp) {
        // Reaching the end counts as paused, so the next TogglePlay resumes with Play instead of
        // preparing again.
        isPaused = true;
        playIcon.SetActive(true);
    }

    /// <summary>
    /// Allows you to start, pause or resume playback
    /// </summary>
    public void TogglePlay() {
        if (DeviceInfo.isMobile && !string.IsNullOrEmpty(path)) {
            Handheld.PlayFullScreenMovie("file://" + path);
            return;
        }
        if (!firstRun && !isPaused) { // user pauses
            videoPlayer.Pause();
            audioSource.Pause();

            SetPaused(true);
        }
        else if (!firstRun && isPaused) { // user resumes
            videoPlayer.Play();
            audioSource.Play();

            SetPaused(false);
        }
        else { // first run
            StartCoroutine(PlayVideo());
        }
    }

    #endregion
}
