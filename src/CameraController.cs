/*
 * Drives the scrolling game camera, the on-screen hit and miss feedback and an optional video
 * recording that puts the front webcam image into an MP4 file. Each frame, Update first syncs
 * recording with the GameInfo.isRecording flag through UpdateRecording and then, unless the game
 * is paused, scrolls the camera toward the target x set by MovePlayLinesToX. Recording is set up
 * in stages over several frames: StartRecording requests the webcam, UpdateRecording orients,
 * sizes and mirrors the webcam quad, and only then does StartRecordingCamera create the recorder.
 * OnVideo receives the finished file, and the receivedVideo flag blocks a new recording until the
 * previous one has been delivered.
 */
using System.IO;
using UnityEngine;
using NatCorder;
using NatCorder.Inputs;
using NatCorder.Clocks;
using CalvoNia;

/// <summary>
/// Class handling camera logic
/// </summary>
public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Output video size; it also sets the aspect ratio that Start uses to place the watermark and
    /// the resolution requested from the front webcam.
    /// </summary>
    public int videoWidth = 1280;
    public int videoHeight = 720;

    private Vector3 offset;
    /// <summary>
    /// Target x for the play line. Update scrolls the camera only while playLineX is below this
    /// value, so this large starting value lets the camera keep moving until MovePlayLinesToX sets
    /// a real target.
    /// </summary>
    public float xPos = 10_000_000_000;

    public Camera mainCamera;
    public Camera recordCamera;

    public GameObject webCam;
    public GameObject watermark;

    public WebCamTexture webCamTexture;

    public GameController gameController;

    [SerializeField]
    private VideoDownloaderView downloaderView;

    public Vector2 screenSize;

    public float gameSpeed;

    [SerializeField]
    private SpriteObject[] playLines;
    public float cameraX
    {
        get
        {
            return mainCamera.transform.localPosition.x;
        }
    }
    public float playLineX
    {
        get
        {
            return mainCamera.transform.localPosition.x + playLine.transform.localPosition.x;
        }
    }

    [SerializeField]
    private SpriteObject playLine;

    public PlayLineMissText[] missTexts;
    [SerializeField]
    private PlayLineTimingText timingTextPrefab;

    CameraInput cameraInput;
    RealtimeClock recordClock;
    MP4Recorder videoRecorder;
    /// <summary>
    /// False from StartRecording until OnVideo delivers the file; StartRecording returns early
    /// while it is false.
    /// </summary>
    private bool receivedVideo = true;

    private bool mirrored = false;
    private bool played = false;
    /// <summary>
    /// Last webcam rotation angle applied to the quad; a mismatch with the texture's angle makes
    /// UpdateRecording set the rotation again.
    /// </summary>
    private int videoRotationAngle = -23423;
    /// <summary>
    /// Set once the recording camera's y has been set for the current state; cleared by
    /// StartRecording and StopRecording to trigger a new adjustment.
    /// </summary>
    private bool camMoved = false;
    private bool isRecording = false;

    private bool isBeingDestroyed = false;

    /// <summary>
    /// True while the play line is held at xPos; pauseTime is the Time.time when that hold began.
    /// </summary>
    private bool isPaused = false;
    private float pauseTime;
    private bool webCamIsActive = false;

    void Start()
    {
        float p = 1;
        // Video aspect divided by the record camera's aspect. For a 1280x720 video and a 1920x1080
        // camera, p = 1.778 / 1.778 = 1, so the viewport x below is 0.5 - 0.5 = 0, the left edge.
        p = ((float)videoWidth / (float)videoHeight) / ((float)recordCamera.pixelWidth / (float)recordCamera.pixelHeight);
        // Default culling: layers 0 and 10. While recording, layer 0 is replaced by layer 11 and
        // StopRecording restores this mask.
        recordCamera.cullingMask = (1 << 10) | 1;

        offset = new Vector3(1f, 0f, 0f); // Fixed Speed

        downloaderView.Hide();

        webCam.SetActive(false);
        Vector3 top = Camera.main.ViewportToWorldPoint(new Vector3(0.5f - (0.5f * p), 1f, 1));
        // Adjust watermark position for video
        SpriteRenderer wm = watermark.GetComponent<SpriteRenderer>();
        // Shifts the watermark right and down by half its scaled size plus a 0.2 margin, so its
        // corner rather than its centre sits at the top-left point.
        top.x += (wm.size.x * wm.transform.localScale.x) / 2 + 0.2f;
        top.y -= (wm.size.y * wm.transform.localScale.y) / 2 + 0.2f;
        watermark.transform.position = top;
    }

    void Update()
    {
        if (isBeingDestroyed)
        {
            return;
        }

        // Runs before the pause check so recording still starts and stops while the game is
        // paused.
        UpdateRecording();

        if (PauseMenu.GameIsPaused)
        {
            return;
        }

        // Example: with gameSpeed 2 and a 0.016 s frame, the object moves 0.032 units along x that
        // frame; once the play line passes xPos, the overshoot is subtracted so it stops exactly
        // on the target.
        if (playLineX < xPos)
        {
            // Moving Camera depending on FPS
            transform.position = transform.position + offset * (Time.deltaTime * gameSpeed);

            if (playLineX > xPos)
            {
                transform.position = transform.position - new Vector3(playLineX - xPos, 0);
            }
            isPaused = false;
        }
        else if (!isPaused)
        {
            // Records only the first frame of a hold, so pausedTime measures from when the play
            // line reached xPos.
            pauseTime = Time.time;
            isPaused = true;
        }
    }

    /// <summary>
    /// Method for getting the paused time
    /// </summary>
    public float pausedTime()
    {
        if (isPaused)
        {
            // Seconds the play line has been held at xPos; 0 while scrolling.
            return Time.time - pauseTime;
        }
        return 0;
    }

    /// <summary>
    /// Method for moving camera to x
    /// </summary>
    /// <param name="x">X position to move</param>
    public void MoveCameraToX(float x)
    {
        // Places the camera itself at x without the play line offset.
        MoveCameraToX(x, false);
    }

    /// <summary>
    /// Method for moving play lines to x
    /// </summary>
    /// <param name="x">X position to move</param>
    /// <param name="withGameSpeed">Should play lines move with game speed?</param>
    public void MovePlayLinesToX(float x, bool withGameSpeed = false)
    {
        if (!withGameSpeed)
        {
            // Without game speed the camera jumps at once, offset so the play line lands near x;
            // with game speed only the target is stored and Update scrolls toward it.
            MoveCameraToX(x, true);
            return;
        }
        PrivariaLogger.Log("move " + x);
        xPos = x;
    }

    /// <summary>
    /// Method for restarting camera
    /// </summary>
    public void RestartCamera()
    {
        if (isRecording)
        {
            StopRecording();
        }
        // Remove timing texts
        foreach (Transform t in transform)
        {
            if (t.GetComponent<PlayLineTimingText>() != null)
            {
                // Removes the timing texts that ShowHitAtIndex parented under this transform.
                Destroy(t.gameObject);
            }
        }
        // Hide miss signs
        foreach (PlayLineMissText missText in missTexts)
        {
            missText.Hide();
        }
        MoveCameraToX(0);
    }

    /// <summary>
    /// Method for moving camera to x
    /// </summary>
    /// <param name="x">X position to move</param>
    /// <param name="startFromPlayLine">Start counting from play line?</param>
    private void MoveCameraToX(float x, bool startFromPlayLine)
    {
        Vector3 position = mainCamera.transform.localPosition;
        position.x = x;
        if (startFromPlayLine)
        {
            // Example: play line local x -3 and width 0.2 give position.x = x - (-3 + 0.3) = x +
            // 2.7, so playLineX = x + 2.7 - 3 = x - 0.3, one and a half line widths left of x.
            position.x -= playLine.transform.localPosition.x + playLine.actualWidth * 1.5f;
        }
        mainCamera.transform.localPosition = position;
    }

    /// <summary>
    /// Method for showing a miss at index
    /// </summary>
    /// <param name="index">Index to show miss</param>
    public void ShowMissAtIndex(int index)
    {
        // Indexes beyond missTexts are ignored.
        if (index < missTexts.Length)
        {
            missTexts[index].Show();
        }
    }

    /// <summary>
    /// Method for showing at index
    /// </summary>
    /// <param name="index">Index to show hit text</param>
    /// <param name="text">Text to show</param>
    /// <param name="color">Color to show text as</param>
    public void ShowHitAtIndex(int index, string text, Color color)
    {
        PlayLineTimingText timingText = Instantiate(timingTextPrefab);
        timingText.transform.SetParent(transform, false);

        // Get x -position
        SpriteObject playLine = playLines[index];
        // Positions the text in the gap between the screen edge and this play line. Example:
        // gameScreenWidth 10 and x -3 give depth 5 - 3 = 2, width 2 - 0.4 = 1.6 and centre -3 -
        // 0.8 - 0.2 = -4.0, so the text spans -4.8 to -3.2 with a 0.2 margin on each side.
        float x = playLine.localPosition.x;

        // Get the length of the half space
        float depth = gameController.gameScreenWidth / 2 - Mathf.Abs(x);

        // Get the width of an edge of the text
        float edgeDistancePercentage = 0.10f;

        // Set width
        TMPro.TMP_Text tmpText = timingText.text;
        tmpText.rectTransform.sizeDelta = new Vector2(
            x: depth - (depth * (edgeDistancePercentage * 2)),
            y: playLine.actualHeight * 1.3f);

        // Set x position
        timingText.transform.localPosition = new Vector3(
            x: x - tmpText.rectTransform.sizeDelta.x / 2 - depth * edgeDistancePercentage,
            y: gameController.strings[index].transform.localPosition.y,
            z: timingText.transform.localPosition.z);

        tmpText.text = text;
        tmpText.color = color;

        timingText.Show();
    }

    /// <summary>
    /// Remove webcam
    /// </summary>
    private void RemoveWebCam()
    {
        // Resets the applied angle to its initial value so the rotation step runs again on the
        // next recording.
        videoRotationAngle = -23423;
        webCamIsActive = false;
        webCam.SetActive(false);
        webCamTexture.Stop();
    }

    /// <summary>
    /// Setup webcam
    /// </summary>
    private void SetupWebCam()
    {
        // Creates a texture only once and only with camera permission, preferring the first
        // front-facing device at the video resolution and falling back to the default device.
        if (webCamTexture == null && PermissionsHandler.HasPermission(Type.Camera))
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            for (var i = 0; i < devices.Length; i++)
            {
                if (devices[i].isFrontFacing)
                {
                    webCamTexture = new WebCamTexture(devices[i].name, videoWidth, videoHeight);
                    break;
                }
            }
            if (webCamTexture == null)
            {
                webCamTexture = new WebCamTexture();
            }
        }
    }

    /// <summary>
    /// Video is saved
    /// </summary>
    /// <param name="path"></param>
    private void OnVideo(string path)
    {
        // Handle edge case where the app was destroyed before video was ready
        if (isBeingDestroyed)
        {
            // After OnDestroy the downloader view is not used; a non-empty path is saved directly.
            PrivariaLogger.Log("Camera was destroyed while recording. Saving video...");
            if (!string.IsNullOrEmpty(path))
            {
                GameVideoHandler.SaveVideo(path);
            }
        }
        else
        {
            // A video still shown in the downloader is saved and hidden before the new one
            // replaces it.
            if (downloaderView.isShowing)
            {
                PrivariaLogger.Log("Save current overlay video");
                downloaderView.SaveVideoAndHide();
            }
            downloaderView.ShowWithVideoPath(path);
        }
        // Allows the next StartRecording to proceed.
        receivedVideo = true;
    }

    private void StartRecordingCamera()
    {
        recordClock = new RealtimeClock();
        videoRecorder = new MP4Recorder(
            videoWidth,
            videoHeight,
            24,
            GameInfo.audioController.frequency,
            1,
            OnVideo,
            5909760,
            3
        );
        // Frames come from recordCamera and share recordClock with the audio committed in
        // OnAudioSamples, so both tracks use one time base.
        cameraInput = CameraInput.Create(videoRecorder, recordCamera, recordClock);
    }

    public void OnAudioSamples(float[] samples)
    {
        // Audio arriving before the recorder exists, or after StopRecording nulls the clock, is
        // dropped.
        if (videoRecorder != null && recordClock != null)
        {
            videoRecorder.CommitSamples(samples, recordClock.Timestamp);
        }
    }

    private void StartRecording()
    {
        webCamIsActive = false;
        webCam.SetActive(false);
        recordClock = null;
        // While the previous video is still pending, isRecording stays false, so UpdateRecording
        // calls this again each frame until OnVideo arrives.
        if (!receivedVideo)
        {
            return;
        }
        PrivariaLogger.Log("StartRecording");
        // Without webcam authorization the recording request is withdrawn, so UpdateRecording
        // stops retrying.
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            SetupWebCam();
            if (!webCamTexture.isPlaying)
            {
                webCamTexture.Play();
                PrivariaFirebase.LogEvent("game_start_video_recording");
            }
        }
        else
        {
            GameInfo.isRecording = false;
            return;
        }
        // The recorder is not created here; UpdateRecording creates it after the webcam quad is
        // ready.
        recordCamera.cullingMask = (1 << 11) | (1 << 10);

        isRecording = true;
        receivedVideo = false;
        camMoved = false;
    }

    private void StopRecording()
    {
        recordClock = null;
        // A video callback follows only when a recorder was made.
        receivedVideo = videoRecorder == null;
        if (videoRecorder != null)
        {
            videoRecorder.Dispose();
        }
        videoRecorder = null;
        if (cameraInput != null)
        {
            cameraInput.Dispose();
        }
        isRecording = false;
        recordCamera.cullingMask = (1 << 10) | 1;
        // The webcam is released only when recording is no longer requested; a stop from
        // RestartCamera while the flag is still set keeps it for the restart on the next frame.
        if (webCam != null && !GameInfo.isRecording)
        {
            RemoveWebCam();
            camMoved = false;
            PrivariaFirebase.LogEvent("game_stop_video_recording");
        }
    }

    public void OnDestroy()
    {
        if (isRecording)
        {
            StopRecording();
        }
        // The webcam is kept while recording is still requested, so it is released here.
        if (webCamTexture != null)
        {
            webCamTexture.Stop();
        }
        // Set after StopRecording, so a later OnVideo callback saves the file directly and Update
        // does nothing.
        isBeingDestroyed = true;
        PrivariaLogger.Log("Destroy CameraController");
    }

    private void UpdateRecording()
    {
        // Stopping is checked before starting, so one frame never does both.
        if (!GameInfo.isRecording && isRecording)
        {
            StopRecording();
        }
        if (GameInfo.isRecording && !isRecording)
        {
            StartRecording();
        }
        if (isRecording)
        {
            if (!camMoved)
            {
                // Raises the recording camera once per recording; the else branch below lowers it
                // to 0 once when not recording.
                Vector3 recPos = recordCamera.transform.localPosition;
                recPos.y = 0.7f;
                recordCamera.transform.localPosition = recPos;

                camMoved = true;
            }

            // Webcam setup waits until the texture plays and reports a width of at least 100. Each
            // stage below returns, so rotation, scaling, mirroring and recorder start happen on
            // separate frames.
            if (webCamTexture != null && webCamTexture.width >= 100 && webCamTexture.isPlaying)
            {
                if (videoRotationAngle != webCamTexture.videoRotationAngle)
                {
                    PrivariaLogger.Log($"{webCamTexture.videoRotationAngle} Rotation: {webCam.transform.rotation.x} {webCam.transform.rotation.y} {webCam.transform.rotation.z} {webCam.transform.rotation.w}");
                    // Chooses between two fixed rotations depending on whether the texture reports
                    // an angle of 0.
                    if (webCamTexture.videoRotationAngle == 0)
                    {
                        webCam.transform.rotation = new Quaternion(
                            x: 0,
                            y: 0.7071068f,
                            z: 0.7071068f,
                            w: 0);
                    }
                    else
                    {
                        webCam.transform.rotation = new Quaternion(
                            x: -0.7071068f,
                            y: 0,
                            z: 0,
                            w: -0.7071068f);
                    }
                    videoRotationAngle = webCamTexture.videoRotationAngle;
                    PrivariaLogger.Log($"{webCamTexture.videoRotationAngle} Rotation: {webCam.transform.rotation.x} {webCam.transform.rotation.y} {webCam.transform.rotation.z} {webCam.transform.rotation.w}");

                    return;
                }

                if (!played)
                {
                    webCam.GetComponent<Renderer>().material.mainTexture = webCamTexture;
                    Vector3 p = webCam.transform.localScale;
                    // Width scale is the texture aspect, widened by the aspect ratio when the
                    // camera is wider. Example: a 640x480 texture (1.333) on a 1920x1080 camera
                    // (1.778) gives x = 1.333 * 1.333 = 1.778 and z multiplied by 1.333.
                    float aspectTex = (float)webCamTexture.width / (float)webCamTexture.height;
                    float aspectCam = (float)recordCamera.pixelWidth / (float)recordCamera.pixelHeight;
                    p.x = aspectTex;
                    if (aspectCam > aspectTex)
                    {
                        p.x *= aspectCam / aspectTex;
                        p.z *= aspectCam / aspectTex;
                    }
                    webCam.transform.localScale = p;

                    played = true;
                    return;
                }
                // Flips the quad on z once, unless the texture already reports vertical mirroring.
                if (!mirrored && !webCamTexture.videoVerticallyMirrored)
                {
                    Vector3 v = webCam.transform.localScale;
                    v.z = -v.z;
                    webCam.transform.localScale = v;
                    mirrored = true;
                    return;
                }

                if (!webCamIsActive)
                {
                    webCamIsActive = true;
                    webCam.SetActive(true);
                    // Only at this point is the recorder created, so the video starts with the
                    // webcam already visible.
                    StartRecordingCamera();
                    return;
                }
            }
        }
        else
        {
            if (!camMoved)
            {
                Vector3 recPos = recordCamera.transform.localPosition;
                recPos.y = 0;
                recordCamera.transform.localPosition = recPos;

                camMoved = true;
            }

        }
    }
}
