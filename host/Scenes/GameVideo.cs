using UnityEngine;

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
        }
    }
}
