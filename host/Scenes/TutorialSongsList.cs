/*
 * Builds the tutorial songs list on one canvas: a Back button, a cell prefab, a song popup, an
 * empty Songs box and two loading views. The cell prefab's setup adds its button and fills its
 * title, album art and difficulty. The popup shows the same three displays and has a Practice
 * button. Everything is handed to the TutorialSongsListController with Set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The tutorial tracks for the chosen level and style, one cell each (a typed prefab), and
        /// the popup whose Practice button sets the goal and opens the Tuner.
        /// </summary>
        static void TutorialSongsList()
        {
            var list = Root<TutorialSongsListController>("Tutorial Songs List Controller");
            var canvas = ScreenUi.Canvas();
            ScreenUi.Button(canvas, "Back", list.OnBackButtonPressed);

            // The setup callback receives the prefab's own cell c, so its parts are assigned on
            // the cell and not on the list controller.
            var cell = EngineHost.Prefab<TutorialSongCell>("Tutorial Song Cell", c =>
            {
                c.button = c.gameObject.AddComponent<Button>();
                Set(c, "titleText", ScreenUi.Text(c, "Title"));
                Set(c, "albumArtImage", ScreenUi.AlbumArt(c, "Album Art"));
                Set(c, "difficultyIndicator", ScreenUi.Difficulty(c, "Difficulty"));
            });

            var popup = ScreenUi.Popup<TutorialSelectedAnnotationPopup>(canvas, "Song Popup");
            Set(popup, "songText", ScreenUi.Text(popup, "Song"));
            Set(popup, "albumImage", ScreenUi.AlbumArt(popup, "Album Art"));
            Set(popup, "difficultyIndicator", ScreenUi.Difficulty(popup, "Difficulty"));
            // Practice is wired to the list controller's method, not to the popup.
            ScreenUi.Button(popup, "Practice", list.OnSongPracticeButtonPressed);

            // The Songs box starts empty; only its game object is handed over, as the content
            // view.
            Set(list, "contentView", ScreenUi.Box(canvas, "Songs").gameObject);
            Set(list, "cellPrefab", cell);
            Set(list, "selectedAnnotationPopup", popup);
            Set(list, "listLoadingView", ScreenUi.Loading(canvas, "List Loading"));
            Set(list, "loadingView", ScreenUi.Loading(canvas, "Loading"));
        }
    }
}
