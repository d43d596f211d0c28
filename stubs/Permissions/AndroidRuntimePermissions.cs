// Stand-in for the Android runtime permissions plug-in: keeps each permission's state; a request grants it unless a state was set.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidRuntimePermissions
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }

    static readonly Dictionary<string, Permission> states = new Dictionary<string, Permission>();

    public static Permission CheckPermission(string permission)
    {
        return states.TryGetValue(permission, out var p) ? p : Permission.ShouldAsk;
    }

    public static Permission RequestPermission(string permission)
    {
        if (!states.TryGetValue(permission, out var p) || p == Permission.ShouldAsk)
            p = states[permission] = Permission.Granted;
        return p;
    }

    // Sets the answer the "user" gives (tests).
    public static void SetPermission(string permission, Permission state) { states[permission] = state; }

    public static int OpenSettingsCount { get; private set; }

    public static void OpenSettings()
    {
        OpenSettingsCount++;
        Debug.Log("AndroidRuntimePermissions: open app settings");
    }
}
