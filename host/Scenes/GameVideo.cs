using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The Game scene's video parts (recording camera, tip video overlay, recording popup);
        /// called by Game().
        /// </summary>
        static void GameVideoParts(GameController game)
        {
            // Tip video overlay: hidden until a practice task names a clip.
            var overlay = Child<VideoOverlay>(game, "Video Overlay");
            Set(overlay, "videoPlayer", overlay.gameObject.AddComponent<VideoPlayer>());
            var quad = new GameObject("Quad");
            quad.transform.SetParent(overlay.transform, false);
            quad.transform.localScale = new Vector3(3.2f, 1.8f, 1f);
            Set(overlay, "quad", quad);
            overlay.gameObject.SetActive(false);
            Set(game, "videoOverlay", overlay);

            // Recording popup: save / delete / preview, with the preview player on the same object.
            var downloader = Root<VideoDownloaderView>("Video Downloader View");
            var streamer = downloader.gameObject.AddComponent<VideoStreamer>();
            var content = new GameObject("Content");
            content.transform.SetParent(downloader.transform, false);
            streamer.image = content.AddComponent<RawImage>();
            streamer.playIcon = new GameObject("Play Icon");
            streamer.playIcon.transform.SetParent(content.transform, false);
            Set(streamer, "videoPlayer", content.AddComponent<VideoPlayer>());
            Set(streamer, "audioSource", content.AddComponent<AudioSource>());
            Set(downloader, "contentView", content);
            Set(downloader, "saveText", Child<TextMeshProUGUI>(content.transform, "Save Text"));
            Child<Button>(content.transform, "Save").onClick.AddListener(downloader.OnSaveButtonPressed);
            Child<Button>(content.transform, "Delete").onClick.AddListener(downloader.OnDeleteButtonPresed);
            Child<Button>(content.transform, "Preview").onClick.AddListener(downloader.OnPreviewButtonPresed);

            // The recording camera films the webcam quad and the game; the watermark sits in its top corner.
            var cc = game.cameraController;
            cc.recordCamera = Child<Camera>(cc, "Record Camera");
            cc.webCam = Child<Renderer>(cc.recordCamera, "WebCam").gameObject;
            cc.watermark = Child<SpriteRenderer>(cc.recordCamera, "Watermark").gameObject;
            cc.watermark.GetComponent<SpriteRenderer>().size = new Vector2(2f, 0.5f);
            Set(cc, "downloaderView", downloader);
        }
    }
}
