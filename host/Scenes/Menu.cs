/*
 * Builds the main menu scene in code and holds ScreenUi, the builder the menu, debug and songs
 * screens share. Menu makes a canvas with a top row and a button row, puts two alternative boxes
 * on the practice button, then hands every part to MenuController by field name through Set.
 * ScreenUi's helpers build on each other: Box stretches a child over its parent, Add puts a
 * component on such a box, and Popup, Loading and the popup variants are built on Add.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The main menu: goal song on the practice button, the Tuner, Songs and Practice buttons,
        /// Attributions, the debug button and (debug builds) the language popup.
        /// </summary>
        static void Menu()
        {
            var menu = Root<MenuController>("Menu Controller");
            var canvas = ScreenUi.Canvas();

            var top = ScreenUi.Box(canvas, "Top");
            ScreenUi.Button(top, "Attributions", menu.OnAttributionsButtonPressed);
            // The Debug button gets no click handler here; it carries a DebugButton component
            // instead.
            ScreenUi.Button(top, "Debug").gameObject.AddComponent<DebugButton>();
            var language = ScreenUi.Button(top, "Language", menu.OnLanguageButtonPressed);

            var buttons = ScreenUi.Box(canvas, "Buttons");
            var tuner = ScreenUi.Button(buttons, "Tuner", menu.OnTunerButtonPressed);
            // Label makes a child named Label with the given English text and puts its key,
            // MENU_TUNER here, on a LocalizedText.
            ScreenUi.Label(tuner, "MENU_TUNER", "Tuner");
            var songs = ScreenUi.Button(buttons, "Songs", menu.OnSongsButtonPressed);
            ScreenUi.Label(songs, "MENU_SONGS", "Songs");
            var practice = ScreenUi.Button(buttons, "Practice", menu.OnPracticeButtonPressed);
            ScreenUi.Label(practice, "MENU_PRACTICE", "Practice");
            // Only tuner and songs get MenuButton; practice gets a PracticeMenuButton below.
            foreach (var button in new[] { tuner, songs }) button.gameObject.AddComponent<MenuButton>();

            // The goal box and the no-goal box are both built active on the practice button, and
            // the controller receives both containers.
            var goal = ScreenUi.Box(practice, "Practice Song");
            var albumArt = ScreenUi.AlbumArt(goal, "Practice Album Art");
            // The practice button's albumImage is the same RawImage the goal box's album art draws
            // on.
            Set(practice.gameObject.AddComponent<PracticeMenuButton>(), "albumImage", albumArt.image);
            var noGoal = ScreenUi.Box(practice, "No Practice Song");
            ScreenUi.Label(noGoal, "MENU_NO_GOAL", "Pick a song to practice");

            var languagePopup = ScreenUi.Popup<PrivariaPopup>(canvas, "Language Popup");
            ScreenUi.Button(languagePopup, "English", menu.OnEnglishLanguageButtonPressed);
            ScreenUi.Button(languagePopup, "Russian", menu.OnRussianLanguageButtonPressed);

            Set(menu, "praciceSongContainer", goal.gameObject);
            Set(menu, "noPracticeSongContainer", noGoal.gameObject);
            Set(menu, "practiceSongText", ScreenUi.Text(goal, "Practice Song Text"));
            Set(menu, "practiceAnnotationText", ScreenUi.Text(goal, "Practice Track Text"));
            Set(menu, "practiceAlbumArt", albumArt);
            Set(menu, "appUpdatePopup", ScreenUi.UpdatePopup(canvas));
            Set(menu, "permissionsPopup", ScreenUi.PermissionsPopup(canvas));
            Set(menu, "selectLanguagePopup", languagePopup);
            Set(menu, "languageButton", language.gameObject);
            Set(menu, "topContainer", top.gameObject);
            Set(menu, "buttonsContainer", buttons.gameObject);
            Set(menu, "tunerButton", tuner);
            Set(menu, "songsButton", songs);
            Set(menu, "practiceButton", practice);
            Set(menu, "transitionOverlay", ScreenUi.TransitionOverlay(canvas));
        }

        /// <summary>
        /// Parts the screens before a game share: boxes stretched over their parent, named buttons
        /// wired to their handler, texts, popups (inactive until shown) and the game's small views.
        /// </summary>
        static class ScreenUi
        {
            /// <summary>
            /// Created on the first Icon call and reused after that; at 100 pixels per unit, its 4
            /// pixel texture makes a 0.04 unit sprite.
            /// </summary>
            static Sprite placeholder;

            // The icons the scene files reference (blank here: nothing is drawn).
            public static Sprite Icon() => placeholder ??= Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f), 100);

            public static RectTransform Canvas()
            {
                return Root<Canvas>("Canvas").GetComponent<RectTransform>();
            }

            /// <summary>
            /// Anchors at 0 and 1 with a zero sizeDelta leave no offset, so the box fills its
            /// parent exactly: under an 800 by 500 parent it is 800 by 500. Passing false for
            /// active builds it hidden, as Loading does for its spinner.
            /// </summary>
            public static RectTransform Box(Component parent, string name, bool active = true)
            {
                var box = Child<RectTransform>(parent, name);
                box.anchorMin = Vector2.zero;
                box.anchorMax = Vector2.one;
                box.sizeDelta = Vector2.zero;
                box.gameObject.SetActive(active);
                return box;
            }

            /// <summary>
            /// The component goes on a stretched box, so every Add result covers its parent.
            /// </summary>
            public static T Add<T>(Component parent, string name) where T : Component
            {
                return Box(parent, name).gameObject.AddComponent<T>();
            }

            /// <summary>
            /// The button's object gets its Image from Child and then the Button; with no handler,
            /// as for Debug or a song cell's Song button, the click list stays empty.
            /// </summary>
            public static Button Button(Component parent, string name, UnityAction onClick = null)
            {
                var button = Child<Image>(parent, name).gameObject.AddComponent<Button>();
                if (onClick != null)
                {
                    button.onClick.AddListener(onClick);
                }
                return button;
            }

            /// <summary>
            /// Text defaults to an empty string, so a text built without one shows nothing until it
            /// is set.
            /// </summary>
            public static TextMeshProUGUI Text(Component parent, string name, string text = "")
            {
                var label = Child<TextMeshProUGUI>(parent, name);
                label.text = text;
                return label;
            }

            // A text the scene file localizes: its key is in every StreamingAssets/Localizations file.
            public static TextMeshProUGUI Label(Component parent, string key, string text)
            {
                var label = Text(parent, "Label", text);
                label.gameObject.AddComponent<LocalizedText>().key = key;
                return label;
            }

            /// <summary>
            /// The close button is named after the popup, for example Done Popup Close, and calls
            /// the popup's own OnCloseButtonPressed; the popup is deactivated only after that, so
            /// UpdatePopup and PermissionsPopup add their children to an already inactive object.
            /// </summary>
            public static T Popup<T>(Component parent, string name) where T : PrivariaPopup
            {
                var popup = Add<T>(parent, name);
                ScreenUi.Button(popup, name + " Close", popup.OnCloseButtonPressed);
                popup.gameObject.SetActive(false);
                return popup;
            }

            /// <summary>
            /// image comes from the RawImage on the art's own object, not from a child.
            /// </summary>
            public static AlbumArtImage AlbumArt(Component parent, string name)
            {
                var art = Child<AlbumArtImage>(parent, name);
                art.image = art.GetComponent<RawImage>();
                return art;
            }

            /// <summary>
            /// An indicator is a rounded ProceduralImage background plus a Number text; difficulty
            /// defaults to 1, the low end of the 1 to 8 range the songs filter uses.
            /// </summary>
            public static DifficultyIndicator Difficulty(Component parent, string name, int difficulty = 1)
            {
                var indicator = Child<DifficultyIndicator>(parent, name);
                var background = Child<UnityEngine.UI.ProceduralImage.ProceduralImage>(indicator, "Background");
                background.gameObject.AddComponent<RoundModifier>();
                Set(indicator, "backgroundImage", background);
                Set(indicator, "text", Text(indicator, "Number"));
                Set(indicator, "difficulty", difficulty);
                return indicator;
            }

            /// <summary>
            /// The loading view covers its parent, and its Spinner box starts hidden and is handed
            /// over as contentView.
            /// </summary>
            public static LoadingView Loading(Component parent, string name)
            {
                var loading = Add<LoadingView>(parent, name);
                Set(loading, "contentView", Box(loading, "Spinner", false).gameObject);
                return loading;
            }

            public static AppUpdatePopup UpdatePopup(Component parent)
            {
                var popup = Popup<AppUpdatePopup>(parent, "Update Popup");
                Button(popup, "Update", popup.OnUpdateButtonPressed);
                return popup;
            }

            public static PermissionsPopup PermissionsPopup(Component parent)
            {
                var popup = Popup<PermissionsPopup>(parent, "Permissions Popup");
                Set(popup, "titleText", Text(popup, "Title"));
                Set(popup, "descriptionText", Text(popup, "Description"));
                Button(popup, "Settings", popup.OnSettingsButtonPressed);
                return popup;
            }

            public static LaunchTransitionOverlay TransitionOverlay(Component parent)
            {
                var overlay = Add<LaunchTransitionOverlay>(parent, "Transition Overlay");
                Set(overlay, "image", Child<Image>(overlay, "Launch Image"));
                return overlay;
            }

            // The four guitar and style icons of a track row (AnnotationCell) and its text fields.
            public static void Track(AnnotationCell cell, DifficultyIndicator difficulty)
            {
                // All four icon fields get the one cached sprite from Icon, so they hold the same
                // object.
                cell.acousticGuitarSprite = Icon();
                cell.electricGuitarSprite = Icon();
                cell.fingerstyleSprite = Icon();
                cell.plectrumSprite = Icon();
                // Each text's child name is its field name with Text removed, so titleText is
                // filled from a child called title and scoreText from score.
                foreach (var field in new[] { "titleText", "fretsText", "durationText", "scoreText" })
                {
                    Set(cell, field, Text(cell, field.Replace("Text", "")));
                }
                Set(cell, "instrumentImage", Child<Image>(cell, "Instrument"));
                Set(cell, "styleImage", Child<Image>(cell, "Style"));
                Set(cell, "difficultyIndicator", difficulty);
            }
        }
    }
}
