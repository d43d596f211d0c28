/*
 * Builds the tuner scene under one root that carries the TunerController and an AudioController.
 * Every sprite, label, button and popup is made as a named child and handed to the controller with
 * Set under a field name. For the sprites and labels, that field name is the same string as the
 * child's name. Button clicks are wired straight to controller or popup methods, and the popups
 * and help slides are deactivated once built, so they start hidden. Three local functions, all
 * bound to the tuner root, make the placeholder sprites, the labels and the hidden children.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The tuner: TunerController and AudioController on one root, the six strings (E A D G B e)
        /// as buttons, the needle sprites and particles, the popups (hidden) and the help slides.
        /// </summary>
        static void Tuner()
        {
            var tuner = Root<TunerController>("Tuner Controller");
            tuner.gameObject.AddComponent<AudioController>();
            Set(tuner, "needleHeightPercentage", 40f);

            // Each string here names both the child object and the controller field given to Set,
            // so the two always match.
            foreach (var field in new[] { "backgroundImage", "gridImage", "guitarFrame", "baseNeedle", "needle" })
            {
                var sprite = Child<SpriteObject>(tuner, field);
                // UnitSprite makes a new texture on every call, so no two renderers share one.
                sprite.GetComponent<SpriteRenderer>().sprite = UnitSprite();
                Set(tuner, field, sprite);
            }
            Set(tuner, "particles", Child<ParticleSystem>(tuner, "Particles").gameObject);

            var tracer = Child<TunerTracerHead>(tuner, "Tracer Head");
            // The tracer's sprites field takes game objects rather than renderers, so each part's
            // gameObject is stored; the parts are named Part 0 to Part 2.
            var parts = new GameObject[3];
            for (int i = 0; i < parts.Length; i++)
            {
                var part = Child<SpriteRenderer>(tracer, "Part " + i);
                part.sprite = UnitSprite();
                parts[i] = part.gameObject;
            }
            Set(tracer, "sprites", parts);
            Set(tracer, "textMesh", Child<TextMeshPro>(tracer, "Cents"));
            Set(tuner, "tracerHead", tracer);

            var auto = Child<FilterButton>(tuner, "Auto Button");
            auto.gameObject.AddComponent<Image>();
            // Clicks on the auto button go straight to the tuner's OnAutoButtonPressed; the
            // FilterButton component itself gets no listener here.
            auto.gameObject.AddComponent<Button>().onClick.AddListener(tuner.OnAutoButtonPressed);
            Set(tuner, "autoButton", auto);
            SetText("autoText", "AUTO");
            SetText("flatSymbol", "♭");
            SetText("sharpSymbol", "♯");
            // SetText returns the label, which is how the OK text is switched off right after
            // creation so it starts hidden.
            SetText("okText", "OK").gameObject.SetActive(false);
            // The active note and needle limit labels start empty, for the controller to fill.
            SetText("activeNoteText", "");
            SetText("needleLimitText", "");
            SetText("encouragePlayText", "Play a string");
            // Strings In Tune is a TextMeshProUGUI, while SetText only makes TextMeshPro labels,
            // so it is made and assigned directly.
            Set(tuner, "stringsInTuneText", Child<TextMeshProUGUI>(tuner, "Strings In Tune"));

            var strings = Child<RectTransform>(tuner, "Strings");
            var notes = new TunerNote[6];
            int n = 0;
            // Low E and high e differ only in case, so the six identifiers are distinct only under
            // a case-sensitive comparison.
            foreach (var id in new[] { "E", "A", "D", "G", "B", "e" })
            {
                var note = Child<TunerNote>(strings, id);
                note.identifier = id;
                note.gameObject.AddComponent<Image>();
                note.gameObject.AddComponent<TunerButton>().stringIdentifier = id;
                // note is declared inside the loop body, so each lambda captures its own TunerNote
                // and each button reports its own string.
                note.gameObject.AddComponent<Button>().onClick.AddListener(() => tuner.OnNotePressed(note));
                // n runs from 0 to 5, filling the six slots in the same E A D G B e order as the
                // buttons.
                notes[n++] = note;
            }
            Set(tuner, "tunerNotes", notes);

            var intro = Hidden<PrivariaPopup>("Intro Popup");
            Set(tuner, "introPopup", intro);
            // The popups are built inactive through Hidden, but their buttons are wired now, so
            // the listeners are already in place when a popup is first shown.
            Child<Button>(intro, "Close").onClick.AddListener(tuner.OnIntroPopupClosed);
            var complete = Hidden<PrivariaPopup>("Tuning Complete Popup");
            Set(tuner, "tuningCompletePopup", complete);
            Child<Button>(complete, "Start Practice").onClick.AddListener(tuner.OnTuningCompleteButtonPressed);
            var permissions = Hidden<PermissionsPopup>("Permissions Popup");
            Set(tuner, "permissionsPopup", permissions);
            // The permissions popup gets its own title and description labels and routes its two
            // buttons to its own methods, not to the tuner.
            Set(permissions, "titleText", Child<TextMeshProUGUI>(permissions, "Title"));
            Set(permissions, "descriptionText", Child<TextMeshProUGUI>(permissions, "Description"));
            Child<Button>(permissions, "Close").onClick.AddListener(permissions.OnCloseButtonPressed);
            Child<Button>(permissions, "Settings").onClick.AddListener(permissions.OnSettingsButtonPressed);
            var slides = Hidden<RectTransform>("Help Slides");
            Set(tuner, "helpSlides", slides.gameObject);
            Child<Button>(slides, "Close").onClick.AddListener(tuner.OnCloseSlidesButtonPressed);
            Child<Button>(tuner, "Help").onClick.AddListener(tuner.OnHelpButtonPressed);
            Child<Button>(tuner, "Back").onClick.AddListener(tuner.OnBackButtonPressed);

            // A blank 100 by 100 texture with the pivot at its centre, used as placeholder art for
            // every sprite renderer in this scene.
            Sprite UnitSprite() => Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));

            // Makes a TextMeshPro child of the tuner named after the field, sets its text, assigns
            // it to that same field and returns it for further changes.
            TextMeshPro SetText(string field, string text)
            {
                var label = Child<TextMeshPro>(tuner, field);
                label.text = text;
                Set(tuner, field, label);
                return label;
            }

            // Makes a child of the tuner and deactivates its game object, so it exists and can be
            // assigned but starts hidden.
            T Hidden<T>(string name) where T : Component
            {
                var c = Child<T>(tuner, name);
                c.gameObject.SetActive(false);
                return c;
            }
        }
    }
}
