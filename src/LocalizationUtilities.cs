/*
 * Reports localization keys that the game references but a JSON translation file lacks, and keys a
 * file defines that nothing references. CheckLocalizedStrings gathers .cs files under the Scripts
 * folder of Application.dataPath, skipping matching subdirectories, and .unity files under the
 * Scenes folder. It pulls keys from code lines with a regex and from scene lines with a "key:
 * value" split, then merges them into one sorted, distinct list. Each .json translation file is
 * parsed into its keys that have non-empty text, and the two key sets are compared in both
 * directions, with each difference logged as a warning. Every member is static, and no state is
 * kept between calls.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class LocalizationUtilities : MonoBehaviour
{
    /// <summary>
    /// Runs synchronously, reading every file it finds, and reports only through log calls rather
    /// than a return value.
    /// </summary>
    public static void CheckLocalizedStrings()
    {
        string projectPath = Path.Combine(Application.dataPath, "Scripts");
        string scenePath = Path.Combine(Application.dataPath, "Scenes");

        // These are matched case-insensitively as substrings of the full subdirectory path, so any
        // directory whose path contains either text is pruned together with everything below it.
        string[] directoriesToSkip =
        {
            "privaria.",
            "localization",
        };

        var codePaths = GetAllCodePathsInDirectory(projectPath, directoriesToSkip).ToArray();
        var scenePaths = GetAllScenePathsInDirectory(scenePath).ToArray();

        var usedKeys = GetUsedKeysInCodePaths(codePaths);
        usedKeys.AddRange(GetUsedKeysInScenePaths(scenePaths));
        // Sorting before Distinct keeps the result sorted, because Distinct keeps the first
        // occurrence of each key in order; for example, [B, A, B] becomes [A, B, B] and then [A,
        // B].
        usedKeys.Sort();
        usedKeys = usedKeys.Distinct().ToList();

        string[] localizationFiles = Directory.GetFiles(GameInfo.localizationsPath);
        foreach (var file in localizationFiles)
        {
            // Only .json files in the localizations folder are compared; any other file there is
            // ignored.
            if (!file.EndsWith(".json"))
            {
                continue;
            }

            string fileName = Path.GetFileName(file);

            var availableKeys = GetAvailableKeys(file);

            PrivariaLogger.Log($"Checking keys in {file}");

            // A file that yields no non-empty entries is reported once and skipped, so every used
            // key is not listed as missing for it.
            if (availableKeys.Length < 1)
            {
                PrivariaLogger.Log($"No Localization keys found for: {fileName}");
                continue;
            }

            // Each file is compared against the same global used-key list, so a key that is
            // missing from one language is reported only for that language's file.
            var missingKeys = GetMissingKeys(availableKeys, usedKeys.ToArray());
            var unusedKeys = GetUnusedKeys(availableKeys, usedKeys.ToArray());

            PrintMissingKeys(missingKeys, fileName);
            PrintUnusedKeys(unusedKeys, fileName);
        }

        PrivariaLogger.Log("Done!");
    }

    /// <summary>
    /// Collects .cs files recursively: first the directory's own files, then, for each subdirectory
    /// that does not match skip, its files and those of its descendants. The skip test applies only
    /// to subdirectories, so the starting directory is always read.
    /// </summary>
    static List<string> GetAllCodePathsInDirectory(string directory, string[] skip)
    {
        var paths = new List<string>();
        var extension = "cs";

        paths.AddRange(PathsFromDirectory(directory, extension));

        // If listing or reading a subdirectory throws, the message is logged and the paths
        // gathered so far are still returned, so one unreadable directory does not abort the whole
        // check.
        try
        {
            foreach (var innerDirectory in Directory.GetDirectories(directory))
            {
                if (ShouldSkipPath(innerDirectory, skip))
                {
                    continue;
                }

                paths.AddRange(PathsFromDirectory(innerDirectory, extension));

                paths.AddRange(GetAllCodePathsInDirectory(innerDirectory, skip));
            }
        }
        // For some reason some root directories are inaccessible
        catch (Exception e)
        {
            PrivariaLogger.LogError(e.Message);
        }

        return paths;
    }

    /// <summary>
    /// Returns true when path contains any skip entry, ignoring case; for example,
    /// ".../Scripts/Localization/Foo" matches "localization". An empty skip array skips nothing.
    /// </summary>
    static bool ShouldSkipPath(string path, string[] skip)
    {
        foreach (var skipEntry in skip)
        {
            if (path.ToLower().Contains(skipEntry.ToLower()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads each file whole and collects keys line by line. A file that cannot be read is logged
    /// and the remaining files are still scanned. Duplicate keys are kept here and removed by the
    /// caller.
    /// </summary>
    static List<string> GetUsedKeysInCodePaths(string[] paths)
    {
        var usedKeys = new List<string>();

        foreach (var path in paths)
        {
            try
            {
                var lines = File.ReadAllLines(path);

                foreach (var line in lines)
                {
                    if (line.StartsWith("//") || line.StartsWith("/*"))
                    {
                        continue;
                    }

                    usedKeys.AddRange(GetLocalizedStringKeysInCodeLine(line));
                }
            }
            catch (Exception e)
            {
                PrivariaLogger.LogError(e);
            }
        }

        return usedKeys;
    }

    

    static string[] GetLocalizedStringKeysInCodeLine(string line)
    {
        List<string> keys = new List<string>();

        // Trace for Localized.String("PLAY", "Play"): the lazy prefix and the optional quote stop
        // at the first quote, and group 1 then captures up to the next quote, which gives PLAY and
        // leaves the fallback text out. The dot after Localized is a regex wildcard, so any single
        // character in that position matches. Each non-overlapping match on the line adds one key.
        Regex keyRegex = new Regex("Localized.String\\(.*?\"?(.*?)\"");
        MatchCollection matches = keyRegex.Matches(line);

        foreach(Match match in matches)
        {
            keys.Add(match.Groups[1].Value);
        }

        return keys.ToArray();
    }

    /// <summary>
    /// Walks the directory tree the same way as for code, but collects .unity files and skips no
    /// directories.
    /// </summary>
    static List<string> GetAllScenePathsInDirectory(string directory)
    {
        var paths = new List<string>();
        var extension = "unity";

        paths.AddRange(PathsFromDirectory(directory, extension));

        try
        {
            foreach (var innerDirectory in Directory.GetDirectories(directory))
            {
                paths.AddRange(PathsFromDirectory(innerDirectory, extension));

                paths.AddRange(GetAllScenePathsInDirectory(innerDirectory));
            }
        }
        // For some reason some root directories are inaccessible
        catch (Exception e)
        {
            PrivariaLogger.LogError(e.Message);
        }

        return paths;
    }

    /// <summary>
    /// Scans scene files as plain text, line by line; an unreadable file is logged and skipped.
    /// </summary>
    static List<string> GetUsedKeysInScenePaths(string[] paths)
    {
        var usedKeys = new List<string>();

        foreach (var path in paths)
        {
            try
            {
                var lines = File.ReadAllLines(path);

                foreach (var line in lines)
                {
                    usedKeys.AddRange(GetLocalizedStringKeysInSceneLine(line));
                }
            }
            catch (Exception e)
            {
                PrivariaLogger.LogError(e);
            }
        }

        return usedKeys;
    }

    /// <summary>
    /// Recognises serialized lines of the form "key: VALUE". For example, "    key: PLAY_BUTTON"
    /// splits into "    key" and "PLAY_BUTTON"; the first part trims and lowercases to "key", so
    /// PLAY_BUTTON is returned. Any other line returns an empty array.
    /// </summary>
    private static string[] GetLocalizedStringKeysInSceneLine(string line)
    {
        List<string> keys = new List<string>();

        var split = line.Split(new[] { ": " }, StringSplitOptions.None);

        if (split.Length > 1 && split[0].Trim().ToLower() == "key")
        {
            string key = split[1];
            return new[] { key };
        }

        return keys.ToArray();
    }

    static void PrintMissingKeys(string[] missingKeys, string fileName)
    {
        foreach (var missingKey in missingKeys)
        {
            PrivariaLogger.LogWarning($"Missing key {missingKey} in {fileName}");
        }
    }

    static void PrintUnusedKeys(string[] unusedKeys, string fileName)
    {
        foreach (var unusedKey in unusedKeys)
        {
            PrivariaLogger.LogWarning($"Unused key {unusedKey} in {fileName}");
        }
    }

    /// <summary>
    /// Keys whose value converts to an empty or null string are left out, so a key that is present
    /// but has blank text counts as missing. A path that does not exist is logged and yields an
    /// empty array, which the caller then reports as having no keys.
    /// </summary>
    static string[] GetAvailableKeys(string filePath)
    {
        List<string> availableKeys = new List<string>();

        if (File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            foreach (KeyValuePair<string, JSONNode> nodeKeyValue in JSON.Parse(dataAsJson))
            {
                string translatedString = nodeKeyValue.Value;
                if (!string.IsNullOrEmpty(translatedString))
                {
                    availableKeys.Add(nodeKeyValue.Key);
                }
            }
        }
        else
        {
            PrivariaLogger.LogError("No file found at path: " + filePath);
        }

        return availableKeys.ToArray();
    }

    /// <summary>
    /// Returns files in this directory only, without recursion, whose names end in "." plus the
    /// given extension; "cs" matches Foo.cs but not Foo.cs.meta.
    /// </summary>
    static List<string> PathsFromDirectory(string directory, string ending)
    {
        List<string> paths = new List<string>();

        foreach (var path in Directory.GetFiles(directory))
        {
            if (path.EndsWith("." + ending))
            {
                paths.Add(path);
            }
        }

        return paths;
    }

    /// <summary>
    /// Returns keys used in code or scenes that the file lacks. Because it uses linear Contains on
    /// arrays, the cost grows with used keys times available keys.
    /// </summary>
    static string[] GetMissingKeys(string[] availableKeys, string[] usedKeys)
    {
        var missingKeys = new List<string>();

        foreach (var key in usedKeys)
        {
            if (!availableKeys.Contains(key))
            {
                missingKeys.Add(key);
            }
        }

        return missingKeys.ToArray();
    }

    /// <summary>
    /// Does the reverse comparison: returns keys the file defines that no scanned code or scene
    /// line references.
    /// </summary>
    static string[] GetUnusedKeys(string[] availableKeys, string[] usedKeys)
    {
        var unusedKeys = new List<string>();

        foreach (var key in availableKeys)
        {
            if (!usedKeys.Contains(key))
            {
                unusedKeys.Add(key);
            }
        }

        return unusedKeys.ToArray();
    }

}
