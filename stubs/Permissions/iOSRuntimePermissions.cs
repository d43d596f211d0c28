// Stand-in for the iOS runtime permissions plug-in: keeps each permission's state; a request grants it unless a state was set.
using System.Collections.Generic;
using UnityEngine;

public static class iOSRuntimePermissions
{
    public enum Permission { NotDetermined = 0, Restricted = 1, Denied = 2, Granted = 3 }
    public enum PermissionType { Microphone, Camera }

    static readonly Dictionary<PermissionType, Permission> states = new Dictionary<PermissionType, Permission>();

    public static Permission GetPermissionForType(PermissionType type)
    {
        return states.TryGetValue(type, out var p) ? p : Permission.NotDetermined;
    }

    public static Permission RequestPermission(PermissionType type)
    {
        if (!states.TryGetValue(type, out var p) || p == Permission.NotDetermined)
            p = states[type] = Permission.Granted;
        return p;
    }

    // Sets the answer the "user" gives (tests).
    public static void SetPermission(PermissionType type, Permission state) { states[type] = state; }

    public static int OpenSettingsCount { get; private set; }

    public static void OpenSettings()
    {
        OpenSettingsCount++;
        Debug.Log("iOSRuntimePermissions: open app settings");
    }
}
