using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        static void DebugMenu()
        {
        }
    }
}
