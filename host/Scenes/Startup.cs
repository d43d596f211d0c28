using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>
        /// The launch screen: a launch image that fades, and the skip-tutorial choice whose two
        /// buttons call OnSkipTutorialSelected.
        /// </summary>
        static void Startup()
        {
            var startup = Root<StartupManager>("Startup Manager");
            var skipContainer = Child<RectTransform>(startup, "Skip Tutorial");
            Set(startup, "skipTutorialContainer", skipContainer.gameObject);
            Child<Button>(skipContainer, "Skip").onClick.AddListener(() => startup.OnSkipTutorialSelected(true));
            Child<Button>(skipContainer, "Show Tutorial").onClick.AddListener(() => startup.OnSkipTutorialSelected(false));
        }
    }
}
