/*
 * Saves or deletes a recorded video file, given its path, and picks the destination by device
 * type. On desktop, the file is moved into a videos folder under Application.persistentDataPath;
 * on mobile, it is handed to the camera roll. Both public methods ignore a null or empty path and
 * log an analytics event after acting.
 */
using System.IO;
using UnityEngine;

public class GameVideoHandler : MonoBehaviour {
    public static void SaveVideo(string path) {
        if (string.IsNullOrEmpty(path)) return;
        // A device that is neither desktop nor mobile saves nothing, but the save event is still
        // logged.
        if (DeviceInfo.isDesktop) {
            SaveRecordingDesktop(path);
        } else if (DeviceInfo.isMobile) {
            SaveRecordingMobile(path);
        }
        PrivariaFirebase.LogEvent("game_save_video");
    }

    public static void DeleteVideo(string path) {
        if (string.IsNullOrEmpty(path)) return;
        File.Delete(path);
        PrivariaLogger.Log("Deleted video at: " + path);
        PrivariaFirebase.LogEvent("game_delete_video");
    }

    // to fit with Mobile VideoDownloaderView styling
    private static void SaveRecordingDesktop (string path) {
        var pathComponents = path.Split('/');
        if (pathComponents.Length == 0) return;
        // Keeps only the text after the last '/' and adds a prefix, so /tmp/rec.mp4 becomes
        // timbro_rec.mp4.
        var filename = "timbro_" + pathComponents[pathComponents.Length - 1];

        // persistentDataPath does not throw exception if it doesn't exist... Need to create own folder
        string videosPath = Path.Combine(Application.persistentDataPath, "videos");
        if (!Directory.Exists(videosPath)) {
            Directory.CreateDirectory(videosPath);
        }

        var destinationPath = Path.Combine(videosPath, filename);

        if (!string.IsNullOrEmpty(destinationPath)) {
            // An older file with the same name is removed first, because File.Move throws when the
            // destination already exists.
            if (File.Exists(destinationPath)) {
                File.Delete(destinationPath);
            }
            if (File.Exists(path)) {
                File.Move(path, destinationPath);
                PrivariaLogger.Log("Saved recording to: " + destinationPath);
            }
        }
        else {
            File.Delete(path); // delet temp file
        }
    }

    private static void SaveRecordingMobile (string path) {
        PrivariaLogger.Log("Saving file to camera roll: " + path);
        NatShareU.NatShare.SaveToCameraRoll(path);
    }
}
