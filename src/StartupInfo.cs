/*
 * Static flag set once startup has handed off to another scene.
 */
using UnityEngine;

public static class StartupInfo
{
    public static bool hasShownStartupManager = false;
}
