/*
 * Static helpers for microphone and camera access that branch by platform. They use Android
 * runtime permissions, iOS runtime permissions, or Unity's user authorisation on other platforms.
 * RequestPermission is an iterator that first consults ShouldAskForPermission and then runs the
 * platform request. It must be run as a coroutine to do anything. OpenAppSettingsPage only acts on
 * Android and iOS.
 */
using System.Collections;
using UnityEngine;

public class PermissionsHandler
{
    public static bool ShouldAskForPermission(CalvoNia.Type type)
    {
        // The mobile rules differ. Android asks whenever the permission is not granted, including
        // after a denial. iOS asks only while the status is NotDetermined, so once the user has
        // answered there, this returns false.
        if (DeviceInfo.isAndroid)
            return AndroidRuntimePermissions.CheckPermission(AndroidPermissionStringForType(type)) != AndroidRuntimePermissions.Permission.Granted;
        else if (DeviceInfo.isIos)
            return iOSRuntimePermissions.GetPermissionForType(iOSPermissionTypeForType(type)) == iOSRuntimePermissions.Permission.NotDetermined;

        // Other platforms always report that a request is needed.
        return true;
    }

    static string AndroidPermissionStringForType(CalvoNia.Type type)
    {
        // Maps each handled type to its Android manifest permission name.
        switch (type)
        {
            case CalvoNia.Type.Microphone:
                return "android.permission.RECORD_AUDIO";
            case CalvoNia.Type.Camera:
                return "android.permission.CAMERA";
        }
        return "";
    }

    static iOSRuntimePermissions.PermissionType iOSPermissionTypeForType(CalvoNia.Type type)
    {
        switch (type)
        {
            case CalvoNia.Type.Microphone:
                return iOSRuntimePermissions.PermissionType.Microphone;
            case CalvoNia.Type.Camera:
                return iOSRuntimePermissions.PermissionType.Camera;
        }
        // Types other than microphone and camera fall back to Microphone.
        return iOSRuntimePermissions.PermissionType.Microphone;
    }

    public static bool HasPermission(CalvoNia.Type type)
    {
        // Checks the status directly instead of through the mapping helpers. Unlisted types fall
        // through to false.
        switch (type)
        {
            case CalvoNia.Type.Microphone:
                if (DeviceInfo.isAndroid)
                    return AndroidRuntimePermissions.CheckPermission("android.permission.RECORD_AUDIO") ==
                        AndroidRuntimePermissions.Permission.Granted;
                else if (DeviceInfo.isIos)
                    return iOSRuntimePermissions.GetPermissionForType(iOSRuntimePermissions.PermissionType.Microphone) ==
                        iOSRuntimePermissions.Permission.Granted;
                else
                    return Application.HasUserAuthorization(UserAuthorization.Microphone);
            case CalvoNia.Type.Camera:
                if (DeviceInfo.isAndroid)
                    return AndroidRuntimePermissions.CheckPermission("android.permission.CAMERA") ==
                        AndroidRuntimePermissions.Permission.Granted;
                else if (DeviceInfo.isIos)
                    return iOSRuntimePermissions.GetPermissionForType(iOSRuntimePermissions.PermissionType.Camera) ==
                        iOSRuntimePermissions.Permission.Granted;
                else
                    return Application.HasUserAuthorization(UserAuthorization.WebCam);
        }

        return false;
    }
    /// <summary>
    /// Does nothing when no request is needed or for unlisted types. Yielding the nested iterator
    /// lets a Unity coroutine run it to the end before continuing.
    /// </summary>
    public static IEnumerator RequestPermission(CalvoNia.Type type)
    {
        if (ShouldAskForPermission(type))
        {
            switch (type)
            {
                case CalvoNia.Type.Microphone:
                    yield return RequestMicrophonePermission();
                    break;
                case CalvoNia.Type.Camera:
                    yield return RequestCameraPermission();
                    break;
            }
        }
    }
    /// <summary>
    /// On other platforms, the coroutine yields the AsyncOperation from RequestUserAuthorization,
    /// so it resumes only once that request completes. On Android and iOS, it ends as soon as the
    /// request call returns.
    /// </summary>
    static IEnumerator RequestMicrophonePermission()
    {
        if (DeviceInfo.isAndroid)
        {
            // Waits a frame before issuing the Android request.
            yield return new WaitForSeconds(0f);
            AndroidRuntimePermissions.RequestPermission("android.permission.RECORD_AUDIO");
        }
        else if (DeviceInfo.isIos)
        {
            yield return new WaitForSeconds(0f);
            iOSRuntimePermissions.RequestPermission(iOSRuntimePermissions.PermissionType.Microphone);
        }
        else
            yield return Application.RequestUserAuthorization(UserAuthorization.Microphone);
    }

    static IEnumerator RequestCameraPermission()
    {
        if (DeviceInfo.isAndroid)
        {
            // Waits 0.01 seconds before the Android request, instead of the zero-second wait used
            // for the microphone.
            yield return new WaitForSeconds(0.01f);
            AndroidRuntimePermissions.RequestPermission("android.permission.CAMERA");
        }
        else if (DeviceInfo.isIos)
        {
            yield return new WaitForSeconds(0.01f);
            iOSRuntimePermissions.RequestPermission(iOSRuntimePermissions.PermissionType.Camera);
        }
        else
            yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
    }

    public static void OpenAppSettingsPage()
    {
        // Has no effect on other platforms.
        if (DeviceInfo.isAndroid)
            AndroidRuntimePermissions.OpenSettings();
        else if (DeviceInfo.isIos)
            iOSRuntimePermissions.OpenSettings();
    }
}
