/*
 * Runs a guitar tuner screen. At Start it measures the visible world area from the camera and
 * sizes and places the tuner area, grid, needle, symbols and texts from it. It then either shows
 * the tutorial intro or asks for microphone permission and starts the audio controller's
 * microphone. The audio controller calls OnReceivedTunerData or OnReceivedEmptyTunerData, and
 * readings that get through are debounced, smoothed and shown by UpdateUIWithTunerData, which also
 * scores each string. A string that scores 30 is marked in tune on its TunerNote, and once all six
 * are in tune an event is logged and, in the tutorial, a completion popup opens.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Signature for backButtonAction; when one is assigned, OnBackButtonPressed calls it instead of
/// loading the tuner's return scene.
/// </summary>
public delegate void TunerBackButtonPressed();

public class TunerController : MonoBehaviour {
    [SerializeField]
    private Camera sceneCamera;
    [SerializeField]
    private SpriteObject backgroundImage;
    [SerializeField]
    private SpriteObject gridImage;
    [SerializeField]
    private GameObject tunerArea;
    [SerializeField]
    private FilterButton autoButton;
    [SerializeField]
    private GameObject[] strings;
    [SerializeField]
    private TunerNote[] tunerNotes;
    [SerializeField]
    private SpriteObject guitarFrame;
    [SerializeField]
    private float guitarWidthPercentage;
    [SerializeField]
    private float guitarHeightPercentage;
    [SerializeField]
    private float stringOuterPaddingPercentage;
    [SerializeField]
    private float needleHeightPercentage;
    [SerializeField]
    private TextMeshPro autoText;
    [SerializeField]
    private TextMeshPro activeNoteText;
    [SerializeField]
    private TextMeshPro okText;
    [SerializeField]
    private SpriteObject baseNeedle;
    [SerializeField]
    private SpriteObject needle;
    [SerializeField]
    private TextMeshPro flatSymbol;
    [SerializeField]
    private TextMeshPro sharpSymbol;
    [SerializeField]
    private GameObject particles;
    [SerializeField]
    private TunerTracerHead tracerHead;
    [SerializeField]
    private TextMeshPro needleLimitText;
    [SerializeField]
    private PrivariaPopup introPopup;
    [SerializeField]
    private PrivariaPopup tuningCompletePopup;
    [SerializeField]
    private GameObject helpSlides;
    [SerializeField]
    private GameObject tuningHelperOverlay;
    [SerializeField]
    private TextMeshProUGUI stringsInTuneText;
    [SerializeField]
    private TextMeshPro encouragePlayText;
    [SerializeField]
    private PermissionsPopup permissionsPopup;

    // Alternative back button action for the tuner.
    public TunerBackButtonPressed backButtonAction;

    private float screenHeight;
    private float screenWidth;

    /// <summary>
    /// Centre and size of the tuner area in local coordinates, set by LayoutTunerArea; the later
    /// layout steps and both needle limits are derived from them.
    /// </summary>
    private Vector2 tunerAreaPosition;
    private Vector2 tunerAreaSize;

    /// <summary>
    /// Set in Start: needleXLimit clamps the needle's offset, and flatSharpXLimit is the offset
    /// that NeedleXFromCents gives for 100 cents, where the flat and sharp symbols are placed.
    /// </summary>
    private float needleXLimit;
    private float flatSharpXLimit;

    [SerializeField]
    private Color inTuneColor = Color.green;

    /// <summary>
    /// A reading whose absolute cents, truncated to an int, is at most this raises the string's
    /// score, and readings beyond it show the too low or too high label.
    /// </summary>
    private int centsThreshold = 6;
    private bool autoModeIsOn = true;
    /// <summary>
    /// Identifiers of strings that have reached in tune in this scene; nothing removes entries, so
    /// the count only grows and each string's event is logged once.
    /// </summary>
    private List<string> tunedStrings = new List<string>();
    /// <summary>
    /// Per-string score, indexed like tunerNotes; UpdateNoteScores changes it, 30 or more marks the
    /// string in tune and -50 (the floor) marks it out of tune.
    /// </summary>
    private int[] noteScores = new int[6];

    /// <summary>
    /// Counts empty callbacks since the last accepted reading; starting above 10 lets the very
    /// first empty callback clear the display at once.
    /// </summary>
    private int emptyCount = 100;
    private string prevNote = "";

    /// <summary>
    /// Latched once all strings are in tune, so the completion event and popup happen only once per
    /// scene.
    /// </summary>
    private bool hasTunedAllStrings = false;

    private int fadeEncouragePlayTextCounter = 0;

    private bool microphonePermissionIsDenied = false;

    /// <summary>
    /// In manual mode, the only string whose readings reach the display; it stays assigned after
    /// switching to auto so turning auto off again restores it.
    /// </summary>
    private TunerNote selectedNote;

    private AudioController audioController;

    /// <summary>
    /// One-shot flags so the help and first-tuner-data events are each logged once per scene.
    /// </summary>
    private bool didPressHelpSlidesOnce = false;
    private bool hasReceivedTunerData = false;

    private void Awake() {
        // Sets the screen dim timeout for as long as the tuner scene runs.
        Screen.sleepTimeout = GameInfo.tunerDimTime;

        // Prefers the shared audio controller, falling back to one on this GameObject; either way
        // it gets a reference back to this tuner so it can deliver readings.
        if (GameInfo.audioController != null) {
            audioController = GameInfo.audioController;
        }
        else {
            audioController = GetComponent<AudioController>();
        }

        audioController.tunerController = this;
        audioController.enableTuner = true;
    }

    private void Start() {
        autoButton.SetSelected(autoModeIsOn);

        // Layout order matters: the tuner area must be sized before the needles, the needle and
        // both limits before the symbols, and the grid and needle before the texts, since each
        // step reads positions set by the previous ones.
        GetScreenHeightAndWidth();

        LayoutTunerArea();
        LayoutBackgroundImage();
        LayoutNeedles();

        // Limit both the tracerhead and needle using the same distance so they line-up nicely.
        needleXLimit = (tunerAreaSize.x) / 2.0f - tracerHead.totalWidth / 2;

        // Need to adjust this so the flat and sharp match the cents representation correctly.
        flatSharpXLimit = (tunerAreaSize.x) / 2.0f * 0.8f;

        LayoutMusicSymbols();
        LayoutTunerTexts();
        LayoutEncouragePlayText();

        // In the tutorial the microphone is not requested here; OnIntroPopupClosed starts it after
        // the intro popup is dismissed.
        if (TutorialInfo.isShowingTutorial) {
            introPopup.Show();
            introPopup.hideEventName = "tutorial_tuner_close_info_pupup";
            UpdateInTuneText();
            tuningHelperOverlay.SetActive(true);
        }
        else {
            tuningHelperOverlay.SetActive(false);

            StartCoroutine(StartMicrophone());
        }
    }

    private IEnumerator StartMicrophone() {
        const CalvoNia.Type permissionType = CalvoNia.Type.Microphone;

        // Waits for the permission request to finish before checking whether it was granted.
        yield return PermissionsHandler.RequestPermission(permissionType);

        if (PermissionsHandler.HasPermission(permissionType)) {
            audioController.StartMicrophone();
        } else {
            // Remembering the denial lets OnApplicationFocus start the microphone if the
            // permission is granted while the app is in the background.
            microphonePermissionIsDenied = true;

            permissionsPopup.ShowWithPermissionType(permissionType, Localized.String("MICROPHONE_PERMISSION_TUNER"));
        }
    }

    private void OnApplicationFocus(bool focusStatus) {
        // Only on Android, and only after an earlier denial, is permission re-checked when the app
        // regains focus; the flag is cleared first so this fires once.
        if (focusStatus && microphonePermissionIsDenied) {
            if (DeviceInfo.isAndroid) {
                if (PermissionsHandler.HasPermission(CalvoNia.Type.Microphone)) {
                    microphonePermissionIsDenied = false;

                    StartCoroutine(StartMicrophone());
                }
            }
        }
    }

    /// <summary>
    /// Measures the visible world width and height by placing the camera at its local origin,
    /// reading the viewport corners and adding their absolute coordinates, then restoring the
    /// camera.
    /// </summary>
    private void GetScreenHeightAndWidth() {
        // Get screen size so things can adapt
        Vector3 cameraPosition = sceneCamera.transform.position;
        sceneCamera.transform.localPosition = new Vector3(0f, 0f, 0f);
        Vector3 bottomLeft = sceneCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
        Vector3 topRight = sceneCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
        sceneCamera.transform.localPosition = cameraPosition;

        screenHeight = Mathf.Abs(topRight.y) + Mathf.Abs(bottomLeft.y);
        screenWidth = Mathf.Abs(topRight.x) + Mathf.Abs(bottomLeft.x);
    }

    private void LayoutTunerArea() {
        // The area leaves 25% of the screen width on the left and 7% on the right; for a width of
        // 10 that gives width 6.8 centred at x = -5 + 2.5 + 3.4 = 0.9.
        float paddingLeft = screenWidth * 0.25f;
        float paddingRight = screenWidth * 0.07f;
        float width = (screenWidth) - paddingLeft - paddingRight;
        float height = screenHeight;
        float x = -(screenWidth) / 2f + paddingLeft + width / 2f;

        tunerArea.transform.localScale = new Vector3(width, height, tunerArea.transform.localScale.z);
        tunerArea.transform.localPosition = new Vector3(x, 0f, tunerArea.transform.localPosition.z);

        tunerAreaSize = new Vector2(width, height);
        tunerAreaPosition = new Vector2(x, 0f);

        // The grid spans the area's width and the bottom 71% of its height, aligned to the bottom
        // edge.
        gridImage.SetSize(new Vector2(width, height * 0.71f));
        gridImage.localPosition = new Vector3(tunerAreaPosition.x, -(height) / 2f + gridImage.actualHeight / 2f, gridImage.localPosition.z);
    }

    private void LayoutBackgroundImage() {
        backgroundImage.SetSize(new Vector2(screenWidth, screenHeight));
    }

    private void LayoutNeedles() {
        // Needle width is 0.3% of screen width and its height is needleHeightPercentage percent of
        // screen height; both needles stand on the bottom edge, just right of the area's centre.
        float needleWidth = screenWidth * 0.003f;
        float needleHeight = screenHeight * (needleHeightPercentage / 100);

        baseNeedle.SetWidth(needleWidth);
        baseNeedle.SetHeight(needleHeight);
        needle.SetWidth(needleWidth);
        needle.SetHeight(needleHeight);

        Vector3 pos = baseNeedle.localPosition;
        pos.x = tunerAreaPosition.x + baseNeedle.actualWidth / 2f;
        pos.y = -(screenHeight) / 2f + baseNeedle.actualHeight / 2f;
        baseNeedle.localPosition = pos;
        needle.localPosition = pos;

        // The tracer head sits directly on top of the needle; the needle stays hidden until a
        // matching note arrives.
        pos.y = needle.localPosition.y + needle.actualHeight / 2 + tracerHead.totalHeight / 2;
        tracerHead.transform.localPosition = pos;

        SetNeedleActive(false);
    }

    private void LayoutMusicSymbols() {
        // Both symbols sit 29% of the screen height below the top, at plus and minus
        // flatSharpXLimit from the base needle, so they mark 100 cents flat and sharp.
        float y = screenHeight / 2.0f - screenHeight * 0.29f;

        flatSymbol.transform.localPosition = new Vector3(baseNeedle.localPosition.x - flatSharpXLimit, y + flatSymbol.rectTransform.rect.height / 2.0f, flatSymbol.transform.localPosition.z);
        sharpSymbol.transform.localPosition = new Vector3(baseNeedle.localPosition.x + flatSharpXLimit, y + sharpSymbol.rectTransform.rect.height / 2.0f, sharpSymbol.transform.localPosition.z);
    }

    private void LayoutTunerTexts() {
        // The text band starts 2% of screen height above the grid and ends 2% below the top of the
        // screen; auto text and note text share that spot because ShowActiveNoteText shows only
        // one of them.
        float top = gridImage.transform.localPosition.y + gridImage.actualHeight / 2.0f + (screenHeight) / 2.0f * 0.04f;
        float height = (screenHeight) / 2.0f * 0.96f - top;

        autoText.transform.localPosition = new Vector3(baseNeedle.localPosition.x, top + height / 2.0f, autoText.transform.localPosition.z);
        autoText.rectTransform.sizeDelta = new Vector2(autoText.rectTransform.sizeDelta.x, height);

        activeNoteText.transform.localPosition = new Vector3(baseNeedle.localPosition.x, top + height / 2.0f, activeNoteText.transform.localPosition.z);
        activeNoteText.rectTransform.sizeDelta = new Vector2(activeNoteText.rectTransform.sizeDelta.x, height);

        this.needleLimitText.transform.localPosition = new Vector3(this.needleLimitText.transform.localPosition.x, -this.screenHeight * 0.2f, this.needleLimitText.transform.localPosition.z);
        this.okText.transform.localPosition = new Vector3(this.baseNeedle.localPosition.x, this.screenHeight / 2.0f - this.screenHeight * 0.28f, this.okText.transform.localPosition.z);
    }

    private void LayoutEncouragePlayText() {
        // The encourage-to-play text exists only during the tutorial; FadeEncourageText fades it
        // once correct notes arrive.
        if (TutorialInfo.isShowingTutorial) {
            encouragePlayText.gameObject.SetActive(true);

            float bottom = -(this.screenHeight) * 0.5f * 0.6f;
            this.encouragePlayText.transform.localPosition = new Vector3(this.baseNeedle.localPosition.x, bottom + this.encouragePlayText.transform.localScale.x / 2.0f, this.encouragePlayText.transform.localPosition.z);
        }
        else {
            encouragePlayText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pressing a different string, or any string while in auto mode, selects it and switches to
    /// manual mode; pressing the already selected string in manual mode deselects it and returns to
    /// auto mode.
    /// </summary>
    public void OnNotePressed(TunerNote note) {
        if (note != selectedNote || autoModeIsOn) {
            if (selectedNote != null) {
                selectedNote.selected = false;
                SetNoteHighlighted(selectedNote, false);
            }

            selectedNote = note;
            note.selected = true;
            SetNoteHighlighted(selectedNote, true);
            activeNoteText.text = note.identifier;
            ShowActiveNoteText(true);

            autoModeIsOn = false;

            UpdateAutoButton();

            PrivariaFirebase.LogEvent("tuner_selected_string", "string", note.identifier);
        }
        else {
            selectedNote.selected = false;
            SetNoteHighlighted(selectedNote, false);
            selectedNote = null;

            ShowActiveNoteText(false);

            autoModeIsOn = true;

            UpdateAutoButton();
        }
    }

    public void OnBackButtonPressed() {
        if (backButtonAction != null) {
            PrivariaLogger.Log("Back button action");
            backButtonAction();
        } else {
            PrivariaSceneManager.LoadScene(TunerInfo.tunerReturnScene);
        }
    }

    /// <summary>
    /// Turning auto on removes every highlight but keeps selectedNote; turning it off with nothing
    /// selected picks the first string, so manual mode always has a target.
    /// </summary>
    public void OnAutoButtonPressed() {
        autoModeIsOn = !autoModeIsOn;
        autoButton.SetSelected(autoModeIsOn);
        PrivariaFirebase.LogEvent(autoModeIsOn ? "tuner_toggle_auto_on" : "tuner_toggle_auto_off");

        if (autoModeIsOn) {
            foreach (TunerNote t in this.tunerNotes) {
                SetNoteHighlighted(t, false);
            }
        }

        if (!autoModeIsOn && selectedNote == null) {
            selectedNote = this.tunerNotes[0];
        }

        if (selectedNote) {
            activeNoteText.text = selectedNote.identifier;
            selectedNote.selected = !autoModeIsOn;
            SetNoteHighlighted(selectedNote, !autoModeIsOn);
        }

        ShowActiveNoteText(!autoModeIsOn);
    }

    public void OnHelpButtonPressed() {
        if (!didPressHelpSlidesOnce) {
            didPressHelpSlidesOnce = true;

            PrivariaFirebase.LogEvent("tutorial_tuner_help");
        }

        helpSlides.SetActive(true);
    }

    public void OnCloseSlidesButtonPressed() {
        helpSlides.SetActive(false);
    }

    /// <summary>
    /// Ends the tutorial, which saves the shown flag and swaps notifications, before starting the
    /// next exercise.
    /// </summary>
    public void OnTuningCompleteButtonPressed() {
        PrivariaLogger.Log("START PRACTICE");
        TutorialInfo.FinishedShowingTutorial();

        ExercisesHandlerSingleton.Instance.PlayNextExercise(null, null, false);
    }

    public void OnIntroPopupClosed() {
        introPopup.Hide();

        StartCoroutine(StartMicrophone());
    }

    public string OnReceivedTunerData(double frequency, double amplitude, double cents, string closestNoteName) {
        // Logs the tutorial's first-reading event once per scene.
        if (!hasReceivedTunerData && TutorialInfo.isShowingTutorial) {
            hasReceivedTunerData = true;

            PrivariaFirebase.LogEvent("tutorial_received_tuner_data");
        }

        string closestNote = closestNoteName;

        // In manual mode, readings for other strings are dropped without touching the display or
        // emptyCount, and the selected string's identifier is returned; in auto mode every reading
        // is shown and an empty string is returned.
        if (autoModeIsOn == false && this.selectedNote != null) {
            if (this.selectedNote.identifier == closestNoteName) {
                this.UpdateUIWithTunerData(closestNote, amplitude, cents);
            }

            return this.selectedNote.identifier;
        }

        this.UpdateUIWithTunerData(closestNote, amplitude, cents);

        return "";
    }

    public void OnReceivedEmptyTunerData() {
        // Only after more than ten empty callbacks in a row is an empty reading sent on, which
        // then passes the note-change debounce; from a shown note the display clears on the 20th
        // consecutive empty callback.
        this.emptyCount++;
        if (this.emptyCount > 10) {
            UpdateUIWithTunerData("", 0, 0);
        }
    }

    /// <summary>
    /// Each call subtracts a growing step (counter/500) from the alpha, so from full opacity the
    /// text reaches zero alpha on the 32nd call, since 31 calls remove 0.992 and 32 remove 1.056.
    /// </summary>
    private void FadeEncourageText() {
        if (fadeEncouragePlayTextCounter < 500) {
            fadeEncouragePlayTextCounter++;

            Color encourageTextColor = encouragePlayText.color;
            encourageTextColor.a -= (((float) fadeEncouragePlayTextCounter) / 500.0f);
            encouragePlayText.color = encourageTextColor;
        }
    }

    /// <summary>
    /// Debounce counter and smoothed cents shared across calls of UpdateUIWithTunerData.
    /// </summary>
    private int newNoteCount = 0;
    double prevCents = 0;
    private void UpdateUIWithTunerData(string closestNote, double amplitude, double cents) {
        // A note different from the last accepted one is ignored until ten such readings have
        // arrived; any reading of the current note resets the count, so brief jumps between notes
        // don't flicker the display.
        if (prevNote != closestNote){
            newNoteCount++;
            if (newNoteCount < 10) { 
                return;
            }
            this.newNoteCount = 0;
        } else {
            this.newNoteCount = 0;
        }
        
        this.emptyCount = 0;
        this.prevNote = closestNote;
        
        
        // Smooths cents by moving a quarter of the way toward the new reading: from 0, two
        // readings of 40 give 10 and then 17.5.
        cents = prevCents + ((cents - prevCents) / 4.0);
        prevCents = cents;
    
        
        // The needle is coloured before SetNeedleActive, so the particle alpha chosen by activity
        // is the one that stays; the needle is hidden here and shown again only for a matching
        // string.
        MoveNeedle(NeedleXFromCents(cents));
        SetNeedleColor(NeedleColorFromCents(cents));
        SetNeedleActive(false);
        SetNeedleLimitTextActive(false);
        this.tracerHead.SetText(TracerStringFromCents(cents));

        bool selectedNoteIsAllowed = this.selectedNote != null && autoModeIsOn == false;
        bool didReceiveCorrectNote = false;
        bool isInTune = false;

        for (var i = 0; i < this.tunerNotes.Length; ++i) {
            TunerNote aNote = this.tunerNotes[i];

            // For the string matching the reading, the score is updated and the needle shown
            // unless another string is selected in manual mode; other strings lose their score
            // unless still in tune, and only the selected one in manual mode keeps its highlight.
            if (aNote.identifier == closestNote) {
                if (selectedNoteIsAllowed == true && aNote != this.selectedNote) {
                    didReceiveCorrectNote = false;

                    SetNeedleActive(false);
                    SetNoteHighlighted(aNote, false);
                }
                else {
                    FadeEncourageText();
                    didReceiveCorrectNote = true;
                    SetNeedleActive(true);
                    this.activeNoteText.text = aNote.identifier;

                    UpdateNoteScores(i, cents);

                    // With a score of 30 or more the string is marked in tune; at the -50 floor it
                    // is marked out of tune but still highlighted.
                    if (this.noteScores[i] >= 30) {
                        isInTune = true;
                        SetNoteInTune(aNote);
                    }
                    else {
                        if (this.noteScores[i] <= -50) {
                            SetNoteOutOfTune(aNote);
                        }
                        SetNoteHighlighted(aNote, true);
                    }

                    // The score drives the note text size: 15 gives 0.5 and a font size of 15.5.
                    float fontScale = ((float) noteScores[i]) / 30.0f;
                    UpdateActiveNoteTextFont(fontScale);
                }
            }
            else if (aNote != this.selectedNote || this.autoModeIsOn == true) {
                if (aNote.inTune == false) {
                    this.noteScores[i] = 0;
                }

                SetNoteHighlighted(aNote, false);
            }
            else {
                if (aNote.inTune == false) {
                    this.noteScores[i] = 0;
                }
            }

            // isInTune only ever turns true within the loop, so after the loop these show whether
            // the matched string is in tune.
            this.activeNoteText.color = isInTune? this.inTuneColor : Color.white;
            this.okText.gameObject.SetActive(isInTune);
        }

        if (didReceiveCorrectNote || selectedNoteIsAllowed) {
            ShowActiveNoteText(true);
        }
        else {
            ShowActiveNoteText(false);
        }

        // The too low or too high label appears only for an accepted string; it was hidden above,
        // so within the threshold it stays hidden.
        if (didReceiveCorrectNote) {
            ShowNeedleLimitTextIfNeeded(cents);
        }
    }

    /// <summary>
    /// Shows either the active note text or the auto text, never both.
    /// </summary>
    private void ShowActiveNoteText(bool show) {
        activeNoteText.gameObject.SetActive(show);
        autoText.gameObject.SetActive(!show);
    }

    private void UpdateAutoButton() {
        autoButton.SetSelected(autoModeIsOn);
    }

    private string TracerStringFromCents(double cents) {
        // Rounds up, clamps to ±999 and prefixes positive values with a plus: 2.1 gives "+3", -3.4
        // gives "-3" and -0.5 gives "0".
        int roundedValue = Mathf.CeilToInt((float)cents);
        if (roundedValue < -999) {
            roundedValue = -999;
        }
        else if (roundedValue > 999) {
            roundedValue = 999;
        }

        var roundedString = roundedValue.ToString();

        if (roundedValue > 0) {
            roundedString = roundedString.Insert(0, "+");
        }

        return roundedString;
    }

    private void UpdateActiveNoteTextFont(float fontScale) {
        // Clamps to 0..1 and squares it, so the font size runs from 13 to 23 and grows slowly for
        // low scores.
        if (fontScale < 0) {
            fontScale = 0;
        }
        else if (fontScale > 1) {
            fontScale = 1;
        }

        fontScale *= fontScale;

        this.activeNoteText.fontSize = 13 + fontScale * 10;
    }

    private void UpdateNoteScores(int index, double cents) {

        // Each reading within 60 cents costs 4 points and one within the threshold then adds 6
        // (while below 45), netting +2, so a string climbs from 0 to 30 in 15 close readings; at
        // 20 cents it falls to -50 in 13 readings, and beyond 60 cents the score is unchanged.
        if (System.Math.Abs(cents) < 60) {
            this.noteScores[index] -= 4;
        }

        if ((int) System.Math.Abs(cents) <= this.centsThreshold) {
            if (this.noteScores[index] < 45) this.noteScores[index] += 6;

            // A close reading never leaves the score negative, so a string coming back into tune
            // starts from 0 instead of climbing back from below.
            if (this.noteScores[index] < 0) {
                this.noteScores[index] = 0;
            }
        }

        if (noteScores[index] < -50) {
            this.noteScores[index] = -50;
        }
    }

    private void SetNoteHighlighted(TunerNote note, bool highlight) {
        note.SetHighlighted(highlight);
    }

    private void SetNoteOutOfTune(TunerNote note) {
        note.SetOutOfTune();

        this.UpdateInTuneText();
    }

    private void SetNoteInTune(TunerNote note) {

        // Logs the in-tune event only the first time each identifier gets there.
        if (tunedStrings.Contains(note.identifier) == false) {
            PrivariaFirebase.LogEvent("tuner_string_in_tune", "string", note.identifier);

            if (TutorialInfo.isShowingTutorial) {
                PrivariaFirebase.LogEvent("tutorial_tuner_string_in_tune", "string", note.identifier);
            }

            this.tunedStrings.Add(note.identifier);
        }

        // inTune is only refreshed in TunerNote's FixedUpdate, so a string just marked here may
        // not count as in tune in the text or the all-strings check until the next fixed step.
        note.SetInTune();
        note.SetColor(this.inTuneColor);

        this.UpdateInTuneText();
        this.CheckForHasTunedAllNotes();
    }

    private void UpdateInTuneText() {
        if (TutorialInfo.isShowingTutorial) {
            // Counts strings currently in tune, shown against a fixed total of six.
            TunerNote[] inTuneNotes = this.tunerNotes.Where(n => n.inTune == true).ToArray();

            stringsInTuneText.text = (string.Format("<color=#38E49E>{0}</color>/6", inTuneNotes.Length));
        }
    }

    private void CheckForHasTunedAllNotes() {
        // Requires six distinct strings to have been tuned at some point and every string to be in
        // tune right now.
        if (tunedStrings.Count == 6 && hasTunedAllStrings == false) {
            foreach (TunerNote t in this.tunerNotes) {
                if (t.inTune == false) {
                    return;
                }
            }

            PrivariaFirebase.LogEvent("tuner_all_strings_in_tune");
            hasTunedAllStrings = true;

            if (TutorialInfo.isShowingTutorial) {
                PrivariaFirebase.LogEvent("tutorial_tuner_all_strings_in_tune");

                tuningCompletePopup.hideEventName = "tutorial_tuner_close_completed_pupup";
                tuningCompletePopup.Show();
            }
        }
    }

    private void MoveNeedle(float x) {
        // The needle is placed two units lower in z than the base needle, and the tracer head
        // follows it in x and z.
        this.needle.localPosition = new Vector3(this.baseNeedle.localPosition.x + x, this.needle.transform.localPosition.y, this.baseNeedle.transform.localPosition.z - 2);
        
        this.tracerHead.transform.localPosition = new Vector3(this.baseNeedle.localPosition.x + x, this.tracerHead.transform.localPosition.y, this.needle.transform.localPosition.z );

        // The particle object stays above the base needle at the tracer head's height minus 0.5;
        // only the emitter shape is shifted by x, divided by the object's scale to convert into
        // its local space, so particles follow the needle.
        Vector3 positionAboveNeedle = this.baseNeedle.localPosition;
        positionAboveNeedle.y = this.tracerHead.transform.localPosition.y - .5f;
        positionAboveNeedle.z = this.tracerHead.transform.localPosition.z;
        this.particles.transform.localPosition = positionAboveNeedle;

        Vector3 shapePos = this.particles.GetComponent<ParticleSystem>().shape.position;
        shapePos.x = x / this.particles.transform.localScale.x;

        var psShape = this.particles.GetComponent<ParticleSystem>().shape;
        psShape.position = shapePos;
    }

    private Color NeedleColorFromCents(double cents) {
        // Colour fades from (56, 228, 158)/255 at 0 cents to full red with no green or blue at 30
        // cents or more; at 15 cents green is 114/255.
        float colorValue = Mathf.Abs((float)cents) / 30;
        colorValue = colorValue > 1 ? 1 : colorValue;

        return new Color((colorValue + 56f / 255f), (( 1 - colorValue) * 228f / 255f), ((1 - colorValue) * 158f / 255), 1);
    }

    private float NeedleXFromCents(double cents) {
        // Maps 100 cents to flatSharpXLimit and clamps to ±needleXLimit: with an area width of 6.8
        // and a tracer width of 0.4 the limits are 2.72 and 3.2, so 50 cents gives 1.36 and 150
        // cents is clamped from 4.08 to 3.2.
        double centsFactor = cents * 0.01;
        float r = (float)centsFactor * this.flatSharpXLimit;

        if (r < -this.needleXLimit) {
            r = -this.needleXLimit;
        }
        else if (r >  this.needleXLimit) {
            r = this.needleXLimit;
        }

        return r;
    }

    private void SetNeedleColor(Color color) {

        this.needle.GetComponent<SpriteRenderer>().color = color;
        this.tracerHead.SetColor(color);

        var main = this.particles.GetComponent<ParticleSystem>().main;
        main.startColor = color;
    }

    /// <summary>
    /// Particles are hidden by setting their start colour alpha to 0 instead of stopping them;
    /// emission stays at 180 per second either way.
    /// </summary>
    private void SetNeedleActive(bool active) {
        this.needle.gameObject.SetActive(active);
        this.tracerHead.gameObject.SetActive(active);

        var particleSystem = this.particles.GetComponent<ParticleSystem>();
        var main = particleSystem.main;
        Color baseColor = main.startColor.color;

        if (active) {
            baseColor.a = 1;
        }
        else {
            baseColor.a = 0;
        }

        main.startColor = baseColor;

        var emission = particleSystem.emission;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(180);
    }

    private void SetNeedleLimitTextActive(bool active) {
        this.needleLimitText.gameObject.SetActive(active);
    }

    private void ShowNeedleLimitTextIfNeeded(double cents) {
        // Readings more than centsThreshold below zero show the too low label, and readings more
        // than centsThreshold above show too high.
        if (cents < this.centsThreshold * -1) {
            SetNeedleLimitTextActive(true);
            SetNeedleLimitText(Localized.String("TUNER_TOO_LOW", "Too low!"), false);
        }
        else if (cents > this.centsThreshold) {
            SetNeedleLimitTextActive(true);
            SetNeedleLimitText(Localized.String("TUNER_TOO_HIGH", "Too high!"), true);
        }
    }

    private void SetNeedleLimitText(string text, bool isHigh) {
        this.needleLimitText.text = text;

        float x = 0;
        // The too high label's left edge lines up with the flat symbol's left edge, and the too
        // low label's right edge with the sharp symbol's right edge, putting each label on the
        // side opposite the needle.
        if (isHigh) {
            x = this.flatSymbol.transform.localPosition.x - this.flatSymbol.rectTransform.rect.width / 2.0f + this.needleLimitText.rectTransform.rect.width / 2.0f;
        }
        else {
            x = this.sharpSymbol.transform.localPosition.x + this.sharpSymbol.rectTransform.rect.width / 2.0f - this.needleLimitText.rectTransform.rect.width / 2.0f;
        }

        Vector3 pos = this.needleLimitText.transform.localPosition;
        pos.x = x;
        this.needleLimitText.transform.localPosition = pos;
    }

}
