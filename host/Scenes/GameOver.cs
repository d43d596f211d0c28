using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The results screen: song and track titles, album art, score, max combo, timing counts and
        /// technique rows, and the Songs and Replay buttons.
        /// </summary>
        static void GameOver()
        {
            var canvas = Root<Canvas>("Canvas");
            var gameOver = canvas.gameObject.AddComponent<GameOverController>();
            foreach (var label in new[] { "songText", "annotationText", "scoreText", "comboText", "greatText", "goodText", "lateEarlyTest",
                "missText", "chordsText", "hammerOnsText", "pullOffsText", "slidesText", "bendsText" })
                Set(gameOver, label, Child<TextMeshProUGUI>(canvas, label));
            Set(gameOver, "albumImage", Child<AlbumArtImage>(canvas, "Album Art"));
            Child<Button>(canvas, "Songs").onClick.AddListener(gameOver.OnSongsButtonPressed);
            Child<Button>(canvas, "Replay").onClick.AddListener(gameOver.OnReplayButtonPressed);
        }
    }
}
