/*
 * Plays a video on a quad through a VideoPlayer, with audio turned off. LoadVideoFromURL downloads
 * the file once into a tutorialVideos folder under Application.persistentDataPath and plays the
 * stored copy. LoadFromFile plays a file from GameInfo.toolTipVideoPath directly. Both paths end
 * in PlayVideoFromURL, which prepares the player and starts it once it is ready; width and height
 * report the quad's local scale.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Networking;

public class VideoOverlay : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    [SerializeField] private GameObject quad;

    public float width { get { return quad.transform.localScale.x; } }
    public float height { get { return quad.transform.localScale.y; } }
    private string _videoURL;
    public string videoURL { get { return _videoURL; } }
    public void LoadVideoFromURL(string url)
    {
        // The remote address is kept in videoURL, while playback uses the cached local path.
        _videoURL = url;
        StartCoroutine(LoadFromURL(url));
    }

    public void LoadFromFile(string fileName)
    {
        // Joins the name to the tooltip video folder with '/' and plays that path as is.
        string path = GameInfo.toolTipVideoPath + "/" + fileName;
        StartCoroutine(PlayVideoFromURL(path));
    }

    IEnumerator LoadFromWWW(string url)
    {
        VideoAudioOutputMode mode = VideoAudioOutputMode.None;
        videoPlayer.audioOutputMode = mode;
        string[] splitFileName = url.Split('/');
        
        if (splitFileName.Length > 0)
        {
            UnityWebRequest videoRequest = UnityWebRequest.Get(url);
            yield return videoRequest.SendWebRequest();
            if (!videoRequest.isDone || videoRequest.error != null)
            {
                PrivariaLogger.Log("Request = " + videoRequest.error);
            }

            var videoData = videoRequest.downloadHandler.data;

            File.WriteAllBytes(videoURL, videoData);

            StartCoroutine(PlayVideoFromURL(videoURL));
            yield return null;
        }

        yield break;
    }

    IEnumerator LoadFromURL(string url)
    {
        VideoAudioOutputMode mode = VideoAudioOutputMode.None;
        videoPlayer.audioOutputMode = mode;

        string[] splitFileName = url.Split('/');
        if (splitFileName.Length > 0)
        {
            // The cache name is the last '/' segment of the address, so .../intro.mp4 is stored as
            // intro.mp4. Different addresses that end in the same name share one cached file.
            string fileName = splitFileName[splitFileName.Length - 1];
            string customPath = Path.Combine(Application.persistentDataPath, "tutorialVideos");

            if (!Directory.Exists(customPath))
                Directory.CreateDirectory(customPath);
            string videoPath = Path.Combine(customPath, fileName);
            // Download happens only when no cached file exists; a request error is logged and
            // nothing is written, so the next load downloads again.
            if (!File.Exists(videoPath))
            {
                using UnityWebRequest videoRequest = UnityWebRequest.Get(url);
                yield return videoRequest.SendWebRequest();
                if (!videoRequest.isDone || videoRequest.error != null)
                {
                    PrivariaLogger.Log("Request = " + videoRequest.error);
                    yield break;
                }

                var videoData = videoRequest.downloadHandler.data;

                File.WriteAllBytes(videoPath, videoData);
            }

            StartCoroutine(PlayVideoFromURL(videoPath));
            yield return null;
        }
    }

    
    IEnumerator PlayVideoFromURL(string url)
    {
        VideoAudioOutputMode mode = VideoAudioOutputMode.None;
        videoPlayer.audioOutputMode = mode;
        // Setting url replaces the player's previous source, so a later call switches the overlay
        // to the new video.
        videoPlayer.url = url;
        bool failed = false;
        // The handler only records that an error happened. It is removed after the wait so that
        // repeated calls do not pile handlers onto the shared player.
        VideoPlayer.ErrorEventHandler onError = (source, message) => failed = true;
        videoPlayer.errorReceived += onError;
        videoPlayer.Prepare();

        // Playback waits for Prepare to finish, polled once per frame, and gives up on an error.
        while (!videoPlayer.isPrepared && !failed)
        {
            yield return null;
        }
        videoPlayer.errorReceived -= onError;
        if (failed) yield break;

        videoPlayer.Play();
    }
}
