/*
 * Builds the songs list scene in code around SongsListController: a stretched list with its
 * buttons, toggle and filter summaries, a hidden track chooser, typed prefabs for song cells and
 * their track rows, and a filter popup. Most parts come from ScreenUi, and each is handed to the
 * controller or a sub-view by field name through Set. A prefab that another prefab references is
 * built first, so the track row exists before the song cell that holds it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The songs list: song cells with their track rows (typed prefabs), the filter label and
        /// popup, the show-tracks toggle, the track chooser with its selected-track popup, and the
        /// camera whose listener is switched off while the Tuner is open on top.
        /// </summary>
        static void SongsList()
        {
            var songs = Root<SongsListController>("Songs List Controller");
            var camera = Root<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<AudioListener>();
            var canvas = ScreenUi.Canvas();

            var list = ScreenUi.Box(canvas, "Songs List");
            ScreenUi.Button(list, "Back", songs.OnBackButtonPressed);
            ScreenUi.Button(list, "Tuner", songs.OnTunerButtonPressed);
            ScreenUi.Button(list, "Filter", songs.OnFilterButtonPressed);
            // isOn is set before the listener is added, so the toggle starting on does not call
            // OnShowTracksToggle.
            var toggle = ScreenUi.Add<Toggle>(list, "Show Tracks");
            toggle.isOn = true;
            toggle.onValueChanged.AddListener(songs.OnShowTracksToggle);
            songs.contentView = ScreenUi.Box(list, "Songs").gameObject;

            // Both range indicators start at ScreenUi.Difficulty's default of 1.
            var range = ScreenUi.Add<DifficultyRangeView>(list, "Difficulty Range");
            Set(range, "minIndicator", ScreenUi.Difficulty(range, "Min"));
            Set(range, "maxIndicator", ScreenUi.Difficulty(range, "Max"));
            Set(range, "separator", ScreenUi.Text(range, "Separator", "-"));
            var guitars = ScreenUi.Add<GuitarFilterContainer>(list, "Guitar Filter");
            var icons = new Image[4];
            // The icon objects are numbered from 1, Icon 1 to Icon 4, while the images array runs
            // from 0 to 3; the four sprites set below match the four images one to one.
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i] = Child<Image>(guitars, "Icon " + (i + 1));
            }
            Set(guitars, "images", icons);
            Set(guitars, "sprites", new[] { ScreenUi.Icon(), ScreenUi.Icon(), ScreenUi.Icon(), ScreenUi.Icon() });
            Set(guitars, "fretText", ScreenUi.Text(guitars, "Frets"));

            // The chooser is both inactive and disabled when the scene starts, and the track popup
            // and its buttons are built inside it, so they stay hidden with it.
            var chooser = ScreenUi.Add<ChooseAnnotationController>(canvas, "Choose Track");
            chooser.gameObject.SetActive(false);
            chooser.enabled = false;
            ScreenUi.Button(chooser, "Chooser Back", songs.HideChooseAnnotationView);
            var trackPopup = ScreenUi.Popup<SelectedAnnotationPopup>(chooser, "Track Popup");
            Set(trackPopup, "albumImage", ScreenUi.AlbumArt(trackPopup, "Album Art"));
            Set(trackPopup, "songText", ScreenUi.Text(trackPopup, "Song"));
            Set(trackPopup, "annotationText", ScreenUi.Text(trackPopup, "Track"));
            ScreenUi.Button(trackPopup, "Play", songs.OnSongPlayButtonPressed);
            ScreenUi.Button(trackPopup, "Practice", songs.OnSongPracticeButtonPressed);
            Set(chooser, "titleText", ScreenUi.Text(chooser, "Title"));
            Set(chooser, "contentView", ScreenUi.Box(chooser, "Tracks").gameObject);
            // Each chooser cell is clicked through a Button on the cell's own object, and gets a
            // difficulty indicator and the track fields from ScreenUi.Track.
            Set(chooser, "annotationCellPrefab", EngineHost.Prefab<ChooseAnnotationCell>("Choose Track Cell", c =>
            {
                c.button = c.gameObject.AddComponent<Button>();
                Set(c, "separator", ScreenUi.Box(c, "Separator").gameObject);
                ScreenUi.Track(c, ScreenUi.Difficulty(c, "Difficulty"));
            }));
            Set(chooser, "selectedAnnotationPopup", trackPopup);
            Set(chooser, "albumArtImage", ScreenUi.AlbumArt(chooser, "Album Art"));

            // Each song cell stores this prefab as annotationPrefab, which is why it is made
            // before the song cell prefab; every row is 900 by 60.
            var trackRow = EngineHost.Prefab<SongCellAnnotation>("Song Cell Track", c =>
            {
                c.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(900, 60);
                ScreenUi.Track(c, ScreenUi.Difficulty(c, "Difficulty"));
            });
            var cell = EngineHost.Prefab<SongCell>("Song Cell", c =>
            {
                c.gameObject.AddComponent<LayoutElement>();
                c.button = ScreenUi.Button(c, "Song");
                var header = ScreenUi.Box(c, "Header");
                // Raising anchorMin to the top edge while Box left anchorMax at (1, 1) turns the
                // header into a full-width strip along the top, 80 units tall from its sizeDelta.
                header.anchorMin = new Vector2(0, 1);
                header.sizeDelta = new Vector2(0, 80);
                ScreenUi.Button(c, "Expand", c.OnTappedExpandButton);
                Set(c, "header", header.gameObject);
                Set(c, "annotationPrefab", trackRow);
                Set(c, "titleText", ScreenUi.Text(header, "Title"));
                Set(c, "expandImage", Child<Image>(header, "Expand Arrow"));
                Set(c, "albumArtImage", ScreenUi.AlbumArt(header, "Album Art"));
                Set(c, "bottomPadding", 10f);
                Set(c, "annotationsExtraPadding", 6f);
            });

            var filter = ScreenUi.Popup<SongsFilterPopup>(canvas, "Filter Popup");
            ScreenUi.Button(filter, "Done", filter.OnDoneButtonPressed);
            // Each tuple names the popup's field, the button's object and label, and its handler;
            // unlike the pause menu's filter buttons, these use a clear disabled color.
            foreach (var (field, name, tap) in new (string, string, UnityEngine.Events.UnityAction)[]
            {
                ("plectrumButton", "Plectrum", filter.OnPlectrumButtonPressed),
                ("fingerstyleButton", "Fingerstyle", filter.OnFingerstyleButtonPressed),
                ("acousticButton", "Acoustic", filter.OnAcousticButtonPressed),
                ("electricButton", "Electric", filter.OnElectricButtonPressed),
            })
            {
                var button = ScreenUi.Button(filter, name, tap).gameObject.AddComponent<FilterButton>();
                ScreenUi.Text(button, "Label", name);
                Set(button, "normalColor", Color.white);
                Set(button, "deselectedColor", Color.gray);
                Set(button, "disabledColor", Color.clear);
                Set(filter, field, button);
            }
            // The frets slider keeps Slider's default minimum of 0, so it covers 0 to 24 in whole
            // steps.
            var frets = ScreenUi.Add<Slider>(filter, "Frets Slider");
            frets.maxValue = 24;
            frets.wholeNumbers = true;
            frets.onValueChanged.AddListener(filter.OnFretsSliderChanged);
            Set(filter, "fretsSlider", frets);
            Set(filter, "fretsText", ScreenUi.Text(filter, "Frets"));

            var slider = ScreenUi.Add<RangeSlider>(filter, "Difficulty Slider");
            var area = ScreenUi.Box(slider, "Slide Area");
            Set(slider, "slideArea", area);
            Set(slider, "fillRect", ScreenUi.Box(area, "Fill"));
            // Both handles of the range slider sit in the Slide Area and cover 1 to 8 in whole
            // steps, matching the eight difficulty indicators below.
            foreach (var end in new[] { "minSlider", "maxSlider" })
            {
                var handle = ScreenUi.Add<InteractableSlider>(area, end);
                handle.minValue = 1;
                handle.maxValue = 8;
                handle.wholeNumbers = true;
                handle.handleRect = Child<RectTransform>(handle, "Handle");
                Set(slider, end, handle);
            }
            // The slider gets a new OnValueChanged event and then the filter's listener, so that
            // listener is the only one on it.
            slider.onValueChanged = new RangeSlider.OnValueChanged();
            slider.onValueChanged.AddListener(filter.OnDifficultySliderChanged);
            Set(filter, "difficultySlider", slider);
            var indicators = new DifficultyIndicator[8];
            for (int i = 0; i < indicators.Length; i++)
            {
                // difficulty is copied on each pass because the lambda captures it: the first
                // indicator sends 1 and the eighth sends 8, whereas capturing i would leave every
                // button sharing the one loop variable, which ends at 8.
                int difficulty = i + 1;
                indicators[i] = ScreenUi.Difficulty(filter, "Difficulty " + difficulty, difficulty);
                indicators[i].gameObject.AddComponent<Button>().onClick.AddListener(() => filter.OnDifficultyIndicatorPressed(difficulty));
            }
            Set(filter, "difficultyIndicators", indicators);

            // The list loading view sits inside the songs list, while the other one covers the
            // whole canvas; both start with their spinners hidden.
            Set(songs, "canvas", canvas.gameObject);
            Set(songs, "songsListContainer", list.gameObject);
            Set(songs, "chooseAnnotationContainer", chooser.gameObject);
            Set(songs, "chooseAnnotationController", chooser);
            Set(songs, "appUpdatePopup", ScreenUi.UpdatePopup(canvas));
            Set(songs, "permissionsPopup", ScreenUi.PermissionsPopup(canvas));
            Set(songs, "filterPopup", filter);
            Set(songs, "filterText", ScreenUi.Text(list, "Filter Text"));
            Set(songs, "listLoadingView", ScreenUi.Loading(list, "List Loading"));
            Set(songs, "loadingView", ScreenUi.Loading(canvas, "Loading"));
            Set(songs, "errorView", ScreenUi.Popup<ErrorPopup>(canvas, "Error Popup"));
            Set(songs, "cellPrefab", cell);
            Set(songs, "difficultyRangeView", range);
            Set(songs, "guitarFilterContainer", guitars);
        }
    }
}
