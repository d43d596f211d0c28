/*
 * Builds the play scene in code around one GameController: world objects under the controller, a
 * main camera whose children are the play lines and texts, prefabs filled in by lambdas, and a
 * separate pause canvas. Every piece of art uses the single sprite from GameSprite, and GameArt
 * gives each piece its own object with a SpriteRenderer. Parts are handed to the controllers by
 * field name through Set, and a prefab must exist before any prefab that references it, so the
 * inspector note is made before the note inspector. GamePauseMenu returns the PauseMenu that Game
 * stores on the controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The play screen: the game controller with its audio parts and the guitar neck in the world;
        /// the main camera carrying the play lines, miss texts, combo counter, texts and timeline; the
        /// note, chord, beat and inspector prefabs; the pause menu. GameController.Start lays it out.
        /// </summary>
        static void Game()
        {
            var art = GameSprite();
            var game = Root<GameController>("Game Controller");
            game.gameObject.AddComponent<AudioSource>();
            Set(game, "scale", 960f);
            Set(game, "noteSize", 0.8f);
            Set(game, "perspectiveSize", 0.5f);
            Set(game, "cloudSpeed", 0.3f);

            var guitar = new GameObject("Guitar");
            guitar.transform.SetParent(game.transform, false);
            Set(game, "guitar", guitar);
            Set(game, "guitarFrame", GameArt<SpriteObject>(guitar.transform, "Guitar Frame", art));
            game.strings = new GameObject[6];
            // Each string's index in strings matches the number in its name, String 0 to String 5;
            // GameArt with SpriteRenderer returns the renderer, and .gameObject gives back the
            // object the array holds.
            for (int i = 0; i < 6; i++) game.strings[i] = GameArt<SpriteRenderer>(guitar.transform, "String " + i, art).gameObject;
            Set(game, "cloud", Child<Rigidbody2D>(game, "Cloud").gameObject);
            Set(game, "cloud2", Child<Rigidbody2D>(game, "Cloud 2").gameObject);
            Set(game, "noteInspectorArrow", GameArt<SpriteRenderer>(game.transform, "Inspector Arrow", art).gameObject);
            EngineHost.LeaveEmpty(game.GetComponent<AudioController>(), "tunerController");

            // The camera is a root separate from the controller, tagged so Unity's Camera.main
            // finds it, and placed at z = -10 so it looks along +z at objects at z = 0; the lines
            // and texts below are its children and move with it.
            var cam = Root<Camera>("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            var cameraController = cam.gameObject.AddComponent<CameraController>();
            EngineHost.LeaveEmpty(cameraController, "webCamTexture");
            cameraController.mainCamera = cam;
            game.cameraController = cameraController;
            // The main play line is the unit sprite narrowed to a tenth of its width, a 0.1 by 1
            // unit bar before any layout.
            var playLine = GameArt<SpriteObject>(cam.transform, "Play Line", art);
            playLine.localScale = new Vector3(0.1f, 1, 1);
            var playLines = new SpriteObject[6];
            cameraController.missTexts = new PlayLineMissText[6];
            // Each pass makes the play line and the miss text for one string, so playLines[i] and
            // missTexts[i] both belong to string i; the miss text's 1.5 by 0.6 size is in world
            // units, because it sits under the camera and not under a canvas.
            for (int i = 0; i < 6; i++)
            {
                playLines[i] = GameArt<SpriteObject>(cam.transform, "Play Line " + i, art);
                var missRect = Child<RectTransform>(cam, "Miss Text " + i);
                missRect.sizeDelta = new Vector2(1.5f, 0.6f);
                var miss = cameraController.missTexts[i] = missRect.gameObject.AddComponent<PlayLineMissText>();
                Set(miss, "containerTransform", missRect);
                Set(miss, "gradient", GameArt<SpriteObject>(missRect, "Gradient", art));
                Set(miss, "text", Child<TextMeshPro>(missRect, "Text"));
            }
            // The same six SpriteObjects go to both the game controller and the camera controller,
            // so both act on one set of lines; the game gets the main line as its GameObject, the
            // camera controller as the SpriteObject.
            Set(game, "playLine", playLine.gameObject);
            Set(game, "playLines", playLines);
            Set(cameraController, "playLine", playLine);
            Set(cameraController, "playLines", playLines);
            Set(cameraController, "timingTextPrefab", EngineHost.Prefab<PlayLineTimingText>("Timing Text"));

            // The combo counter is a 2.5 by 1.2 unit rectangle under the camera; its count texts
            // come from the Combo Count prefab, not from objects built here.
            var comboRect = Child<RectTransform>(cam, "Combo Counter");
            comboRect.sizeDelta = new Vector2(2.5f, 1.2f);
            var combo = comboRect.gameObject.AddComponent<ComboCounter>();
            Set(combo, "containerTransform", comboRect);
            Set(combo, "comboText", Child<TextMeshPro>(comboRect, "Combo"));
            Set(combo, "counterPrefab", EngineHost.Prefab<ComboCounterText>("Combo Count"));
            Set(game, "comboCounter", combo);
            Set(game, "progressText", Child<TextMeshPro>(cam, "Progress"));
            var tooltip = Child<TextMeshPro>(cam, "Tooltip");
            tooltip.gameObject.SetActive(false);
            Set(game, "tooltipText", tooltip);

            var timeline = Child<GameTimeline>(cam, "Timeline");
            timeline.background = GameArt<SpriteObject>(timeline.transform, "Background", art);
            var timelineLine = GameArt<SpriteObject>(timeline.transform, "Play Line", art);
            // The timeline's own play line is 0.05 wide, half the width of the main 0.1 line.
            timelineLine.localScale = new Vector3(0.05f, 1, 1);
            Set(timeline, "playLine", timelineLine);
            // Each of these three objects is named after the field it fills, so the string passed
            // to Set and the object's name in the hierarchy are the same.
            foreach (var part in new[] { "playedOverlay", "leftDarkening", "rightDarkening" })
                Set(timeline, part, GameArt<SpriteObject>(timeline.transform, part, art));
            Set(timeline, "notesContainer", Child<RectTransform>(timeline, "Notes").gameObject);
            Set(timeline, "squareSprite", art);
            Set(game, "timeline", timeline);

            // The lambda fills in the note prefab: six pieces, each a one-unit RectTransform with
            // the shared sprite, plus the head end, stroke, glow, slur and pitch parts.
            Set(game, "notePrefab", EngineHost.Prefab<Note>("Note", note =>
            {
                EngineHost.LeaveEmpty(note, "gameController", "playLine");
                note.sprites = new GameObject[6];
                for (int i = 0; i < 6; i++)
                {
                    var piece = Child<RectTransform>(note, "Piece " + i);
                    piece.sizeDelta = Vector2.one;
                    piece.gameObject.AddComponent<SpriteRenderer>().sprite = art;
                    note.sprites[i] = piece.gameObject;
                }
                // The gradient goes on piece 1, so this has to follow the loop that fills
                // note.sprites; reading the renderer's material gives the gradient that renderer's
                // own material instance, and the rename touches only that instance.
                var gradient = note.sprites[1].AddComponent<SpriteGradient>();
                gradient.material = gradient.GetComponent<SpriteRenderer>().material;
                gradient.material.name = "SpriteGradient";
                note.headEnd = GameArt<SpriteRenderer>(note.transform, "Head End", art).gameObject;
                note.strokeDirection = GameArt<SpriteRenderer>(note.transform, "Stroke Direction", art).gameObject;
                note.afterGlow = GameArt<SpriteRenderer>(note.transform, "After Glow", art).gameObject;
                note.slur = GameArt<SpriteRenderer>(note.transform, "Slur", art).gameObject;
                note.pitchPoint = GameArt<SpriteRenderer>(note.transform, "Pitch Point", art).gameObject;
                note.pitchLine = Child<LineRenderer>(note, "Pitch Line").gameObject;
            }));
            Set(game, "chordPrefab", EngineHost.Prefab<Chord>("Chord", chord =>
            {
                EngineHost.LeaveEmpty(chord, "gameController");
                chord.leftLine = GameArt<SpriteRenderer>(chord.transform, "Left Line", art).gameObject;
                chord.topLine = GameArt<SpriteRenderer>(chord.transform, "Top Line", art).gameObject;
                chord.rightLine = GameArt<SpriteRenderer>(chord.transform, "Right Line", art).gameObject;
                chord.leftLine.transform.localScale = chord.rightLine.transform.localScale = new Vector3(0.05f, 0.5f, 1);
                chord.topLine.transform.localScale = new Vector3(1, 0.05f, 1);
            }));
            Set(game, "beatIndicatorPrefab", EngineHost.Prefab<BeatIndicator>("Beat Indicator", beat =>
            {
                EngineHost.LeaveEmpty(beat, "gameController");
                beat.gameObject.AddComponent<SpriteRenderer>().sprite = art;
            }));
            // The inspector note prefab is made first and kept in a local, because the note
            // inspector prefab below stores it in its notePrefab field.
            var inspectorNote = EngineHost.Prefab<InspectorNote>("Inspector Note", n => n.background = GameArt<SpriteRenderer>(n.transform, "Background", art).gameObject);
            Set(game, "noteInspectorPrefab", EngineHost.Prefab<NoteInspector>("Note Inspector", inspector =>
            {
                var foreground = new GameObject("Foreground");
                foreground.transform.SetParent(inspector.transform, false);
                Set(inspector, "foreground", foreground);
                Set(inspector, "background", GameArt<SpriteObject>(inspector.transform, "Background", art));
                Set(inspector, "notePrefab", inspectorNote);
                Set(inspector, "stringShade", art);
                Set(inspector, "squareSprite", art);
                Set(inspector, "minFrets", 3);
                Set(inspector, "stringOuterPaddingPercentage", 8f);
                Set(inspector, "stringWidthPercentage", 3f);
                Set(inspector, "fretDistancePercentage", 30f);
                Set(inspector, "fretWidthPercentage", 3f);
                Set(inspector, "headIndicatorWidthPercentage", 8f);
                Set(inspector, "noteSizePercentage", 15f);
                Set(inspector, "backgroundPadding", 0.2f);
            }));

            // GamePauseMenu needs the controller itself, both to hand it to the pause menu and to
            // wire the error popup's Retry and Cancel to the controller's handlers.
            Set(game, "pauseMenu", GamePauseMenu(game));
            GameVideoParts(game);
        }

        /// <summary>
        /// The pause menu canvas: the pause button, the pause view with its buttons, speed slider and
        /// "more" section, the resume countdown, the loading view and the error popup.
        /// </summary>
        static PauseMenu GamePauseMenu(GameController game)
        {
            // The pause menu lives on its own root canvas, apart from the camera's parts, and the
            // PauseMenu component sits on that canvas object.
            var canvas = Root<Canvas>("Pause Canvas");
            var pause = canvas.gameObject.AddComponent<PauseMenu>();
            pause.pauseDelay = 3;
            Set(pause, "gameController", game);
            // The pause button is a direct child of the canvas and is not in the hidden list at
            // the end, so it stays visible when the scene starts.
            Child<Button>(canvas, "Pause Button").onClick.AddListener(pause.OnPauseButtonPresed);

            var ui = Child<RectTransform>(canvas, "Pause Menu");
            Set(pause, "pauseMenuUI", ui.gameObject);
            Child<Button>(ui, "Tap View").onClick.AddListener(pause.OnPauseViewTapped);
            var content = Child<RectTransform>(ui, "Content");
            content.sizeDelta = new Vector2(800, 500);
            Set(pause, "contentView", content.gameObject);
            // These five texts are named after their fields, so songText, for example, is filled
            // from a child called songText.
            foreach (var text in new[] { "songText", "annotationText", "exerciseText", "sliderText", "moreText" })
                Set(pause, text, Child<TextMeshProUGUI>(content, text));
            Set(pause, "albumImage", Child<AlbumArtImage>(content, "Album Art"));
            Child<Button>(content, "Resume").onClick.AddListener(pause.OnResumeButtonPressed);
            Child<Button>(content, "Restart").onClick.AddListener(pause.OnRestartButtonPressed);
            Child<Button>(content, "Exit").onClick.AddListener(pause.OnExitButtonPressed);
            Child<Button>(content, "Tuner").onClick.AddListener(pause.OnTunerButtonPressed);
            Child<Button>(content, "More").onClick.AddListener(pause.OnMoreButtonPressed);
            Set(pause, "moreIcon", Child<Image>(content, "More Icon").gameObject);

            // The speed slider runs from 20 to 100 in whole steps, 81 possible values, and starts
            // at 100; the value is set before the listener is added, so building the slider does
            // not call OnGameSpeedSliderChanged.
            var slider = Child<Slider>(content, "Speed Slider");
            slider.minValue = 20;
            slider.maxValue = 100;
            slider.wholeNumbers = true;
            slider.value = 100;
            slider.onValueChanged.AddListener(pause.OnGameSpeedSliderChanged);
            var speedSlider = slider.gameObject.AddComponent<PauseMenuSpeedSlider>();
            Set(speedSlider, "fill", Child<Image>(slider, "Fill"));
            Set(speedSlider, "handle", Child<Image>(slider, "Handle"));
            Set(pause, "slider", slider);

            // The more section is built inactive even though its parent is hidden as well, so
            // showing the pause view alone leaves it closed.
            var more = Child<RectTransform>(content, "More Container");
            more.sizeDelta = new Vector2(800, 200);
            more.gameObject.SetActive(false);
            Set(pause, "moreContainer", more.gameObject);
            var buttons = new (string field, UnityEngine.Events.UnityAction press)[]
            {
                ("metronomeButton", pause.OnMetronomeButtonPressed), ("videoRecordButton", pause.OnVideoRecordButtonPressed),
                ("loopSongButton", pause.OnLoopSongButtonPressed), ("resetButton", pause.OnResetSpeedButtonPressed),
            };
            foreach (var (field, press) in buttons)
            {
                var button = Child<Button>(more, field);
                button.onClick.AddListener(press);
                // Each button gets an Image and a FilterButton colored white, gray and dark gray,
                // and the pause menu keeps the FilterButton, not the Button, in the matching
                // field.
                button.gameObject.AddComponent<Image>();
                var filter = button.gameObject.AddComponent<FilterButton>();
                Set(filter, "normalColor", Color.white);
                Set(filter, "deselectedColor", Color.gray);
                Set(filter, "disabledColor", new Color(0.3f, 0.3f, 0.3f));
                Set(filter, "disabledOnDeselect", field == "resetButton");
                Child<TextMeshProUGUI>(button, "Label");
                Set(pause, field, filter);
            }

            var countdown = Child<RectTransform>(canvas, "Countdown");
            Set(pause, "countdownText", Child<TextMeshProUGUI>(countdown, "Count"));
            Set(pause, "countdownContainer", countdown.gameObject);
            var loading = Child<LoadingView>(canvas, "Loading View");
            var loadingContent = Child<RectTransform>(loading, "Content");
            Set(loading, "contentView", loadingContent.gameObject);
            Set(pause, "loadingView", loading);
            var error = Child<PrivariaPopup>(canvas, "Error Popup");
            // Retry and Cancel on this error popup call the game controller, not the pause menu,
            // even though the pause menu holds the popup as errorView.
            Child<Button>(error, "Retry").onClick.AddListener(game.OnErrorViewPressedRetry);
            Child<Button>(error, "Cancel").onClick.AddListener(game.OnErrorViewPressedCancel);
            Set(pause, "errorView", error);
            var permissions = Child<PermissionsPopup>(canvas, "Permissions Popup");
            Set(permissions, "titleText", Child<TextMeshProUGUI>(permissions, "Title"));
            Set(permissions, "descriptionText", Child<TextMeshProUGUI>(permissions, "Description"));
            Set(pause, "permissionsPopup", permissions);
            // The loading view stays active with only its content hidden, while the menu,
            // countdown, error popup and permissions popup start fully inactive.
            foreach (var hidden in new GameObject[] { ui.gameObject, countdown.gameObject, loadingContent.gameObject, error.gameObject, permissions.gameObject })
                hidden.SetActive(false);
            return pause;
        }

        /// <summary>
        /// Placeholder art: a blank one-unit square (the sprites the game's layouts scale are unit squares).
        /// </summary>
        static Sprite GameSprite() => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f), 4);

        /// <summary>
        /// Gives a named child its own object carrying a SpriteRenderer with the given sprite, then
        /// returns the component asked for: for SpriteRenderer it returns the renderer already
        /// added, since Unity keeps one renderer per object; for any other type, such as
        /// SpriteObject, it adds that component beside the renderer.
        /// </summary>
        static T GameArt<T>(Transform parent, string name, Sprite sprite) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.AddComponent<SpriteRenderer>().sprite = sprite;
            return typeof(T) == typeof(SpriteRenderer) ? go.GetComponent<T>() : go.AddComponent<T>();
        }
    }
}
