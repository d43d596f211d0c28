// Stand-in for the NatShare plug-in (NatShareU.NatShare): the "camera roll" is a CameraRoll folder under Application.persistentDataPath.
using System.IO;
using UnityEngine;

namespace NatShareU
{
    public static class NatShare
    {
        public static string CameraRollPath { get { return Path.Combine(Application.persistentDataPath, "CameraRoll"); } }

        public static bool SaveToCameraRoll(string path)
        {
            if (!File.Exists(path)) return false;
            Directory.CreateDirectory(CameraRollPath);
            File.Copy(path, Path.Combine(CameraRollPath, Path.GetFileName(path)), true);
            return true;
        }

        // No decoder here: the thumbnail is a blank 16x9 texture.
        public static Texture2D GetThumbnail(string path, float time = 0f)
        {
            return File.Exists(path) ? new Texture2D(16, 9) : null;
        }
    }
}
