/*
 * Runs one session of the guitar rhythm game. It measures the camera view, projects a tilted
 * guitar neck onto a flat strip of string lanes, builds note, chord and beat-indicator objects
 * from the selected music sheet, and then scrolls, shows and scores them while they are played.
 * Start lays out the play area before LoadSong runs, because CreateNotes reads the lane positions,
 * lane heights and frame size that the layout code writes. Each frame, Update advances game time
 * by the speed percentage and FUpdate shows nearby objects, pulses the play line, clicks the
 * metronome and decides when the run ends. NoteGotScore takes each judged note; GameOver,
 * ReloadGame and RestartGame turn the collected results into reports, the next exercise or a fresh
 * run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Google.Protobuf;
using System.IO;
using System.Linq;
using System;
using E7.Native;

/// <summary>
/// Start's microphone coroutine calls GetComponent&lt;AudioController&gt;(), so the attribute makes
/// sure that component is present on the same object.
/// </summary>
[RequireComponent(typeof(AudioController))]
public class GameController : MonoBehaviour {
    
    // Controllers and components
    public AudioController audioController;

    // Game objects
    [SerializeField] private ParticleSystem backgroundParticleSystem;
    [SerializeField] private GameObject guitar;
    /// <summary>
    /// LayoutNoteArea sizes this frame to the projected neck height, and
    /// LayoutPlayAreaFromNotesLength later stretches it to the song's full length. Beat indicators
    /// and note heights are derived from its height.
    /// </summary>
    [SerializeField] private SpriteObject guitarFrame;
    [SerializeField] private GameObject guitarBottom;
    [SerializeField] private GameObject guitarBottomSmall;

    /// <summary>
    /// There is one lane object per string. Its count sets how many note-area points are built, and
    /// a note's StringNumber is used directly as an index into this array and into
    /// noteScalesAndPositions.
    /// </summary>
    public GameObject[] strings;
    /// <summary>
    /// LayoutPlayLines reads strings[i] and noteScalesAndPositions[i] for each entry, so this array
    /// must not have more entries than strings.
    /// </summary>
    [SerializeField] private SpriteObject[] playLines;
    [SerializeField] private GameObject playLine;
    [SerializeField] private GameObject playLinePulse;
    [SerializeField] private GameObject playLineGradient;
    [SerializeField] private GameObject playLineLight1;
    private Vector3 playLineLight1StartPos;
    private Vector3 playLineLight1StartScale;
    [SerializeField] private GameObject playLineLight2;
    private Vector3 playLineLight2StartPos;
    private Vector3 playLineLight2StartScale;
    [SerializeField] private GameObject chordLine;
    [SerializeField] private GameObject cloud;
    [SerializeField] private GameObject cloud2;
    [SerializeField] private ComboCounter comboCounter;

    // Prefabs
    [SerializeField] private Note notePrefab;
    [SerializeField] private Chord chordPrefab;
    [SerializeField] private BeatIndicator beatIndicatorPrefab;
    [SerializeField] private NoteInspector noteInspectorPrefab;

    // Components
    [SerializeField] PauseMenu pauseMenu;
    [SerializeField] private GameObject noteInspectorChordBackground;
    [SerializeField] private GameObject noteInspectorArrow;
    [SerializeField] private GameTimeline timeline;
    [SerializeField] TMPro.TextMeshPro progressText;
    [SerializeField] TMPro.TextMeshPro tooltipText;
    [SerializeField] VideoOverlay videoOverlay;
    public CameraController cameraController;


    // Background
    [SerializeField] private float cloudSpeed;

    // Parameters
    [SerializeField] private float fieldOfView = 60f;
    /// <summary>
    /// Angle in degrees. Rotate turns the neck points by (guitarAngle - 90), so at 90 the points
    /// are left as they are and LayoutNoteArea skips its line intersection.
    /// </summary>
    [SerializeField] private float guitarAngle = 70f;
    /// <summary>
    /// Both values are percentages of screen height measured from the bottom. With the defaults 60
    /// and 5, the neck top is placed at 65% of the height, which is 0.15 * screenHeight above the
    /// center.
    /// </summary>
    [SerializeField] private int guitarYPercent = 60;
    [SerializeField] private int guitarBottomYPercent = 5;
    /// <summary>
    /// Percentage of screen width from the left edge. With screenWidth 20 and 10%, playLineX is -10
    /// + 2 = -8.
    /// </summary>
    [SerializeField] private int playLineXPercent = 10;
    /// <summary>
    /// Note positions along x are measure fractions multiplied by this value divided by tempo.
    /// SetupScale may enlarge it in practice mode, and currentNoteSpeed turns it into units per
    /// second.
    /// </summary>
    [SerializeField] private float scale;
    /// <summary>
    /// Notes and play-line markers are moved off their lane line by this factor times the gap
    /// between the perspective midpoint of the lane and the lane object itself. A value of 0 leaves
    /// them on the lane line.
    /// </summary>
    [SerializeField] private float perspectivePosition = 1.0f;
    [SerializeField] private float noteSize = 1.0f;
    [SerializeField] private float perspectiveSize;
    /// <summary>
    /// 100 means normal speed. The value scales the game-time step, currentNoteSpeed, the cloud
    /// velocities and the audio tempo; it does not change note positions.
    /// </summary>
    [SerializeField] private int gameSpeedPercentage = 100;
    public float startDelay = 3f;
    public float endDelay = 3f;
    /// <summary>
    /// The combo counter only shows once combo is larger than this value, and is only animated away
    /// when a combo above it breaks.
    /// </summary>
    [SerializeField] private int comboMinLimit = 1;
    [SerializeField] private bool autoPlay = false;
    [SerializeField] private bool randomAutoPlay = false;
    [SerializeField] private bool showChordLine = false;
    public bool disableAudioController = false;
    [SerializeField] private bool debugPlayKeys = false;
    [SerializeField] private bool shortNotes = false;
    [SerializeField] private bool noteInspectorMode = false;
    [SerializeField] private Metronome metronome;

    // Debug
    public bool loopGame = false;
    /// <summary>
    /// Sum of scoreValue over every note object created. Each play event adds 1 in total, because
    /// its notes share 1 equally, so a three-note chord adds 1/3 per note.
    /// </summary>
    private float maxScore;

    private int combo = 0;
    public float gameScreenHeight {
        get {
            return screenHeight;
        }
    }

    public float gameScreenWidth {
        get {
            return screenWidth;
        }
    }

    public float elapsedGameTime {
        get {
            return gameTime;
        }
    }

    public float screenLeftSide {
        get {
            return -(screenWidth/2);
        }
    }

    /// <summary>
    /// Set once finishedNotes reaches notes.Length. From then on refTime holds the gameTime of that
    /// moment, and the end delay is counted from it.
    /// </summary>
    bool gameIsOver = false;

    /// <summary>
    /// These four are overwritten for each measure in CreateNotes, so after it finishes they hold
    /// the values of the last measure that was read. measureDuration and GetBeatShade(int) read
    /// them.
    /// </summary>
    private float divisions;
    private float tempo;
    private float beats;
    private float beatType;
    private float score = 0;
    private int finishedNotes = 0;
    /// <summary>
    /// Game time at which the last note was finished. FUpdate compares gameTime against refTime
    /// plus the scaled endDelay.
    /// </summary>
    private float refTime = 0;
    private bool hasStarted = false;
    private int noteHits = 0;
    /// <summary>
    /// Set as soon as any note is judged while the speed is not 100. PostScoreIfNeeded then skips
    /// the report for the rest of the run.
    /// </summary>
    private bool hasPlayedWithDifferentTempo = false;

    private List<Note[]> connectedNotesList = new List<Note[]>();
    /// <summary>
    /// Holds only play events with two or more notes. UpdateTotalScores counts such a chord as
    /// scored only when every one of its notes is in correctlyPlayedNotes.
    /// </summary>
    private List<Note[]> chordNotesList = new List<Note[]>();
    private List<Note> correctlyPlayedNotes = new List<Note>();
    private GameScoreController scoreController = new GameScoreController();

    // Guitar area vars
    private int guitarNeckTopIndex;
    /// <summary>
    /// These are fixed offsets from the end of noteAreaCoordinates: the last point is the bottom,
    /// then top, back bottom, back top, small back bottom and small back top. guitarNeckLowestIndex
    /// is picked from three of these in LayoutNoteArea.
    /// </summary>
    private int guitarNeckBottomIndex;
    private int guitarNeckBackBottomIndex;
    private int guitarNeckSmallBackBottomIndex;
    private int guitarNeckLowestIndex;

    /** Chord Y position */
    private float chordY;

    int lowestTempo = 0;
    int highestTempo = 0;

    // Guitar points. Guitar area polygon is created from points between green markers in the editor
    private Vector2[] noteAreaCoordinates;

    /* 
        noteScaleAndPosition: y - local position of 1D note, x - scale
    */
    Vector2[] noteScalesAndPositions;

    float[] stringThicknesses;

    float screenHeight;
    float screenWidth;
    /// <summary>
    /// Notes are stored in creation order: by rehearsal, measure, play event and then note.
    /// FUpdate, CalculateNextNoteIndex and the camera stepping all walk this array by index.
    /// </summary>
    Note[] notes;
    Chord[] chords;
    BeatIndicator[] beatIndicators;
    NoteInspector noteInspector;
    private float gameTime;

    /// <summary>
    /// MarkPausesWithNegativeNumber writes -1 into the measure numbers of this sheet object, and
    /// every later loop skips measures with a negative number.
    /// </summary>
    private Privaria.Annotation.V1.MusicSheet song;
    /// <summary>
    /// Null means the whole sheet is played. Otherwise the range runs from rehearsal R1, measure
    /// M1, play event P1 to R2, M2, P2, with both ends included.
    /// </summary>
    private Privaria.Gateway.V1.AnnotationRange songRange;

    private bool showComboCounter = false;

    // Speed
    private TempoChange[] tempoChanges;
    /// <summary>
    /// A point where the tempo changes. time is measured in seconds at normal speed (position
    /// divided by currentNoteSpeed), and ChangePlayLineAlpha uses the latest entry whose time is
    /// not after the current time.
    /// </summary>
    public class TempoChange {
        public float time;
        public float tempo;
        public float beats;
        public float beatType;
    }

    // Timers
    private float elapsedSeconds = 0;
    /// <summary>
    /// Whole seconds clamped to the range 0..totalDuration. The sentinel value -100 that
    /// MoveCameraToStart writes therefore reads as 0.
    /// </summary>
    public int elapsedTime {
        get {
            var seconds = (int)Mathf.Floor(elapsedSeconds);
            if(seconds < 0) return 0;
            if(seconds > totalDuration) return totalDuration;
            return seconds;
        }
    }
    /// <summary>
    /// Length in seconds at normal tempo of every measure that is not a marked rest. It ignores
    /// songRange.
    /// </summary>
    private float calculatedDuration = 0;
    public int totalDuration {
        get {
            return Mathf.CeilToInt(calculatedDuration);
        }
    }

    /// <summary>
    /// Turned on after layout in Start, turned off when the end-of-run handling starts in FUpdate,
    /// and turned back on by RestartGame.
    /// </summary>
    private bool _canPause = false;
    public bool canPause {
        get { return _canPause; }
    }

    /// <summary>
    /// Worked example: a 4/4 measure at tempo 120 with scale 240 is 1/120 * 240 = 2 units wide and
    /// lasts 2 seconds. This property gives 240 * 0.25 / 60 = 1 unit per second at 100%, so
    /// position divided by speed gives seconds. In general the speed is scale/240 times the speed
    /// fraction.
    /// </summary>
    public float currentNoteSpeed {
        get {
            // scale is "speed" at normal speed (100%)
            // scale is "distance per second"
            // so anything happening per second is related to the scale variable
            // 0.25 seconds per beat at 100% tempo (16th notes)
            // Distance per second, seconds per minute
            return scale*0.25f*(gameSpeedPercentage/100.0f)/60.0f;
        }
    }

    /// <summary>
    /// Loaded once in Awake. ChangePlayLineAlpha plays it on beats when GameInfo.isMetronome is
    /// set.
    /// </summary>
    private NativeAudioPointer beatPointer;

    /// <summary>
    /// Uses the same units as playEvent.Offset, so Offset / measureDuration is the fraction of the
    /// measure that has passed. For example, divisions 480 in 3/4 gives 480 * 4 * 0.75 = 1440.
    /// </summary>
    public float measureDuration {
        get { return divisions * 4 * (beats / beatType); }
    }

    /// <summary>
    /// The play line's x in world units, measured from the left screen edge by playLineXPercent.
    /// </summary>
    private float playLineX
    {
       get
       {
           return -(screenWidth / 2) + screenWidth * (playLineXPercent / 100.0f);
       }
    }

    /// <summary>
    /// Equals -(screenHeight/2) * cot(fieldOfView/2). This is the negative distance from the eye to
    /// the plane whose visible height is exactly screenHeight. At 60 degrees and a height of 10 it
    /// is about -8.66.
    /// </summary>
    private float eyeZ
    {
        get
        {
            return -(screenHeight / 2) * Mathf.Sin((90f - fieldOfView / 2) * Mathf.Deg2Rad) / Mathf.Sin(fieldOfView / 2 * Mathf.Deg2Rad);
        }
    }

    /// <summary>
    /// NativeAudio must be initialized before Load is called. Unless the audio controller is
    /// disabled, it is published through GameInfo.audioController.
    /// </summary>
    private void Awake() {

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        NativeAudio.Initialize();
        beatPointer = NativeAudio.Load(metronome.beat);
        // Audio controller
        if (disableAudioController)
        {
            audioController.enabled = false;
        } else
        {
            GameInfo.audioController = audioController;
        }

        playLineLight1StartPos = playLineLight1.transform.localPosition;
        playLineLight1StartScale = playLineLight1.transform.localScale;
        playLineLight2StartPos = playLineLight2.transform.localPosition;
        playLineLight2StartScale = playLineLight2.transform.localScale;
    }

    public float minSpeed;

    /// <summary>
    /// In practice mode the tempo percentage comes from the exercise handler, and scale is divided
    /// by it. At 50%, scale doubles, so note positions spread twice as far apart, while
    /// currentNoteSpeed (scale * 0.5) stays at its 100% value. Notes therefore reach the line at
    /// half tempo. CreateNotes calls this after its tempo scan and before any position is computed.
    /// </summary>
    void SetupScale() {
        if(GameInfo.isPracticeMode == true) {
            // Do not scale if the game was not started from practice mode
            gameSpeedPercentage = GameInfo.gameMode == GameMode.Normal ? ExercisesHandlerSingleton.Instance.currentTempo : ExercisesHandlerSingleton.Instance.currentExercise.exercise.Tempo;
            // Adjust scale, because currentNoteSpeed often has this reduced again
            scale = scale / (gameSpeedPercentage / 100.0f);
        }
    }

    /**
        Get screenHeight and screenWidth of actual camera view
    */
    private void Start() {
        // A debug song has to be in place before mode selection and LoadSong, since both read
        // GameInfo.selectedSong.
        SetDebugSongIfNeeded();

        if(noteInspectorMode) {
            GameInfo.gameMode = GameMode.NoteInspector;
        }

        // Screen size is needed first, because every layout step sizes its objects from
        // screenWidth and screenHeight.
        GetScreenHeightAndWidth();

        LayoutPlayArea();

        _canPause = true;

        gameTime = 0;
        refTime = 0;
        // The combo counter is only used in normal, non-practice play. LayoutTooltipIfNeeded can
        // turn it off again when a video is shown.
        showComboCounter = GameInfo.gameMode == GameMode.Normal && GameInfo.isPracticeMode == false;
        // The microphone coroutine runs alongside the rest of Start, so LoadSong does not wait for
        // the permission dialog.
        StartCoroutine(StartMicrophone());
        LoadSong();
    }

    IEnumerator StartMicrophone() {
        if(PermissionsHandler.HasPermission(CalvoNia.Type.Microphone) == false) {
            // Otherwise the microphone will be uninitialized until the user grants the permission instead of defaulting to the basic audiocontroller
            yield return StartCoroutine(PermissionsHandler.RequestPermission(CalvoNia.Type.Microphone));
        }
        // A zero-second wait resumes on a later frame, so StartMicrophone is not called in the
        // same frame as the permission request.
        yield return new WaitForSeconds(0f);
        GetComponent<AudioController>().StartMicrophone();
    }

    /// <summary>
    /// Only runs when no song was selected. It reads a bundled protobuf song file, chosen by a
    /// fixed index into the name list, and picks annotation 2 of that song.
    /// </summary>
    private void SetDebugSongIfNeeded() {
        if(GameInfo.selectedSong == null) {
            var parser = new JsonParser(new JsonParser.Settings(100));
            string[] songNames = {"sweetChild", "asturias", "comfortablyNumb"};
            Privaria.Gateway.V1.Song song = Privaria.Gateway.V1.Song.Parser.ParseFrom(File.ReadAllBytes(GameInfo.grpcSongsPath + "/" + songNames[2] + ".pbdata"));
            PrivariaLogger.Log("SONG: " + song);
            GameInfo.selectedSong = new SongInfo(song);
            GameInfo.selectedSong.selectedAnnotation = GameInfo.selectedSong.song.Annotations[2];
            PrivariaLogger.Log(GameInfo.selectedSong.selectedAnnotation.Inline.DisplayName);
        }
    }

    // Calculate camera bounds to fit size of screen
    private void GetScreenHeightAndWidth() {
        // The absolute values add up to the full extent when the view straddles the origin. The
        // rest of the layout assumes this by using ±screenWidth/2 as the screen edges.
        Vector3 camMin = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
        Vector3 camMax = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0));

        screenHeight = Mathf.Abs(camMax.y) + Mathf.Abs(camMin.y);
        screenWidth = Mathf.Abs(camMax.x) + Mathf.Abs(camMin.x);
    }

    // Lay out the play area to fit the size of the screen
    private void LayoutPlayArea() {
        // The order matters. Coordinates must exist before the note area is projected; play lines
        // and the chord line need noteScalesAndPositions; the combo counter is placed relative to
        // the chord line; and the miss texts follow the lane positions.
        PopulateNoteAreaCoordinates();
        LayoutNoteArea();

        LayoutPlayLines();
        LayoutChordLine();
        LayoutComboCounter();
        LayoutPlayLineTexts();
        LayoutTimeline();
    }

    /* Populate all points for the note area */

    private void PopulateNoteAreaCoordinates() {
        // Deduce coordinates, based on fieldOfView, screenHeight, screenWidth, guitarAngle, guitarHeightPercent
        float guitarNeckLength = 50;
        // All of these are local neck units. With six strings, padding is 5 and
        // guitarNeckStringDiff is floor(50/6) = 8.
        float topWidth = 3.5f;
        float topWidthFromBack = 15;
        float topSmallWidthFromBack = 20;
        float padding = guitarNeckLength * 0.1f;
        float guitarNeckStringDiff = Mathf.Floor(guitarNeckLength / strings.Length);

        // Six strings give 24 points. Index 23 is the bottom, 22 the top, 21 and 20 the back
        // bottom and top, and 19 and 18 the small back bottom and top.
        int totalPointsCount = 3 * strings.Length + 6;
        noteAreaCoordinates = new Vector2[totalPointsCount];

        // Last is the lower back point
        guitarNeckBottomIndex = totalPointsCount - 1;
        guitarNeckTopIndex = totalPointsCount - 2;
        guitarNeckBackBottomIndex = totalPointsCount - 3;

        guitarNeckSmallBackBottomIndex = totalPointsCount - 5;

        // Calculate all point coordinates
        noteAreaCoordinates[guitarNeckBottomIndex].x = topWidth;
        // The bottom point keeps y = 0 from the new array, and the top point sits at y =
        // guitarNeckLength.
        noteAreaCoordinates[guitarNeckTopIndex].x = topWidth;

        noteAreaCoordinates[guitarNeckTopIndex].y = guitarNeckLength;

        noteAreaCoordinates[guitarNeckBackBottomIndex].x = noteAreaCoordinates[guitarNeckBottomIndex].x + topWidthFromBack;
        noteAreaCoordinates[guitarNeckBackBottomIndex].y = noteAreaCoordinates[guitarNeckBottomIndex].y;

        noteAreaCoordinates[guitarNeckBackBottomIndex - 1].x = noteAreaCoordinates[guitarNeckTopIndex].x + topWidthFromBack;
        noteAreaCoordinates[guitarNeckBackBottomIndex - 1].y = noteAreaCoordinates[guitarNeckTopIndex].y;

        noteAreaCoordinates[guitarNeckSmallBackBottomIndex].x = noteAreaCoordinates[guitarNeckBottomIndex].x + topSmallWidthFromBack;
        // The small back outline is inset by padding at both ends: its bottom is 5 units above the
        // neck bottom and its top is 5 units below the neck top.
        noteAreaCoordinates[guitarNeckSmallBackBottomIndex].y = noteAreaCoordinates[guitarNeckBottomIndex].y + padding;

        noteAreaCoordinates[guitarNeckSmallBackBottomIndex - 1].x = noteAreaCoordinates[guitarNeckTopIndex].x + topSmallWidthFromBack;
        noteAreaCoordinates[guitarNeckSmallBackBottomIndex - 1].y = noteAreaCoordinates[guitarNeckTopIndex].y - padding;

        // Lane centers are spaced evenly from the top. With six strings, lane 0 is at 50 - 0.5 *
        // 50/6 ≈ 45.83, and its edges sit 4 units above and below it.
        for (int i = 0; i < strings.Length; i++) {
            noteAreaCoordinates[i].y = guitarNeckLength - (i + 0.5f) * guitarNeckLength / strings.Length;
            noteAreaCoordinates[i + strings.Length].y = noteAreaCoordinates[i].y + guitarNeckStringDiff / 2.0f;
            noteAreaCoordinates[i + strings.Length * 2].y = noteAreaCoordinates[i].y - guitarNeckStringDiff / 2.0f;
        }

        stringThicknesses = new float[] { 0.06f, 0.08f, 0.1f, 0.14f, 0.16f, 0.17f };
        for(int i = 0; i < stringThicknesses.Length; i++) {
            stringThicknesses[i] = 1;
        }
    }

    /// <summary>
    /// Rotates the neck outline, shifts it so its lowest point lies on the eye ray for the bottom
    /// height, and scales it about that point so the top meets the ray for the top height. It then
    /// projects every point to one screen y with Get1Dfrom2D and writes the lane, frame and
    /// bottom-strip sizes from those values.
    /// </summary>
    private void LayoutNoteArea() {
        /* Coords are defined in the top left corner of the screen */
        Vector2[] coords = new Vector2[noteAreaCoordinates.Length];

        for (int i = 0; i < this.noteAreaCoordinates.Length; i++) {
            coords[i] = Rotate(this.noteAreaCoordinates[i]);
        }

        // With guitarBottomYPercent 5 this is 5 - 9.5 = -4.5. The slope belongs to the line
        // through the eye at (eyeZ, 0) and the point (0, guitarBottomWorldY), so every point on
        // that line projects to guitarBottomWorldY.
        float guitarBottomWorldY = 5 - (100 - guitarBottomYPercent) / 10.0f;
        float guitarBottomSlope = -guitarBottomWorldY / eyeZ;

        // Chooses whichever of the bottom, back bottom and small back bottom points lies lowest
        // relative to that eye ray, by comparing each outline edge's slope with the ray's slope.
        guitarNeckLowestIndex = guitarNeckBottomIndex;
        if (GetSlope(coords[guitarNeckBottomIndex], coords[guitarNeckBackBottomIndex]) < guitarBottomSlope) {
            guitarNeckLowestIndex = guitarNeckBackBottomIndex;
        }
        if (GetSlope(coords[guitarNeckBackBottomIndex], coords[guitarNeckSmallBackBottomIndex]) < guitarBottomSlope) {
            guitarNeckLowestIndex = guitarNeckSmallBackBottomIndex;
        }

        // We find a offset C for y = kx + c
        float offsetC = coords[guitarNeckLowestIndex].y - guitarBottomSlope * coords[guitarNeckLowestIndex].x - guitarBottomWorldY;

        // We move all coords on this offsetC
        for (int i = 0; i < coords.Length; i++) {
            // After this shift, the lowest point lies exactly on the eye ray and projects to the
            // bottom height.
            coords[i].y = coords[i].y - offsetC;
        }

        // Guitar bottom should be at 99 degrees (5 units to the bottom from the center of the guitar) and must be in center of screen
        
        guitarBottomWorldY = screenHeight*(guitarYPercent + guitarBottomYPercent)/100 - (screenHeight / 2);
        // This is the ray for the target top height. Points on it project to screenHeight *
        // (guitarYPercent + guitarBottomYPercent)/100 measured from the bottom of the screen.
        guitarBottomSlope = -guitarBottomWorldY / eyeZ;

        // We calculate slope guitar neck line
        var slope = (coords[guitarNeckTopIndex].y - coords[guitarNeckLowestIndex].y) / (coords[guitarNeckTopIndex].x - coords[guitarNeckLowestIndex].x);

        // We calculate X position for y = -1.125f ( = 5 - (50 / 135) * 6)
        var offset = coords[guitarNeckTopIndex].y - slope * coords[guitarNeckTopIndex].x;

        var guitarNeckX = coords[guitarNeckLowestIndex].x;
        // At 90 degrees the neck line can be vertical, because the top and bottom share x =
        // topWidth, so the slope would be infinite. The lowest point's x is used instead of the
        // intersection.
        if(guitarAngle != 90f) guitarNeckX = (offset - guitarBottomWorldY) / (guitarBottomSlope - slope);

        // This is the fraction of the current neck height at which the neck line crosses the
        // target ray. Scaling about the lowest point by this fraction moves the top onto that ray
        // while the lowest point stays fixed.
        float scaleNeck = (guitarBottomSlope * guitarNeckX + guitarBottomWorldY - coords[guitarNeckLowestIndex].y) / (coords[guitarNeckTopIndex].y - coords[guitarNeckLowestIndex].y);
        // We setup noteAreVertices
        for (int i = 0; i < coords.Length; i++) {
            coords[i] = (coords[i] - coords[guitarNeckLowestIndex]) * scaleNeck + coords[guitarNeckLowestIndex];
        }

        // Get 1D coords
        noteScalesAndPositions = new Vector2[strings.Length];
        // For each lane, x holds the projected distance between its upper and lower edges, and y
        // holds the projected midpoint of those edges. Perspective makes that midpoint differ from
        // the projected center used for the lane object, and perspectivePosition works on that
        // difference.
        for (int i = 0; i < strings.Length; i++) {
            GameObject line = strings[i];

            Vector3 pos = line.transform.localPosition;
            pos.y = Get1Dfrom2D(coords[i]);
            line.transform.localPosition = pos;

            Vector3 scale = line.transform.localScale;
            scale.x = screenWidth;
            line.transform.localScale = scale;

            this.noteScalesAndPositions[i].x = Get1Dfrom2D(coords[i + strings.Length]) - Get1Dfrom2D(coords[i + 2 * strings.Length]);
            this.noteScalesAndPositions[i].y = Get1Dfrom2D(coords[i + strings.Length]) - noteScalesAndPositions[i].x / 2;
        }

        // The frame spans from the projected neck bottom to the projected neck top and is centered
        // between them.
        float guitarNeckHeight = Get1Dfrom2D(coords[guitarNeckTopIndex]) - Get1Dfrom2D(coords[guitarNeckBottomIndex]);

        // Guitar frame
        guitarFrame.SetSize(new Vector2(screenWidth, guitarNeckHeight));
        guitarFrame.localPosition = new Vector3(0, Get1Dfrom2D(coords[guitarNeckBottomIndex]) + guitarNeckHeight / 2, guitarFrame.localPosition.z);

        // Guitar bottom
        guitarNeckHeight = Get1Dfrom2D(coords[coords.Length - 4]) - Get1Dfrom2D(coords[coords.Length - 3]);
        guitarBottom.transform.localScale = new Vector3(screenWidth, guitarNeckHeight, 0);
        guitarBottom.transform.localPosition = new Vector3(0, Get1Dfrom2D(coords[coords.Length - 3]) + guitarNeckHeight / 2, guitarBottom.transform.localPosition.z);

        // Guitar bottom small
        guitarNeckHeight = Get1Dfrom2D(coords[coords.Length - 6]) - Get1Dfrom2D(coords[coords.Length - 5]);
        guitarBottomSmall.transform.localScale = new Vector3(screenWidth, guitarNeckHeight, 0);
        guitarBottomSmall.transform.localPosition = new Vector3(0, Get1Dfrom2D(coords[coords.Length - 5]) + guitarNeckHeight / 2, guitarBottomSmall.transform.localPosition.z);
    }

    /* Play line should be configured after config is done */
    private void LayoutPlayLines() {
        // Each marker uses the same y formula as notes in CreateNotes, so notes line up with their
        // marker when they reach the play line.
        var xPosition = playLineX;

        for (int i = 0; i < playLines.Length; i++) {
            SpriteObject playLine = playLines[i];

            var defaultLineObject = strings[i];
            var distanceScale = Mathf.Abs(noteScalesAndPositions[i].y) - Mathf.Abs(defaultLineObject.transform.localPosition.y);
            var yPosition = defaultLineObject.transform.localPosition.y - distanceScale*perspectivePosition;
            
            playLine.localPosition = new Vector3(xPosition, yPosition, 7f);

            playLine.SetHeight(noteScalesAndPositions[i].x, perspectiveSize);
        }

        // The loop's local playLine shadows the field. From here on, playLine is the field again,
        // meaning the vertical bar across the frame.
        Vector3 playLineLocalPos = playLine.transform.localPosition;

        playLineLocalPos.x = playLineX;
        playLineLocalPos.y = guitarFrame.transform.localPosition.y;

        playLine.transform.localPosition = playLineLocalPos;

        Vector3 playLocalScale = this.playLine.transform.localScale;
        float playLineSpriteHeight = playLine.GetComponent<SpriteRenderer>().bounds.size.y;
        float guitarFrameSpriteHeight = guitarFrame.GetComponent<SpriteRenderer>().bounds.size.y;

        // Scales the bar so its rendered height equals the frame's rendered height. For example,
        // with a bar height of 2 and a frame height of 6, the y scale is multiplied by 3.
        playLocalScale.y = playLocalScale.y / (playLineSpriteHeight / guitarFrameSpriteHeight);
        playLine.transform.localScale = playLocalScale;
    }

    private void LayoutChordLine() {
        // Continues the lane spacing one more step beyond lane 0. If lane 0 is at 3 and lane 1 at
        // 2, the chord line goes to 4. At least two strings are needed.
        chordY = noteScalesAndPositions[0].y + (noteScalesAndPositions[0].y - noteScalesAndPositions[1].y) * 1f;

        chordLine.SetActive(showChordLine);
        
        Vector3 chordLinePos = chordLine.transform.localPosition;
        chordLinePos.x = guitarFrame.transform.localPosition.x;
        chordLinePos.y = chordY;

        Vector3 chordLineScale = chordLine.transform.localScale;
        chordLineScale.x = guitarFrame.actualWidth;
        chordLine.transform.localScale = chordLineScale;
        chordLine.transform.localPosition = chordLinePos;
    }

    private void LayoutComboCounter() {
        // Places the counter halfway between the top of the chord line and the top of the screen,
        // raised by half its own height, and right-aligned to the screen edge.
        var centerYBetweenLines = chordLine.transform.localPosition.y + chordLine.transform.localScale.y/2f;
        var centerY = (screenHeight/2 - centerYBetweenLines)/2 + (centerYBetweenLines + (comboCounter.transform.localScale.y / 2));
        var xPosition = screenWidth / 2 - comboCounter.actualWidth/2;
        comboCounter.transform.localPosition = new Vector3(xPosition, centerY, comboCounter.transform.localPosition.z);
    }

    private void LayoutPlayLineTexts() {
        // There is one miss text per lane index, placed flush with the left screen edge at that
        // lane's height. The number of texts must not exceed strings.Length.
        for(var i = 0; i < cameraController.missTexts.Length; i++) {

            var missText = cameraController.missTexts[i];
            var defaultLineObject = strings[i];
            var xPosition = -(screenWidth/2) + missText.actualWidth/2;

            missText.transform.localPosition = new Vector3(xPosition, defaultLineObject.transform.localPosition.y, missText.transform.localPosition.z);
        }
    }

    private void LayoutTimeline() {
        
        // The bar sits in the bottom band of guitarBottomYPercent of the screen, at half that
        // band's height, with a 1% margin on the left and 10% on the right. With height 10 and 5%,
        // it is 0.25 tall and centered at y = -4.75. The progress text fills the right-hand
        // margin.
        var leftPadding = screenWidth*0.01f;
        var rightPadding = screenWidth*0.1f;
        var height = screenHeight*(guitarBottomYPercent/100f) * 0.5f;
        var width = screenWidth - leftPadding - rightPadding;
        var y = -screenHeight/2 + screenHeight*(guitarBottomYPercent/100f)*0.5f;

        timeline.background.SetSize(new Vector2(width, height));

        timeline.transform.localPosition = new Vector3(-screenWidth/2 + leftPadding + width/2, y, timeline.transform.localPosition.z); 

        var textHeight = height*1f;
        progressText.rectTransform.sizeDelta = new Vector2(rightPadding - leftPadding*2, textHeight);
        progressText.rectTransform.localPosition = new Vector3(screenWidth/2 - rightPadding/2, y + height/2 - textHeight/2, progressText.rectTransform.localPosition.z);
    }

    /**
        This will only be called once. This is because before rehearsal duplication
    **/
    private bool hasDoneToolTipLayout = false;

    private bool shouldShowTooltip = true;
    private bool shouldShowVideoOverlay = true;

    /// <summary>
    /// Runs only in practice mode when the current exercise's task has a text or a video. The flag
    /// is set before layout, so the per-frame calls from FUpdate in note inspector mode return
    /// right away afterwards.
    /// </summary>
    private void LayoutTooltipIfNeeded() {
        if(hasDoneToolTipLayout || GameInfo.isPracticeMode == false || ExercisesHandlerSingleton.Instance.currentExercise == null) return;

        var task = ExercisesHandlerSingleton.Instance.currentExercise.exercise.Task;
        // && binds tighter than ||, so this returns when the task is null or when both the text
        // and the video link are empty.
        if(task == null || (task.Text == null || task.Text.Length == 0) && (task.VideoHref == null || task.VideoHref.Length == 0)) return;

        hasDoneToolTipLayout = true;

        bool hasVideo = false;

        float padding = screenWidth*0.02f;
        Vector2 heightAndY = WantedHeightAndYForNoteInspector();

        if(task.VideoHref != null && task.VideoHref.Length > 0) {
            // A video takes the space on the right, so the combo counter is turned off for this
            // run.
            showComboCounter = false;
            var videoURL = task.VideoHref;
            if(videoURL != null && videoURL.Length > 0) {
                videoOverlay.gameObject.SetActive(true);

                var videoX = screenWidth/2 - videoOverlay.width/2 - padding;

                // center vertically around top half (from cymbal to playline circles)
                var videoY = heightAndY.y + heightAndY.x/2 - videoOverlay.height/2;
                videoOverlay.transform.localPosition = new Vector3(videoX, videoY, videoOverlay.transform.localPosition.z);
                 
                // The video is only reloaded when its link differs from the one already loaded.
                if(videoOverlay.videoURL != videoURL) 
                    videoOverlay.LoadFromFile(videoURL);
                hasVideo = true;
            }
        }

        if(task.Text != null && task.Text.Length > 0) {
            tooltipText.text = task.Text;
            tooltipText.gameObject.SetActive(true);

            var rectTransform = tooltipText.rectTransform;

            // The text box runs from 1.5 units right of the play line up to the combo counter's
            // right edge, or up to the video's left edge when a video is shown, minus padding.
            var xMax = comboCounter.transform.localPosition.x + comboCounter.transform.localScale.x/2 - padding;

            var xMin = this.playLineX + 1.5f;
            if(hasVideo) {
                xMax = videoOverlay.transform.localPosition.x - videoOverlay.width/2 - padding;
            }

            var width = xMax - xMin;
            rectTransform.sizeDelta = new Vector2(width, heightAndY.x);
            rectTransform.localPosition = new Vector3(xMin + width/2, heightAndY.y, rectTransform.localPosition.z);
        }
    }

    /* UTILITY */
    private Vector2 Rotate(Vector2 v) {
        // This is a standard 2D rotation by (guitarAngle - 90) degrees; the default of 70 gives
        // -20.
        float angle = (guitarAngle - 90.0f) * Mathf.Deg2Rad;

        Vector2 returnV = Vector2.zero;
        returnV.x = v.x * Mathf.Cos(angle) - v.y * Mathf.Sin(angle);
        returnV.y = v.x * Mathf.Sin(angle) + v.y * Mathf.Cos(angle);

        return returnV;
    }

    private float Get1Dfrom2D(Vector2 v) {
        // Projects a point onto the x = 0 plane as seen from the eye at (eyeZ, 0). With eyeZ
        // -8.66, a point (0, y) stays at y, while (8.66, 2) becomes 1. Points further along x move
        // toward 0.
        return -(v.y / (v.x - eyeZ)) * eyeZ;
    }

    private float GetSlope(Vector2 a, Vector2 b) {
        // When both x values are equal, float division gives infinity rather than an exception.
        return (b.y - a.y) / (b.x - a.x);
    }


    // Load song
    // Connect notes
    private void LoadSong() {
        // In normal mode, a tempo saved for this annotation is applied before notes are built.
        // SetupScale, which runs later inside CreateNotes, can replace it in practice mode.
        if (GameInfo.gameMode == GameMode.Normal && GameInfo.selectedSong.annotationTempo.ContainsKey(GameInfo.selectedSong.selectedAnnotation.Id)) {
            AdjustGameSpeed((int)GameInfo.selectedSong.annotationTempo[GameInfo.selectedSong.selectedAnnotation.Id]);
            pauseMenu.AdjustGameSpeedSliderValue(GameInfo.selectedSong.annotationTempo[GameInfo.selectedSong.selectedAnnotation.Id]);
        }

        // Note inspector runs use a shorter lead-in and tail.
        if(GameInfo.gameMode == GameMode.NoteInspector) {
            startDelay = 1f;
            endDelay = 1f;
        }

        // Notes must exist before the play area can be widened to fit them and before the camera
        // can be placed. The tooltip comes after that, because it is positioned against the combo
        // counter and the area above the chord line.
        updateCloudSpeed();
        CreateNotes();
        LayoutPlayAreaFromNotesLength();
        StartNotes();
        LayoutTooltipIfNeeded();
        audioController.RegisterCameraController(cameraController);
    }

    /// <summary>
    /// Beat 0 of a bar gives 3, and the other beats give 1 or 2. In 4/4 the shades are 3, 1, 2, 1;
    /// in 3/4 they are 3, 2, 1. CreateNotes multiplies the shade by 0.04 to get the indicator's
    /// alpha.
    /// </summary>
    private int GetBeatShade(int beat) {
        return GetBeatShade(beat, (int)beats);
    }

    private int GetBeatShade(int beat, int beats) {
        int beatLength = beats;
        int c = beat % beatLength;
        if(c == 0) {
            return 3;
        } else {
            return ((beatLength % 2) + c + 1) % 2 + 1;
        }
    }

    /// <summary>
    /// Within each run of measures whose first voice has no play events, the first one is kept and
    /// every following one gets number -1. The run continues across rehearsal boundaries, so empty,
    /// empty, empty, full becomes kept, -1, -1, kept. Later passes skip -1 measures, so a long rest
    /// takes up only one measure of space and time.
    /// </summary>
    private void MarkPausesWithNegativeNumber(Privaria.Annotation.V1.MusicSheet song) {
        var emptyMeasureCount = 0;
        for (int rehearsalIndex = 0; rehearsalIndex < song.Rehearsals.Count; ++rehearsalIndex) {
            for (int measureIndex = 0; measureIndex < song.Rehearsals[rehearsalIndex].Measures.Count; ++measureIndex) {
                var isEmptyMeasure = song.Rehearsals[rehearsalIndex].Measures[measureIndex].Voices[0].PlayEvents.Count == 0;
                if(isEmptyMeasure) {
                    emptyMeasureCount +=1 ;
                    if(emptyMeasureCount > 1) {
                        song.Rehearsals[rehearsalIndex].Measures[measureIndex].Number = -1;
                    }
                } else {
                    emptyMeasureCount = 0;
                }
            }
        }
    }

    // Create notes and add them to the pool
    private void CreateNotes() {
        // Builds every on-screen object in two passes over the sheet. The first pass finds the
        // tempo range; the second lays out beats, chords and notes measure by measure, using
        // timeAccumulator as the running x of the current measure's start.
        song = GameInfo.selectedSong.selectedAnnotation.Inline;
        songRange = GameInfo.selectedSong.selectedAnnotationRange;

        MarkPausesWithNegativeNumber(song);

        calculatedDuration = GetDurationFromMusicSheet(song);

        List<Note> noteList = new List<Note>();
        List<Chord> chordList = new List<Chord>();
        List<TempoChange> tempoChangeList = new List<TempoChange>();
        List<BeatIndicator> beatIndicatorList = new List<BeatIndicator>();
        // tiesDict maps the Id of the next note in a tie to the note object that owns the chain,
        // because n.Tie.Id is stored and later looked up as n.Id. glissandosDict works the same
        // way. The two ignore dictionaries hold follow-on ids whose chain start was skipped, and
        // overNoteStart maps a slur target id to the start of the slur.
        Dictionary<string, Note> tiesDict = new Dictionary<string, Note>();
        Dictionary<string, Note> glissandosDict = new Dictionary<string, Note>();
        Dictionary<string, bool> ignoreTiesDict = new Dictionary<string, bool>();
        Dictionary<string, bool> ignoreGlissandosDict = new Dictionary<string, bool>();
        Dictionary<string, float> overNoteStart = new Dictionary<string, float>();

        float noteHeight = noteSize * guitarFrame.actualHeight / strings.Length;

        float lowTempo = 0;
        float highTempo = 0;
        
        float chordStartPosition = 0;
        float lastTempo = -1;

        // This grows by 0.0001 for each note, so notes created later get a slightly different
        // depth.
        float order = 1;
        float timeAccumulator = 0;
        string prevChord = "";

        // Only measures with a non-negative number count. lowTempo == 0 means no tempo has been
        // seen yet.
        for(var re= 0; re < song.Rehearsals.Count; re++) {
            for(var me= 0; me < song.Rehearsals[re].Measures.Count; me++) {
                var measure = song.Rehearsals[re].Measures[me];
                if(measure.Number >= 0) {
                    beats = measure.Beats;
                    beatType = measure.BeatType;
                    divisions = measure.Divisions;
                    tempo = measure.Tempo;
                    if(tempo > 0) {
                        if(tempo > highTempo) {
                            highTempo = tempo;
                        }
                        if(tempo < lowTempo || lowTempo == 0) {
                            lowTempo = tempo;
                        }
                    }
                }
            }
        }

        // NOTE SCALER IS BASED ON LOWEST TEMPO
        SetupScale();

        for(var re= 0; re < song.Rehearsals.Count; re++) {
            for(var me= 0; me < song.Rehearsals[re].Measures.Count; me++) {
                var measure = song.Rehearsals[re].Measures[me];
                if(measure.Number >= 0) {
                    var ignoreMeasure = false;
                    // At measure level, a measure is skipped if it lies outside the rehearsal
                    // span, before M1 in the first rehearsal or after M2 in the last. Skipped
                    // measures still advance timeAccumulator and still have their notes checked
                    // one by one, but they get no beat indicators.
                    if(songRange != null) {
                        if(songRange.R2 < re || songRange.R1 > re) ignoreMeasure = true;
                        if(songRange.R1 == re && songRange.M1 > me) ignoreMeasure = true;
                        if(songRange.R2 == re && songRange.M2 < me) ignoreMeasure = true;
                    }
                    beats = measure.Beats;
                    beatType = measure.BeatType;
                    divisions = measure.Divisions;
                    tempo = measure.Tempo;

                    if(tempo != 0) {
                        float measureStart = timeAccumulator;
                        // This is the measure width divided by beats. A 4/4 measure at tempo 120
                        // with scale 240 is 2 units wide, so each beat is 0.5.
                        float beatWidth = ((measureStart + beats/beatType/tempo * scale )-measureStart)/beats;
                        // A change is recorded whenever the tempo differs from the previous timed
                        // measure. lastTempo starts at -1, so the first positive tempo is recorded
                        // too.
                        if(tempo != lastTempo) {
                            TempoChange change = new TempoChange();
                            float time = measureStart / currentNoteSpeed;
                            change.tempo = tempo;
                            change.time = time;
                            change.beats = beats;
                            change.beatType = beatType;
                            tempoChangeList.Add(change);
                        }

                        lastTempo = tempo;
                        
                        // c starts at 0 for each measure, so it follows e and resets at the last
                        // beat.
                        var c = 0;
                        if(!ignoreMeasure) {
                            for(var e= 0; e < beats; e++) {
                                var r = GetBeatShade(c);
                                if(r > 0) {
                                    BeatIndicator beat = Instantiate(beatIndicatorPrefab);
                                    beat.transform.SetParent(guitar.transform, false);
                                    
                                    Vector3 localScale = beat.transform.localScale;
                                    Vector3 localPosition = beat.transform.localPosition;
                                    localScale.x = beatWidth;
                                    // Scales the indicator so its rendered height matches the
                                    // frame's actualHeight.
                                    localScale.y = localScale.y * guitarFrame.actualHeight / beat.GetComponent<SpriteRenderer>().bounds.size.y;
                                    // Places the indicator at the middle of beat e: measureStart +
                                    // beatWidth * (e + 0.5).
                                    localPosition.x = measureStart + localScale.x/2 + beatWidth * e;
                                    localPosition.y = guitarFrame.transform.localPosition.y;

                                    beat.transform.localScale = localScale;
                                    beat.transform.localPosition = localPosition;
                                    beat.gameController = this;
                                    beat.SetColor(new Color(1f, 1f, 1f, 0.04f*r));

                                    beatIndicatorList.Add(beat);

                                    float time = measureStart / currentNoteSpeed;
                                    // Every indicator in a measure gets the measure start's time
                                    // in seconds at normal speed. The window opens 5 seconds
                                    // before that and closes 4 seconds after it.
                                    beat.showTime = time - 5;
                                    beat.hideTime = time + 4;

                                    beat.SetActive(false);
                                }
                                if(c == (int)beats-1) {
                                    c = 0;
                                }else{
                                    c++;
                                }
                            }
                        }
                        for(var k= 0; k < song.Rehearsals[re].Measures[me].Voices[0].PlayEvents.Count; k++) {
                            var playEvent = song.Rehearsals[re].Measures[me].Voices[0].PlayEvents[k];
                            var playEventStart = timeAccumulator + playEvent.Offset/measureDuration/tempo * scale;
                            var chordName = playEvent.Harmony == null ? "" : playEvent.Harmony.ChordArea;

                            if(playEvent.Harmony != null) {
                                var chordLabel = playEvent.Harmony.ChordArea;

                                //We found a new chord area... 
                                var isNewChord = false;
                                // A new chord area starts when ChordArea is not empty and differs
                                // from the previous event's area. Otherwise the label shown is the
                                // event's chord name.
                                if(chordLabel != "" && prevChord != chordLabel) {
                                    isNewChord = true;
                                    chordStartPosition = playEventStart;
                                } else {
                                    chordLabel = playEvent.Harmony.Chord;
                                }

                                Chord chordObject = CreateChord(chordLabel, playEventStart);
                                chordObject.isAreaStart = isNewChord;
                                chordObject.transform.localPosition = new Vector3(chordObject.startPos, chordY, -2);
                                chordList.Add(chordObject);

                                var time = playEventStart / currentNoteSpeed;
                                chordObject.showTime = time - 5;

                                chordObject.hideTime = time + 2;
                            }

                            // Chord changed, show chord area box
                            if(prevChord != "" && chordName != prevChord) {
                                // The box runs from where the area started to this event. For a
                                // start at 4 and an event at 10, w is 6, and at a speed of 1 the
                                // box stays up 6 + 2 seconds longer.
                                Chord lastAreaChord = GetLastChordAreaStart(chordList);
                                if(lastAreaChord != null) {
                                    var w = Mathf.Abs(playEventStart) - Mathf.Abs(Mathf.Abs(chordStartPosition));
                                    lastAreaChord.ShowChordArea(w);

                                    lastAreaChord.hideTime = lastAreaChord.hideTime + (int)(w/(currentNoteSpeed)) + 2;
                                }
                            }

                            // prevChord holds the previous event's area name, or an empty string
                            // when that event had no harmony.
                            prevChord = chordName;

                            // These are collected per play event and passed to RegisterNotes even
                            // when every note was skipped or merged, in which case they are empty.
                            List<Note> chordNoteList = new List<Note>();
                            List<int> noteNumbers = new List<int>();

                            for(var kk= 0; kk < song.Rehearsals[re].Measures[me].Voices[0].PlayEvents[k].Notes.Count; kk++) {
                                var n = song.Rehearsals[re].Measures[me].Voices[0].PlayEvents[k].Notes[kk];
                                // The string number indexes strings and noteScalesAndPositions
                                // directly, so it must lie within 0..strings.Length-1.
                                int lineNumber = n.Technical.StringNumber;
                                int fret = n.Technical.Fret;

                                // Unlike playEventStart above, this includes the beats/beatType
                                // factor, so note positions and chord positions use different
                                // offset scaling.
                                float noteStart = timeAccumulator + beats / beatType * (playEvent.Offset / measureDuration / tempo) * scale;
                                float noteEnd = timeAccumulator + beats / beatType * (((float)playEvent.Offset + (float)n.Duration) / measureDuration / tempo) * scale;

                                // For slurs
                                if(n.Slur != null) {
                                    // Stores this note's start under the slur id. A later note
                                    // whose Id equals that slur id gets a slur width measured from
                                    // here.
                                    overNoteStart[n.Slur.Id] = noteStart;
                                }

                                var ignoreNote = false;

                                // Notes already reached through a tie or glissando skip the range
                                // test, so a chain that starts inside the range stays whole even
                                // if it runs past the range end.
                                if(songRange != null && tiesDict.ContainsKey(n.Id) == false && glissandosDict.ContainsKey(n.Id) == false) {
                                    if(songRange.R2 < re || songRange.R1 > re) ignoreNote = true;
                                    if(songRange.R1 == re && songRange.M1 > me) ignoreNote = true;
                                    if(songRange.R1 == re && songRange.M1 == me && songRange.P1 > k) ignoreNote = true;
                                    if(songRange.R2 == re && songRange.M2 < me) ignoreNote = true;
                                    if(songRange.R2 == re && songRange.M2 == me && songRange.P2 < k) ignoreNote = true;
                                }

                                // A skipped note passes the skip on to its tie and glissando
                                // successors, so chains that start outside the range are dropped
                                // entirely.
                                if(ignoreNote || ignoreTiesDict.ContainsKey(n.Id) == true || ignoreGlissandosDict.ContainsKey(n.Id) == true) {
                                    if(n.Tie != null) {
                                        ignoreTiesDict[n.Tie.Id] = true;
                                    }
                                    if(n.Glissando != null) {
                                        ignoreGlissandosDict[n.Glissando.Id] = true;
                                    }
                                    continue;
                                }

                                // Positions start at 0 and grow, so this is noteEnd - noteStart in
                                // units.
                                var noteWidth = System.Math.Abs(System.Math.Abs(noteEnd) - System.Math.Abs(noteStart));
                                float noteScale = noteScalesAndPositions[lineNumber].x;
                                GameObject line = strings[lineNumber];
                                // The object is created before the tie and glissando checks, and
                                // destroyed again when the note is merged into an earlier one.
                                Note noteObject = Instantiate(notePrefab);
                                noteObject.SetActive(true);

                                bool pluck = true;

                                // We only want to keep the first part of a tie note and ignore every other note
                                bool hasConnectableNumber = n.Tie != null && n.Tie.Id != "";
                                bool hasConnectionBefore = tiesDict.ContainsKey(n.Id);
                                var hasTiesBeforeOrAfter = hasConnectableNumber || hasConnectionBefore;
                                var hasBothTieConnections = hasConnectionBefore && hasConnectableNumber;
                                var isFirstInTieSeries = hasConnectableNumber == true && hasConnectionBefore == false;
                                var isOnlyFirstPart = hasConnectableNumber == false && hasConnectionBefore == true;

                                var hasGlissando = n.Glissando != null && n.Glissando.Id != "";
                                var hasConnectionsBefore = glissandosDict.ContainsKey(n.Id);
                                var hasGlissandoAreas = hasGlissando || hasConnectionsBefore;

                                // The first note of a tie series registers itself under its tie
                                // id. A middle note lengthens the owner and re-registers the owner
                                // under the next id. A last note lengthens the owner and is
                                // dropped, unless it is part of a glissando, in which case it
                                // falls through to the glissando handling.
                                if(hasTiesBeforeOrAfter) {
                                    if(isFirstInTieSeries) {

                                        tiesDict[n.Tie.Id] = noteObject;

                                    }else if(hasBothTieConnections) {

                                        tiesDict[n.Id].AddTie(noteWidth, n);
                                        tiesDict[n.Tie.Id] = tiesDict[ n.Id ];
                                        Destroy(noteObject.gameObject);
                                        continue;

                                    } else if(isOnlyFirstPart && !hasGlissandoAreas) {

                                        tiesDict[n.Id].AddTie(noteWidth, n);
                                        Destroy(noteObject.gameObject);
                                        continue;
                                    }
                                }

                                // A glissando target lengthens its owner. If it also starts
                                // another glissando, it stays as a visible note and becomes the
                                // owner of the next link; if not, it is dropped.
                                if(hasGlissandoAreas) {

                                    if(hasConnectionsBefore) {
                                        glissandosDict[n.Id].AddGlissando(noteWidth, n);
                                    }
                                    if(hasGlissando) {
                                        glissandosDict[n.Glissando.Id] = noteObject;
                                    }else{
                                        Destroy(noteObject.gameObject);
                                        continue;
                                    }
                                }
                                // Expected times are only recorded for notes that become objects.
                                // GameOver in note inspector mode walks them in this order.
                                var time = noteStart / currentNoteSpeed;
                                noteExpectedPlayTimes.Add(new Tuple<string, float>(n.Id, time));

                                noteObject.SetHeightScaled(noteHeight, 1f);
                                noteObject.SetHeight(noteScale, perspectiveSize);

                                var distanceScale = Mathf.Abs(noteScalesAndPositions[lineNumber].y) - Mathf.Abs(line.transform.localPosition.y);
                                var yPosition = line.transform.localPosition.y - distanceScale*perspectivePosition;
                                noteObject.Configure(this, fret, 5-lineNumber, guitar.transform, playLine, noteStart, n, pluck);
                                // Depth is the lane's z times order, minus 3 and the lane index,
                                // so lanes and successive notes do not share a depth.
                                noteObject.transform.localPosition = new Vector3(noteObject.startPos, yPosition, line.transform.localPosition.z * order - 3.0f - lineNumber);
                                order+=0.0001f;

                                if(overNoteStart.ContainsKey(n.Id)) {
                                    float slurPixelWidth = noteStart - overNoteStart[n.Id];
                                    
                                    noteObject.SetSlurWidth(slurPixelWidth);
                                }

                                noteObject.SetWidthVal(noteWidth);
                                
                                noteObject.autoPlay = autoPlay;
                                if(randomAutoPlay == true)
                                {
                                    // Range(0, 100) gives an integer from 0 to 99, so 74 of the
                                    // 100 values (26..99) turn autoplay on.
                                    var randomWeight = UnityEngine.Random.Range(0,100);
                                  
                                    noteObject.autoPlay = randomWeight > 25;
                                }

                                // A finger value that is not numeric leaves the note's finger
                                // unchanged.
                                if (int.TryParse(n.Technical.LhFinger, out int leftHandFinger))
                                    noteObject.finger = leftHandFinger;

                                // For example, stringNumber 2 with fret 3 gives 13, and
                                // stringNumber 4 with fret 0 gives 20 - 1 = 19.
                                int noteNumber = noteObject.stringNumber*5+noteObject.fret;
                                if(noteObject.stringNumber >= 4) {
                                    noteNumber-=1;
                                }
                                noteObject.lineNumber = lineNumber;
                                noteObject.scoreValue = 1f / song.Rehearsals[re].Measures[me].Voices[0].PlayEvents[k].Notes.Count; // Each note equals to 1.0f / count of notes

                                maxScore += noteObject.scoreValue;

                                noteList.Add(noteObject);
                                chordNoteList.Add(noteObject);
                                noteNumbers.Add(noteNumber);

                                float start = noteStart / currentNoteSpeed;
                                float end = noteEnd / currentNoteSpeed;

                                // Show timeout, notes are activated in update()
                                noteObject.showTime = start - 5;
                                noteObject.hideTime = end + 5;
                            }

                            Note[] chordNotes = chordNoteList.ToArray();
                            // Single notes are not counted as chords for the chord statistic.
                            if(chordNotes.Length >= 2) {
                                chordNotesList.Add(chordNotes);
                            }

                            audioController.RegisterNotes(noteNumbers.ToArray(), chordNotes);
                        }

                        // Accumulator is used for computing the start position of the first note in the next measure (end of last node in current measure)
                        timeAccumulator += beats/beatType/tempo * scale;
                    }
                }
            }
        }

        notes = noteList.ToArray();
        for(var i2= 0; i2 < notes.Length; i2++) {            
            notes[i2].ConfigureView();
            notes[i2].SetActive(false); // All notes are hidden by default. FUpdate activates them.
        }

        // Chords
        chords = chordList.ToArray();

        // Tempo changes
        tempoChanges = tempoChangeList.ToArray();

        beatIndicators = beatIndicatorList.ToArray();

        // The tempo range is stored as integers; a sheet without any positive tempo leaves both at
        // 0.
        lowestTempo = (int)lowTempo;
        highestTempo = (int)highTempo;
    }

    /// <summary>
    /// Widens the frame, lanes, bottom strips and chord line to reach from the left screen edge
    /// (minus cameraPadding) past the last note. The extra width is half a screen plus screenWidth
    /// * (4 + endDelay). The x position is chosen so the left edge stays at -screenWidth/2 -
    /// cameraPadding.
    /// </summary>
    void LayoutPlayAreaFromNotesLength(float cameraPadding = 0) {
        if(notes.Length < 1) return;

        List<GameObject> graphicObjects = new List<GameObject>() {
            guitarBottom,
            guitarBottomSmall,
            chordLine
        };

        foreach(var line in strings) {
            graphicObjects.Add(line);
        }

        var lastNote = notes[notes.Length-1];

        var w = screenWidth/2;
        float guitarNeckWidth = lastNote.transform.localPosition.x + lastNote.width + w + cameraPadding; // screenWidth/2 empty at end

        guitarNeckWidth += screenWidth*(3 + endDelay + 1); // add additional screenWidth for delay time
        float guitarXPos = guitarNeckWidth/2 - w - cameraPadding;
        guitarFrame.SetWidth(guitarNeckWidth);
        guitarFrame.SetLocalXPosition(guitarXPos);

        foreach(var graphicObject in graphicObjects.ToArray()) {
            Vector3 graphicScale = graphicObject.transform.localScale;
            Vector3 guitarPosition = graphicObject.transform.localPosition;
            graphicScale.x = guitarNeckWidth;
            guitarPosition.x = guitarXPos;

            graphicObject.transform.localScale = graphicScale;
            graphicObject.transform.localPosition = guitarPosition;
        }
    }

    /// <summary>
    /// Scans backwards, so the most recent chord that opened an area is returned, or null if there
    /// is none.
    /// </summary>
    Chord GetLastChordAreaStart(List<Chord> chordList) {
        for(var i = chordList.Count-1; i >= 0; i--) {
            Chord c = chordList[i];
            if(c.isAreaStart == true) {
                return c;
            }
        }
        return null;
    }

    private Chord CreateChord(string name, float startPosition) {

        Chord chord = Instantiate(chordPrefab);

        chord.Configure(name, this, guitar.transform, startPosition);

        return chord;
    }

    // Sets notes nextNote variables
    private void ConnectNotes() {
        // This is not neccessary for learning the guitar, adding complexity
    }

    /// <summary>
    /// Logs a start event for the current mode. In normal mode it sets the scroll speed and puts
    /// the camera before the first note. In note inspector mode it also creates the inspector sized
    /// to the space above the chord line and jumps the camera to the first note group.
    /// </summary>
    void StartNotes() {
        if(GameInfo.gameMode == GameMode.Normal) {
            if(GameInfo.isPracticeMode == true) {
                PrivariaFirebase.LogEvent("game_start_practice", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);
            }else{
                PrivariaFirebase.LogEvent("game_start_playing", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);
            }
        }else if(GameInfo.gameMode == GameMode.NoteInspector) {
            PrivariaFirebase.LogEvent("game_start_note_inspector", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);
        }
        
        if(GameInfo.gameMode == GameMode.Normal) {

            noteInspectorArrow.gameObject.SetActive(false);
            
            // Because of the cloud speed, we have to update the notes speed too
            UpdateNotesAndChordSpeeds();

            MoveCameraToStart();
        }else{
            // GameMode.NoteInspector
            UpdateNotesAndChordSpeeds();

            noteInspector = Instantiate(noteInspectorPrefab);

            Vector2 heightAndY = WantedHeightAndYForNoteInspector();
            noteInspector.SetScale(new Vector3(heightAndY.x, heightAndY.x, -3));
            noteInspector.transform.localPosition = new Vector3(noteInspector.transform.localPosition.x, heightAndY.y, noteInspector.transform.localPosition.z);
            noteInspectorArrow.gameObject.SetActive(true);
            noteInspector.gameObject.SetActive(false);

            MoveNoteInspectorToPlayline();

            MoveCameraToStart();
            // The first note is targeted once without and once with withGameSpeed, the same
            // sequence RestartGame uses. Each call adds the camera shift to elapsedSeconds.
            MoveCameraToNote(0, false);
            MoveCameraToNote(0, true);
        }

        timeline.LayoutFromSong(song);
    }

    Vector2 WantedHeightAndYForNoteInspector() {
        // The box runs from the top of the chord line to 98% of the upper half of the screen. With
        // a height of 10 and the chord line top at 2.9, x is 4.9 - 2.9 = 2 and y is 3.9. The
        // screenHeight term is multiplied by zero.
        var blackSpaceEdgeY = chordLine.transform.localPosition.y + chordLine.transform.localScale.y/2 + screenHeight/2*0f;
        var topScreenBorderY = screenHeight/2*0.98f;
        var scaleX = topScreenBorderY - blackSpaceEdgeY;
        return new Vector2(scaleX, topScreenBorderY - scaleX/2);
    }

    void UpdateNotesAndChordSpeeds() {
        // The camera controller receives the speed in units per second, so changing the speed
        // percentage re-times the scroll without moving notes.
        cameraController.gameSpeed = currentNoteSpeed;
    }

    void MoveCameraToStart() {
        if(notes.Length == 0) return;

        // Get screen distance to first note
        float firstNoteDistance = notes[0].transform.localPosition.x;
        
        // Starts the play line startDelay seconds of travel before the first note. A note at 8
        // with a delay of 3 at speed 1 puts it at 5.
        firstNoteDistance = firstNoteDistance - startDelay*currentNoteSpeed;

        cameraController.MovePlayLinesToX(firstNoteDistance); // Target minus note position (note is off screen)

        gameTime = 0;
        refTime = 0;

        // The play area is laid out again, padded by the camera's offset so the frame also covers
        // the new start point.
        LayoutPlayAreaFromNotesLength(Math.Abs(cameraController.cameraX - screenWidth));

        // A negative value marks "not started". Until FUpdate sees the play line cross 0, the
        // timeline, progress text and pulse compute time from the play line position instead.
        elapsedSeconds = -100;
    }

    private float startPlayLinePos = -1;

    private int currentNoteIndex;
    private int nextNoteIndex;

    /// <summary>
    /// Turns the camera's shift into seconds and adds them to elapsedSeconds, finds the end of the
    /// group of notes that share this x, and in note inspector mode refreshes the inspector.
    /// startPlayLinePos records the first play line position, which LoadNextExercise uses as the
    /// start of the played stretch.
    /// </summary>
    void MoveCameraToNote(int index, bool withGameSpeed = false) {
        if(index >= notes.Length) return;

        Note note = notes[index];
        currentNoteIndex = index;

        float firstNoteDistance = note.transform.localPosition.x;

        float lastCX = cameraController.cameraX;

        cameraController.MovePlayLinesToX(firstNoteDistance, withGameSpeed); // Target minus note position (note is off screen)

        var newCX = cameraController.cameraX;

        var moveDifference = newCX - lastCX;

        elapsedSeconds += moveDifference/currentNoteSpeed;

        CalculateNextNoteIndex();

        if(GameInfo.gameMode == GameMode.NoteInspector) {
            UpdateNoteInspector();
            MoveNoteInspectorToNote(index);
        }

        if(startPlayLinePos < 0) {
            startPlayLinePos = cameraController.playLineX;
        }
    }

    void UpdateNoteInspector() {
        
        var notesInTick = new List<Note>();
        // Covers the current group from currentNoteIndex up to nextNoteIndex - 1. The list is
        // empty when nextNoteIndex is not greater than currentNoteIndex.
        for(var i = currentNoteIndex; i < nextNoteIndex; i++) {
            notesInTick.Add(notes[i]);
        }

        noteInspector.LayoutWithNotes(notesInTick.ToArray());
    }

    void MoveNoteInspectorToPlayline() {
        float firstNoteDistance = cameraController.cameraX + playLineX;
        // Places the inspector so its left edge sits 1.2 units left of the play line.
        firstNoteDistance += noteInspector.totalWidth/2 - 1.2f;

        noteInspector.transform.localPosition = new Vector3(firstNoteDistance, noteInspector.transform.localPosition.y, -3);
    
        AdjustNoteInspectorBackground();

        LayoutTooltipIfNeeded();
    }

    void MoveNoteInspectorToNote(int index) {
        if(index >= notes.Length) return;

        Note note = notes[index];
        currentNoteIndex = index;

        float noteDistance = note.transform.localPosition.x;

        noteInspector.transform.localPosition = new Vector3(noteDistance, noteInspector.transform.localPosition.y, -3);
    
        AdjustNoteInspectorBackground();
    }

    void AdjustNoteInspectorBackground() {
        var start = false;
        float lineX = cameraController.cameraX + playLineX;
        foreach(Chord chord in chords) {
            // Matching compares ceilings, so a chord at 10.2 matches a play line at 10.7 but not
            // one at 11.1. Chord text longer than two characters gets a wider background.
            if(chord.enabled == true && Mathf.CeilToInt(lineX) == Mathf.CeilToInt(chord.transform.localPosition.x)) {
                // x scale depends on how wide chord is
                
                var xScale = chord.text.Length > 2 ? 1.0f : 0.8f;
                var scale = noteInspectorChordBackground.transform.localScale;
                scale.x = xScale;
                noteInspectorChordBackground.transform.localScale = scale;
                var yPos = -1.118f;
                noteInspectorChordBackground.transform.localPosition = new Vector3(lineX + xScale*(chord.text.Length > 1 ? 0.65f : 0.55f), yPos, noteInspectorChordBackground.transform.localPosition.z);
                start = true;
                break;
            }
        }

        noteInspectorChordBackground.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts the notes after the current one whose x lies within ±0.1 of it. For notes at 4.0,
    /// 4.05, 4.05 and 6, the count is 3. For the last note it returns early and leaves
    /// nextNoteIndex as it was.
    /// </summary>
    void CalculateNextNoteIndex() {
        
        var nextIndex = currentNoteIndex + 1;
        if(nextIndex >= notes.Length) return;

        var xPos = notes[currentNoteIndex].transform.localPosition.x;
        var count = 1;
        const float deltaDiff = 0.1f;

        for(var i = nextIndex; i < notes.Length; i++) {
            var currentNote = notes[i];
            var noteX =  currentNote.transform.localPosition.x;
            // Allow note diff of deltaDiff
            if(noteX < xPos + deltaDiff && noteX > xPos - deltaDiff) {
                count++;
            }
        }

        nextNoteIndex = currentNoteIndex + count;
    }

    void updateCloudSpeed() {
        // The second cloud moves the opposite way at half speed. cloudSpeed 1 at 50% gives 0.5 and
        // -0.25.
        cloud.GetComponent<Rigidbody2D>().velocity = new Vector2(cloudSpeed*(gameSpeedPercentage/100.0f), 0);
        cloud2.GetComponent<Rigidbody2D>().velocity = new Vector2(-0.5f*cloudSpeed*(gameSpeedPercentage/100.0f), 0);
    }

    /// <summary>
    /// Does nothing when the value is unchanged. Otherwise it updates the scroll speed, clouds and
    /// audio tempo; note positions stay where they are.
    /// </summary>
    public void AdjustGameSpeed(int percentage) {
        if(gameSpeedPercentage == percentage) return;
        
        gameSpeedPercentage = percentage;
        UpdateNotesAndChordSpeeds();
        updateCloudSpeed();
        audioController.SetTempo(percentage);
    }

    /// <summary>
    /// Holds the last fret seen per string number. UpdateSpecialScoreFromNote uses it to tell
    /// hammer-ons from pull-offs when the slur type is not given.
    /// </summary>
    private Dictionary<int, int> prevFretOnString = new Dictionary<int, int>();

    int ScorePercentage() {
        if(notes.Length == 0) return 0;
        // Hits are counted per note object. For example, 37 hits out of 40 notes gives floor(92.5)
        // = 92. The clamps keep the result within 0..100.
        var score = Mathf.FloorToInt((float)noteHits/(float)notes.Length*100);
        if(score > 100) score = 100;
        if(score < 0) score = 0;
        return score;
    }

    /// <summary>
    /// Always logs the percentage, but only posts a result for non-practice runs that stayed at
    /// 100% speed for every judged note. TempoPct is reported as 100.
    /// </summary>
    public void PostScoreIfNeeded()
    {
        if(notes.Length == 0) return;

        int score = ScorePercentage();
        PrivariaLogger.Log("Percentage: " + score);

        if(hasPlayedWithDifferentTempo || GameInfo.isPracticeMode) return;

        PrivariaLogger.Log("Note hits: " + noteHits);
        Privaria.Gateway.V1.AnnotationResult annotationResult = new Privaria.Gateway.V1.AnnotationResult();
        annotationResult.TempoPct = 100;
        annotationResult.OverallScore = score;
        annotationResult.AnnotationId = GameInfo.selectedSong.selectedAnnotation.Id;
        ExercisesHandlerSingleton.Instance.FinishedSong(GameInfo.selectedSong.song.Id, annotationResult);
    }

    /// <summary>
    /// Practice runs in note inspector mode estimate a tempo from the player's timing. Other
    /// practice runs log the event and load the next exercise. Non-practice runs submit note scores
    /// and open the game over scene, or restart when loopGame is set.
    /// </summary>
    public void GameOver() {
        PrivariaLogger.Log("Has played with other tempo: " + hasPlayedWithDifferentTempo.ToString());
        PrivariaLogger.Log("Is practice mode: " + GameInfo.isPracticeMode.ToString());

        scoreController.LogValues();

        // A looping run is posted by RestartGame.
        if(loopGame == false) PostScoreIfNeeded();

        SetGameOverInfo();
        
        if(GameInfo.isPracticeMode) {
            PrivariaLogger.Log("GAME OVER");
            // Load next exercise

            if(GameInfo.gameMode == GameMode.NoteInspector) {
                
                if(GameInfo.gameMode == GameMode.NoteInspector) {
                    float lastTime = -1; // no note yet: the first note's expected time can be 0
                    float lastPlayTime = 0;
                    var minRatio = 1.0f;
                    // Notes whose expected time lies within 0.1 seconds of the previous one count
                    // as the same onset. For the others, the player's gap is compared with the
                    // expected gap: an expected gap of 0.5 seconds played as 1.0 gives a ratio of
                    // 0.5, and the smallest such ratio wins. Gaps played faster than expected, or
                    // shorter than 0.1 seconds, are ignored.
                    foreach(Tuple<string, float> tuple in noteExpectedPlayTimes) {
                        var expectedDiff = tuple.Item2 - lastTime;
                        
                        if(lastTime < 0 || expectedDiff < 0.1) {
                            PrivariaLogger.Log(lastTime + " " + expectedDiff + " " + tuple.Item1 + " " + tuple.Item2);
                            lastTime = tuple.Item2;
                            lastPlayTime = notePlayTimes[tuple.Item1];
                        }else {
                            lastTime = tuple.Item2;
                            if(notePlayTimes.ContainsKey(tuple.Item1) && lastPlayTime != 0) {
                                var playDiff = notePlayTimes[tuple.Item1] - lastPlayTime;
                                
                                PrivariaLogger.Log("diff: " + playDiff + " ratio: " + (expectedDiff / playDiff));
                                if(playDiff > expectedDiff && playDiff > 0.1) {
                                    var ratio = (expectedDiff / playDiff);
                                    if(ratio < minRatio) {
                                        minRatio = ratio;
                                    }
                                }
                            }
                            lastPlayTime = notePlayTimes[tuple.Item1];
                        }
                    }
                    
                    var percent = 100.0f*minRatio;
                    if(percent < 35) percent = 35; // Don't allow to get too low, should not give less than 35

                    if(percent > 100) percent = 100;
                    PrivariaLogger.Log("percent: " + percent + " minRatio: " + minRatio);
                    // The estimate only replaces the stored percentage when it is higher.
                    if(GameInfo.noteInspectorPercent < percent) {
                        GameInfo.noteInspectorPercent = percent;
                        
                        ExercisesHandlerSingleton.Instance.setTempo((int)percent);
                    }

                    // A run without a late hit moves on to normal mode. If the task does not list
                    // Normal among its modes, the exercise is recorded as finished with a score of
                    // 100 and the next one loads; otherwise the scene reloads to play it in normal
                    // mode.
                    if(pauseModeFailed == false) {
                        GameInfo.noteInspectorPercent = -1;
                        GameInfo.gameMode = GameMode.Normal;
                        
                        ExerciseInfo exerciseInfo = ExercisesHandlerSingleton.Instance.currentExercise;
                        Privaria.Gateway.V1.ExerciseTask task = null;
                        var tempoMode = false;
                        if(exerciseInfo != null && exerciseInfo.exercise != null && exerciseInfo.exercise.Task != null) {
                            task = exerciseInfo.exercise.Task;
                            tempoMode = task.Mode == Privaria.Gateway.V1.ExerciseTaskSongMode.Normal;
                            if(tempoMode == false) {
                                foreach(Privaria.Gateway.V1.ExerciseTaskSongMode mode in task.Modes) {
                                    if(mode == Privaria.Gateway.V1.ExerciseTaskSongMode.Normal) {
                                        tempoMode = true;
                                    }
                                }
                            }
                        }

                        if(task != null && tempoMode == false) {
                            Privaria.Gateway.V1.AnnotationResult annotationResult = new Privaria.Gateway.V1.AnnotationResult();
                            annotationResult.TempoPct = 100;
                            annotationResult.OverallScore = 100;
                            annotationResult.AnnotationId = task.AnnotationRange.AnnotationId;
                            annotationResult.AnnotationRange = songRange;
                            ExercisesHandlerSingleton.Instance.FinishedExercise(ExercisesHandlerSingleton.Instance.currentExercise, annotationResult);
                            PrivariaFirebase.LogEvent("game_completed_note_inspector", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);
                            LoadNextExercise();
                        } else {
                            PrivariaSceneManager.LoadScene(PrivariaScene.Game);
                        }
                    } else {
                        // After a failed run the scene reloads, still in note inspector mode.
                        PrivariaSceneManager.LoadScene(PrivariaScene.Game);
                    }
                    
                }
            }else{
                PrivariaFirebase.LogEvent("game_completed_exercise", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);
                LoadNextExercise();
            }
        }else{            
            if(loopGame == false) {
                PrivariaFirebase.LogEvent("game_finished_playing", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);

                if(GameInfo.isPracticeMode == false) {
                    APIClientSingleton.Instance.AddScore(GameInfo.selectedSong.selectedAnnotation.Id, noteScores, true);
                }
                noteScores.Clear();

                PrivariaSceneManager.LoadScene(PrivariaScene.GameOver);
            }else{
                PrivariaFirebase.LogEvent("game_loop_game", "annotation_id", GameInfo.selectedSong.selectedAnnotation.Id);
                RestartGame();
            }
        }
    }

    /// <summary>
    /// Set when a hit in note inspector mode comes with a pausedTime above 0.5. The arrow turns
    /// red, and the next exercise is loaded one second later with the range ending at that note's
    /// play event.
    /// </summary>
    private bool pauseModeFailed = false;

    /// <summary>
    /// Update handles this one second after it is set and clears the flag first, so the load starts
    /// only once.
    /// </summary>
    private bool loadNextExercise = false;
    private float loadNextTime = 0;
    private Privaria.Gateway.V1.AnnotationRange completedExerciseRange;
    private bool hasCalledGameOver = false;
    private float pauseTimeSum = 0;

    /// <summary>
    /// Sets the end of the range to the first play event that contains the note. If the id is not
    /// found, the range is left unchanged.
    /// </summary>
    void SetAnnotationRangeToFailedPlayEvent(Privaria.Gateway.V1.AnnotationRange range, string noteId) {
        for(var r = 0; r < song.Rehearsals.Count; r++) {
            for(var m = 0; m < song.Rehearsals[r].Measures.Count; m++) {
                var measure = song.Rehearsals[r].Measures[m];
                for(var p = 0; p < measure.Voices[0].PlayEvents.Count; p++) {
                    var playEvent = measure.Voices[0].PlayEvents[p];
                    for(var n = 0; n < playEvent.Notes.Count; n++) {
                        if(playEvent.Notes[n].Id == noteId) {
                            range.R2 = r;
                            range.M2 = m;
                            range.P2 = p;
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records the play time, adds the score and keeps a timing score per note id for both hits and
    /// misses. A hit also updates the combo, the timing category and the technique counters; a miss
    /// resets the combo. In note inspector mode, finishing a group moves the camera on to the next
    /// one.
    /// </summary>
    public void NoteGotScore(float score, Note note, int msFromPlayLine) {
        notePlayTimes[note.id] = Time.time;
        this.score += score;
        
        bool isHit = score > 0;

        Privaria.Gateway.V1.NoteResult noteResult = new Privaria.Gateway.V1.NoteResult();
        noteResult.NoteId = note.annotationNote.Id;
        noteResult.Hit = isHit;
        noteResult.Timing = 1;

        if(gameSpeedPercentage != 100) {
            hasPlayedWithDifferentTempo = true;
        }

        var timeOffset = 0.0f;

        // quadratic
        var absMs = Mathf.Abs(msFromPlayLine/1000.0f);
        // The timing score is 1 - s², where s is the offset in seconds. 300 ms gives 0.91, and at
        // 64% speed it is multiplied by sqrt(0.64) = 0.8 to give 0.728. Offsets of one second or
        // more give 0.
        noteScores[note.id] = (1 - absMs*absMs);
        if(noteScores[note.id] <= 0) noteScores[note.id] = 0;
        else noteScores[note.id] *= Mathf.Min(Mathf.Sqrt(gameSpeedPercentage/100.0f), 1);

        if (isHit) {
            combo++;
            if(combo > scoreController.maxCombo) {
                scoreController.maxCombo = combo;
            }
            if(showComboCounter && combo > comboMinLimit) {
                comboCounter.SetScore(combo);
            }

            timeOffset = 0;
            // From the second group onward, a pausedTime above 0.01 replaces the score with 1 - 2
            // * sqrt(t). For example, t = 0.04 gives 0.6, and any t of 0.25 or more gives 0.
            if(currentNoteIndex != 0) {
                timeOffset = cameraController.pausedTime();

                if(timeOffset > 0.01f) {
                    noteScores[note.id] = (1 - Mathf.Sqrt(Mathf.Abs(timeOffset))*2);

                    if(noteScores[note.id] <= 0) noteScores[note.id] = 0;
                    else noteScores[note.id] *= Mathf.Min(Mathf.Sqrt(gameSpeedPercentage/100.0f), 1);
                }
            }

            // The paused time is removed from the offset before the hit is classified.
            var scoreType = ScoreTypeForMsFromPlayLine(msFromPlayLine - (int)(timeOffset * 1000));
            
            // Make not fault if note was not a success and game is in note inspector mode
            if(timeOffset > 0.5f && pauseModeFailed == false && GameInfo.gameMode == GameMode.NoteInspector) {
                noteInspectorArrow.GetComponent<SpriteRenderer>().color = Color.red;
                pauseModeFailed = true;

                completedExerciseRange = songRange != null ? songRange.Clone() : new Privaria.Gateway.V1.AnnotationRange { AnnotationId = GameInfo.selectedSong.selectedAnnotation.Id };
                SetAnnotationRangeToFailedPlayEvent(completedExerciseRange, note.id);

                loadNextTime = Time.time + 1;
                loadNextExercise = true;
            }

            // The arrow turns green when the last note is hit and no late hit has occurred.
            if(pauseModeFailed == false && finishedNotes+1 >= notes.Length) {
                noteInspectorArrow.GetComponent<SpriteRenderer>().color = Color.green;
            }

            UpdateScoreControllerFromScoreType(scoreType);
            UpdateSpecialScoreFromNote(note, true);
            correctlyPlayedNotes.Add(note);
            cameraController.ShowHitAtIndex(note.lineNumber, TimingTextForScoreType(scoreType), PrivariaColorUtility.GetTimingColor(scoreType));
        } else {

            if(showComboCounter) {
                if(combo > comboMinLimit) {
                    comboCounter.AnimateRemoval();
                }
                combo = 0;
            }
            // Only show playline 'miss' when note is offscreen
            if(NoteIsOffscreen(note) && noteInspectorMode == false) {
                cameraController.ShowMissAtIndex(note.lineNumber);
            }
            scoreController.miss++;
        }

        finishedNotes++;

        // With shortNotes set, a run ends after more than a quarter of the notes. With 40 notes
        // that happens at the 11th.
        if(shortNotes && finishedNotes > notes.Length/4) {
            if(GameInfo.gameMode == GameMode.Normal && GameInfo.isPracticeMode == false) {
                GameOver();
            } else{
                RestartGame();
            }
            return;
        }
        
        // Once every note in the current group is finished, the camera moves to the next group.
        // After the last note, the play line is pushed far to the right so it passes the end.
        if(GameInfo.gameMode == GameMode.NoteInspector && finishedNotes >= nextNoteIndex) {
            
            // Last note is finished
            if(finishedNotes >= notes.Length) {
                // This will increment the magnitude counter, but hit the end (100ff) no matter what
                if (timeOffset < 1.0f)
                    pauseTimeSum += Mathf.Abs(timeOffset);
                else
                    pauseTimeSum += 1.0f;
                cameraController.MovePlayLinesToX(100000, true);
            } else {
                MoveCameraToNote(nextNoteIndex, true);
            }
        }
    }

    /// <summary>
    /// Offsets under 48 ms count as Great and under 96 ms as Good. Beyond that, a positive offset
    /// counts as Early and a negative one as Late.
    /// </summary>
    ScoreType ScoreTypeForMsFromPlayLine(int msFromPlayLine) {
        int absMs = Mathf.Abs(msFromPlayLine);
        if(absMs < 48) {
            return ScoreType.Great;
        }else if(absMs < 96) {
            return ScoreType.Good;
        }else{
            if(msFromPlayLine > 0) {
                return ScoreType.Early;
            } else {
                return ScoreType.Late;
            }
        }
    }

    /// <summary>
    /// Called once from SetGameOverInfo. Totals are counted over all notes here, while the matching
    /// scores were counted on each hit during play.
    /// </summary>
    void UpdateTotalScores() {
        foreach(Note[] noteList in chordNotesList) {
            scoreController.chords.total += 1;

            bool isChord = true;
            foreach(Note note in noteList) {
                if(!correctlyPlayedNotes.Contains(note)) {
                    isChord = false;
                }
            }
            if(isChord) {
                scoreController.chords.score += 1;
            }
        }

        foreach(Note note in notes) {
            UpdateSpecialScoreFromNote(note, false);
        }
    }

    /// <summary>
    /// An explicit slur type decides the technique. If it is unspecified but the note has a typed
    /// slur, the fret is compared with the previous fret on the same string: 5 followed by 7 counts
    /// as a hammer-on, and 7 followed by 5 as a pull-off. The note's own fret is then recorded for
    /// the next comparison.
    /// </summary>
    void UpdateSpecialScoreFromNote(Note note, bool hit) {
        switch (note.SlurActionType()) {
            case Privaria.Annotation.V1.SlurActionType.Hammer:
            if(hit) scoreController.hammerOns.score += 1;
            else scoreController.hammerOns.total += 1;
            break;
            case Privaria.Annotation.V1.SlurActionType.Pull:
            if(hit) scoreController.pullOffs.score += 1;
            else scoreController.pullOffs.total += 1;
            break;
            case Privaria.Annotation.V1.SlurActionType.Unspecified:
                // pull off and hammer on based on frets on the same string
                if(note.annotationNote != null && note.annotationNote.Technical.Slur != null && note.annotationNote.Technical.Slur.Type != Privaria.Annotation.V1.SlurType.Unspecified && prevFretOnString.ContainsKey(note.annotationNote.Technical.StringNumber)) {
                    if(prevFretOnString[note.annotationNote.Technical.StringNumber] < note.annotationNote.Technical.Fret) {
                        if(hit) scoreController.hammerOns.score += 1;
                        else scoreController.hammerOns.total += 1;
                    } else {
                        if(hit) scoreController.pullOffs.score += 1;
                        else scoreController.pullOffs.total += 1;
                    }
                }
                break;
        }

        if(note.IsSlide()) {
            if(hit) scoreController.slides.score += 1;
            else scoreController.slides.total += 1;
        }
        if(note.IsBend()) {
            if(hit) scoreController.bends.score += 1;
            else scoreController.bends.total += 1;
        }

        if(note.annotationNote != null) {
            prevFretOnString[note.annotationNote.Technical.StringNumber] = note.annotationNote.Technical.Fret;
        }
    }

    void UpdateScoreControllerFromScoreType(ScoreType scoreType) {
        // Every classified hit counts toward noteHits, including Early and Late.
        noteHits+=1;
        switch(scoreType) {
            case ScoreType.Great:
                scoreController.great += 1;
                break;
            case ScoreType.Good:
                scoreController.good += 1;
                break;
            case ScoreType.Early:
                scoreController.early += 1;
                break;
            case ScoreType.Late:
                scoreController.late += 1;
                break;
        }
    }

    string TimingTextForScoreType(ScoreType scoreType) {
        switch(scoreType) {
            case ScoreType.Great:
                return Localized.String("RESULT_GREAT", "GREAT");
            case ScoreType.Good:
                return Localized.String("RESULT_GOOD", "GOOD");
            case ScoreType.Early:
                return Localized.String("RESULT_EARLY", "EARLY");
            case ScoreType.Late:
                return Localized.String("RESULT_LATE", "LATE");
        }
        return Localized.String("RESULT_OK", "OK");
    }

    bool NoteIsOffscreen(Note note) {
        // Compares the middle of the note with the left screen edge, while FUpdate uses the note's
        // right end.
        var offset = note.transform.localPosition.x + note.width/2;
        var cameraX = cameraController.cameraX - screenWidth / 2;
        return offset < cameraX;
    }

    /// <summary>
    /// Pausing stops the clouds and particles. Resuming restarts them at the current speed
    /// percentage.
    /// </summary>
    public void SetBackgroundPaused(bool paused) {
        if(paused) {
            cloud.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            cloud2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            backgroundParticleSystem.Pause();
        }else{
            backgroundParticleSystem.Play();
            updateCloudSpeed();
        }
    }

    /// <summary>
    /// nextMetBeat is the beat-phase time of the next click, prevTp is the previous frame's phase
    /// time, and the starting values make the first frames behave as though no click was due.
    /// </summary>
    private float nextMetBeat = -10000;
    private float prevMetBeatLength = 1;
    private float prevTp = -1000;
    /// <summary>
    /// The delayed exercise load is checked before the pause test so it still fires while paused.
    /// Game time advances by the frame time scaled by speed. elapsedSeconds advances only in normal
    /// mode after the start is crossed; in note inspector mode it moves with each camera jump.
    /// </summary>
    void Update() {

        // Needed to avoid that the load of next exercise is triggered twice
        if(loadNextExercise && Time.time > loadNextTime) {
            loadNextExercise = false;
            LoadNextExercise(completedExerciseRange, false);
        }

        FUpdate();

        if (PauseMenu.GameIsPaused) {
            return;
        }

        var timeDelta = Time.deltaTime*(gameSpeedPercentage/100.0f);
        gameTime = gameTime + timeDelta;
        if (hasStarted && GameInfo.gameMode == GameMode.Normal) {
            elapsedSeconds = elapsedSeconds + timeDelta;
        }

        if(debugPlayKeys) {
            CheckForDebugInput();
        }
    }

    /// <summary>
    /// Both lags, scaled by speed, are added to the current time so clicks and the pulse run ahead
    /// of the scroll by 0.2 seconds at 100%.
    /// </summary>
    float inputLag = 0.15f;
    float outputLag = 0.05f;

    int latestAlpha = 100;
    int iter = 0;
    
    /// <summary>
    /// Spreads visibility checks over ten frames. Each frame looks at every tenth note and
    /// indicator, starting at iter % 10, so with 25 notes and iter 13 it checks 3, 13 and 23.
    /// During the first nine frames after a start or restart, every object is checked.
    /// </summary>
    void FUpdate() {
        if (PauseMenu.GameIsPaused) {
            return;
        }

        if(GameInfo.gameMode == GameMode.NoteInspector) {
            LayoutTooltipIfNeeded();
        }

        iter++;
        const int framesPerSweep = 10;
        int step = framesPerSweep;
        int o = iter;

        if(iter < 10) {
            o = 0;
            step = 1;
        }

        int n = o % framesPerSweep;
        while(n < notes.Length) {
            // A note is hidden once its right end is behind the left screen edge, and shown when
            // its left end comes within the right edge plus one second of travel.
            if(notes[n].transform.localPosition.x + notes[n].width
                < cameraController.cameraX - screenWidth / 2) {
                if(notes[n].isActive == true) {
                    notes[n].SetActive(false);
                }
            }else if( notes[n].transform.localPosition.x <
                cameraController.cameraX + screenWidth / 2
                + currentNoteSpeed*1
                && notes[n].isActive == false ) {
                notes[n].SetActive(true);
            }
            
            n+=step;
        }

        int b = o % framesPerSweep;
        while(b < beatIndicators.Length) {
            // Beat indicators use a margin of a whole screen width on both sides.
            if(beatIndicators[b].transform.localPosition.x
                < cameraController.cameraX - screenWidth*1) {
                if(beatIndicators[b].isActive == true) {
                    beatIndicators[b].SetActive(false);
                }
            }else if( beatIndicators[b].transform.localPosition.x <
                cameraController.cameraX + screenWidth*1
                + currentNoteSpeed*1
                && beatIndicators[b].isActive == false ) {
                beatIndicators[b].SetActive(true);
            }
            
            b+=step;
        }

        UpdateTimeline();
        UpdateProgressText();
        ChangePlayLineAlpha();

        if(GameInfo.gameMode == GameMode.Normal) {
            // x = 0 is the start of the first timed measure, so crossing it starts the clock.
            // Because currentNoteSpeed already contains the speed fraction, the result is seconds
            // at normal speed, which is the same unit Update adds.
            if(hasStarted == false && cameraController.playLineX > 0) {
                PrivariaLogger.Log("Cross Start!");

                hasStarted = true;
                elapsedSeconds = cameraController.playLineX / currentNoteSpeed * (gameSpeedPercentage / 100.0f);
            }

            if(notes == null) return;
        }

        // Practice runs pass at this score percentage.
        float passMark = 94.99f;

        if(finishedNotes >= notes.Length && !gameIsOver) {
            PrivariaLogger.Log("GAME OVER!");
            gameIsOver = true;
            refTime = gameTime;
        }

        // If all notes are done and allotted delay after last note has passed, call GameOver
        if(GameInfo.isPracticeMode) {
            // Practice mode waits endDelay of game time (scaled by speed) after the last note.
            if(gameIsOver && refTime + endDelay*(gameSpeedPercentage/100.0f) < gameTime && !hasCalledGameOver) {
                // The flag stops this block from running twice while the scene or exercise
                // changes.
                hasCalledGameOver = true;

                _canPause = false;
                float score = 0;
                if(maxScore == 0) {
                    score = 100;
                } else {
                    // This is the share of the per-note scores earned. A run with no scorable
                    // notes counts as 100.
                    score = this.score * 100 / maxScore;
                }

                if(GameInfo.isPracticeMode && GameInfo.gameMode == GameMode.Normal) {
                    Privaria.Gateway.V1.AnnotationResult annotationResult = new Privaria.Gateway.V1.AnnotationResult();
                    annotationResult.TempoPct = ExercisesHandlerSingleton.Instance.currentTempo;
                    annotationResult.OverallScore = Mathf.FloorToInt(score);
                    annotationResult.AnnotationId = GameInfo.selectedSong.selectedAnnotation.Id;
                    annotationResult.AnnotationRange = songRange;
                    ExercisesHandlerSingleton.Instance.FinishedExercise(ExercisesHandlerSingleton.Instance.currentExercise, annotationResult);

                    // A score under 89 moves the tempo by -3. Otherwise it is +3 when maxScore is
                    // above 3 and +1 when it is not. The new tempo is applied straight away.
                    if(score < 89) {
                        ExercisesHandlerSingleton.Instance.addToTempo(-3);
                    } else if(maxScore > 3) {
                        ExercisesHandlerSingleton.Instance.addToTempo(3);
                    } else {
                        ExercisesHandlerSingleton.Instance.addToTempo(1);
                    }
                    AdjustGameSpeed(ExercisesHandlerSingleton.Instance.currentTempo);
                }

                PrivariaLogger.Log("score: " + score + " (" + this.score + "/" + maxScore + ")");

                // A run passes on a score of at least 94.99, on having no scorable notes, or after
                // five repeated attempts. Otherwise the attempt counter goes up and the scene
                // reloads.
                if(maxScore == 0 || score >= passMark || ExercisesHandlerSingleton.Instance.iterations >= 5) {

                    ExercisesHandlerSingleton.Instance.iterations = 0;
                    if(GameInfo.gameMode == GameMode.Normal) {
                        ExercisesHandlerSingleton.Instance.IncrementProgressLocallyForAnnotation(GameInfo.selectedSong.selectedAnnotation.Id);
                    }

                    GameOver();
                } else {
                    ExercisesHandlerSingleton.Instance.iterations++;
                    ReloadGame();
                }
            }
        }else { //Should only care about gameIsOver if A) inspector bird has crossed the end OR B) it's not a practice game
            if (gameIsOver && refTime + endDelay*(gameSpeedPercentage/100.0f) < gameTime && !hasCalledGameOver) {
                _canPause = false;
                hasCalledGameOver = true;
                GameOver();
            }
        }
    }

    /// <summary>
    /// Finds the time since the latest tempo change, uses it for metronome clicks, and pulses the
    /// play line with the beat. A beat lasts (4/beatType) * (60/tempo) seconds, so 6/8 at 120 gives
    /// 0.25.
    /// </summary>
    void ChangePlayLineAlpha() {
        var currentTime = elapsedSeconds;
        if(currentTime < 0) {
            currentTime = cameraController.playLineX / currentNoteSpeed * (gameSpeedPercentage / 100.0f);
        }
        
        var roundTime = currentTime + (inputLag+outputLag) * gameSpeedPercentage / 100;
        
        if(tempoChanges == null || tempoChanges.Length == 0) {
            return;
        }

        TempoChange tempoChange = tempoChanges[0];

        for(var i = 0; i < tempoChanges.Length; i++) {
            if(tempoChanges[i].time <= roundTime) {
                tempoChange = tempoChanges[i];
            }
        }

        roundTime -= tempoChange.time;

        // Find new beats
        float beatLength = (4 / tempoChange.beatType)*(60 / tempoChange.tempo);

        if(roundTime < 0) {
            // Times before the first tempo change are moved forward by 100 bars to keep the phase
            // positive. With beats of 0.5 seconds in 4/4 that is 200 seconds.
            roundTime = 100f*beatLength*tempoChange.beats + roundTime;
        }

        var tp = roundTime;

        if(GameInfo.gameMode != GameMode.NoteInspector) {

            // A phase time smaller than last frame's means the time jumped back, for example after
            // a restart. The next beat is set again and a click plays. Otherwise, once nextMetBeat
            // has passed, the following beat is scheduled; the 10-second limit holds for any beat
            // shorter than that.
            if(prevTp > tp) {
                var needOffset = beatLength - tp % beatLength;
                nextMetBeat = tp + needOffset;

                if(GameInfo.isMetronome) {
                    if(prevMetBeatLength > beatLength) {
                        beatPointer.Play();
                    }
                    else {
                        beatPointer.Play();
                    }
                }
                prevMetBeatLength = beatLength;
            } else if(nextMetBeat < tp) {
                var timeToNextBeat = beatLength - tp % beatLength;
                // Time to switch to next!
                if(timeToNextBeat < 0.1f*100) { // Only if close enough
                    nextMetBeat=(tp + timeToNextBeat);
                    if(GameInfo.isMetronome) {
                        if(tp % (beatLength * tempoChange.beats) < beatLength) {
                            beatPointer.Play();
                        }else{
                            beatPointer.Play();
                        }
                    }
                }
            }
        }

        prevTp = tp;

        // The beat phase is mapped to -1..1, and the height 0.4 + 0.6 * o² is largest at beat
        // boundaries and 0.4 in the middle of a beat. A phase of 0.25 gives 0.55, and values above
        // 0.99 snap to 1.
        var o = ((tp - outputLag) % beatLength)/beatLength;
        o = (-0.5f + o) / 0.5f;

        var scale = playLinePulse.transform.localScale;
        var clampedO = 0.4f + (o*o)*0.6f;
        if(clampedO > 0.99) {
            clampedO = 1f;
        }
        scale.y = clampedO;

        playLinePulse.transform.localScale = scale;
    }

    /// <summary>
    /// Progress is elapsed time over calculatedDuration, held at 1 once it passes the end. In note
    /// inspector mode the time is first multiplied by the exercise tempo percentage, so 60 seconds
    /// at 50% counts as 30.
    /// </summary>
    void UpdateTimeline() {
        var elapsedTime = elapsedSeconds;
        if(elapsedTime < 0) {
            elapsedTime = cameraController.playLineX/currentNoteSpeed;
        }
        if(GameInfo.gameMode == GameMode.NoteInspector) {
            elapsedTime *= (ExercisesHandlerSingleton.Instance.currentExercise.exercise.Tempo / 100.0f);
        }

        if(timeline != null) {
            float progress = 0;
            if(elapsedTime > 0 && totalDuration > 0) {
                float duration = calculatedDuration;
                if(elapsedTime > duration) {
                    progress = 1; // to await end animation
                } else{
                    progress = elapsedTime / duration;
                }
            }
            timeline.MovePlayLineToProgress(progress);
        }
    }

    void UpdateProgressText() {
        var currentTime = elapsedSeconds;
        if(currentTime < 0) {
            currentTime = cameraController.playLineX/currentNoteSpeed;
        }

        if(GameInfo.gameMode == GameMode.NoteInspector) {
            currentTime *= (ExercisesHandlerSingleton.Instance.currentExercise.exercise.Tempo / 100.0f);
        }

        // Shows the current time smaller and raised, followed by the total length.
        progressText.text = string.Format("<voffset=0.3em><size=75%>{0}</size></voffset>/{1}", PrivariaStringFormatter.TimeToMinutesAndSeconds((int)currentTime, null), PrivariaStringFormatter.TimeToMinutesAndSeconds(totalDuration, null));
    }

    /// <summary>
    /// Submits note scores for non-practice runs and reloads the scene, so Start builds everything
    /// again from scratch.
    /// </summary>
    public void ReloadGame() {
        if(GameInfo.isPracticeMode == false) {
            APIClientSingleton.Instance.AddScore(GameInfo.selectedSong.selectedAnnotation.Id, noteScores, true);
            noteScores.Clear();
        }

        PrivariaSceneManager.LoadScene(PrivariaScene.Game);
    }

    /// <summary>
    /// Keyed by note id; a note judged twice keeps only its latest score.
    /// </summary>
    private Dictionary<string, float> noteScores = new Dictionary<string, float>();
    private List<Tuple<string, float>> noteExpectedPlayTimes = new List<Tuple<string, float>>();
    private Dictionary<string, float> notePlayTimes = new Dictionary<string, float>();

    /// <summary>
    /// Restarts without reloading the scene. Notes stay laid out and are only reset and hidden.
    /// PostScoreIfNeeded runs before hasPlayedWithDifferentTempo is cleared, so it still sees this
    /// run's flag. Setting iter to 0 makes the next frames check every object again.
    /// </summary>
    public void RestartGame() {
        if(GameInfo.isPracticeMode == false) {
            APIClientSingleton.Instance.AddScore(GameInfo.selectedSong.selectedAnnotation.Id, noteScores, true);
            noteScores.Clear();
        }

        startPlayLinePos = -1; // So it will update on play
        pauseTimeSum = 0;
        PostScoreIfNeeded();

        noteInspectorArrow.GetComponent<SpriteRenderer>().color = Color.white;
        pauseModeFailed = false;

        // The notes stay laid out, so their expected times are kept; only the play times start over.
        notePlayTimes = new Dictionary<string, float>();
        correctlyPlayedNotes.Clear();
        audioController.Reset();
        cameraController.RestartCamera();
        gameTime = 0;
        refTime = 0;
        currentNoteIndex = 0;
        nextNoteIndex = 0;
        score = 0;
        finishedNotes = 0;
        combo = 0;
        hasStarted = false;
        gameIsOver = false;
        _canPause = true;
        hasCalledGameOver = false;
        hasPlayedWithDifferentTempo = false;
        noteHits = 0;
        comboCounter.Reset();
        scoreController.ResetValues();

        foreach(Note n in notes) {
            n.ResetState();
            n.SetActive(false);
        }

        if(GameInfo.gameMode == GameMode.NoteInspector) {
            MoveCameraToNote(0, false);
            MoveCameraToNote(0, true);
        } else {
            MoveCameraToStart();
        }

        timeline.LayoutFromSong(song);
        iter = 0;
    }

    void CheckForDebugInput() {
        // Only in note inspector mode: pressing x marks the current group as played with a 0 ms
        // offset.
        if(GameInfo.gameMode != GameMode.NoteInspector) return;

        if(Input.GetKeyDown("x")) {
            int min = currentNoteIndex;
            int nextMax = nextNoteIndex;
            if(min == nextMax) {
                notes[min].OnPlayed(0);
            } else {
                for(int i = min; i < nextMax; i++) {
                    notes[i].OnPlayed(0);
                }
            }
        }
    }

    float GetDurationFromMusicSheet(Privaria.Annotation.V1.MusicSheet song) {
        float calculatedDuration = 0;

        for(int r = 0; r < song.Rehearsals.Count; ++r) {
            for(int m = 0; m < song.Rehearsals[r].Measures.Count; ++m) {
                Privaria.Annotation.V1.Measure measure = song.Rehearsals[r].Measures[m];
                if(measure.Tempo > 0 && measure.Number >= 0) {
                    // For example, 3/4 at tempo 90 lasts 4 * 0.75 * (60/90) = 2 seconds. Marked
                    // rests are skipped, so the duration matches the shortened layout.
                    float measureDuration = 4 * ((float)measure.Beats / (float)measure.BeatType) * (60f / measure.Tempo);
                    calculatedDuration += measureDuration;
                }
            }
        }

        return calculatedDuration;
    }

    private void SetGameOverInfo() {
        GameScoreInfo gameScoreInfo = new GameScoreInfo(Mathf.FloorToInt(this.score), notes.Length);
        // Totals have to be added to scoreController before the game over info copies its
        // counters.
        UpdateTotalScores();
        GameInfo.gameOverInfo = new GameOverInfo(ScorePercentage(), scoreController.maxCombo, scoreController.great, scoreController.good, scoreController.early, scoreController.late, scoreController.miss, scoreController.chords, scoreController.hammerOns, scoreController.pullOffs, scoreController.slides, scoreController.bends, gameScoreInfo);
    }

    /// <summary>
    /// Scales the note scores down by how much of the run was spent paused. For example, 20 seconds
    /// played plus 5 seconds paused gives a ratio of 1.25, so each score is multiplied by 0.8. It
    /// then asks for the next exercise, using the given range or songRange if none is given, and
    /// shows an error popup if none is found.
    /// </summary>
    void LoadNextExercise(Privaria.Gateway.V1.AnnotationRange range = null, bool isSuccess = true) {
        // Submitting note scores
        var rangeUsed = songRange;
        // If we were playing another exercise than the full annotation
        if(range != null) {
            rangeUsed = range;
        }

        // Weight percentages based on ratio of end time and pause time
        var effectiveDuration = (cameraController.playLineX - startPlayLinePos)/currentNoteSpeed;
        var totalDuration = effectiveDuration + pauseTimeSum;
        var ratio = totalDuration/effectiveDuration;
        Dictionary<string, float> scores = new Dictionary<string, float>();

        foreach(KeyValuePair<string, float> keyValue in noteScores) {
            scores[keyValue.Key] = keyValue.Value/ratio;
        }
        
        APIClientSingleton.Instance.AddScore(GameInfo.selectedSong.selectedAnnotation.Id, scores, false);

        noteScores.Clear();

        pauseMenu.ShowLoadingView();
        
        ExercisesHandlerSingleton.Instance.PlayNextExercise((found) => {
            pauseMenu.HideLoadingView();
            if(!found) {
                pauseMenu.ShowErrorPopup();
            }
        }, rangeUsed, isSuccess);
    }

    public void OnErrorViewPressedRetry() {
        pauseMenu.HideErrorPopup();
        // A retry uses the default range and counts as a success.
        LoadNextExercise(null, true);
    }

    public void OnErrorViewPressedCancel() {
        pauseMenu.Exit();
    }
}
