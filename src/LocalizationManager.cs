/*
 * Holds one process-wide table of translated strings, keyed by text id, for English or Russian.
 * The private constructor runs once for the static instance. It uses the language saved in player
 * prefs or, when none is saved, derives one from the system language, then loads that language's
 * JSON file from GameInfo.localizationsPath. If the saved language's file fails to load, the
 * system-derived language is used instead. SetPreferredLocalization reloads the table and saves
 * the choice, and GetLocalizedString answers lookups with a fallback when a key is absent.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public sealed class LocalizationManager {
    public enum PreferredLocalization {
        English, // en
        Russian  // ru
    }

    public PreferredLocalization preferredLocalization {
        get { return _preferredLocalization; }
    }

    public bool isReady {
        get { return _isReady; }
    }

    private static readonly LocalizationManager instance = new LocalizationManager();
    /// <summary>
    /// Text returned for an absent key when the caller passes no fallback.
    /// </summary>
    private string missingTextString = "Localized text not found";
    private Dictionary<string, string> localizedText;
    private string PreferredLocalizationKey = "PreferredLocalization";
    private PreferredLocalization _preferredLocalization;
    /// <summary>
    /// Set to false when LoadLocalizedText starts and to true when it returns, whether or not a
    /// file was read.
    /// </summary>
    private bool _isReady;

    static LocalizationManager() { }

    private LocalizationManager() {
        LoadPreferredLocalization();
    }

    public static LocalizationManager Instance {
        get { return instance; }
    }

    public void Initialize () {
        // currently unused. Do nothing. 
    }

    private void LoadPreferredLocalization () {
        string prefLocalization = PrivariaPlayerPrefs.GetPreferredLocalization();
        if (!string.IsNullOrEmpty(prefLocalization)) {
            _preferredLocalization = PreferredLocalizationForKey(prefLocalization);

            UpdatePreferredLocalization();
        }
        else {
            LoadDefaultLocalization();
        }
    }

    /// <summary>
    /// If the chosen file cannot be loaded, this falls back to the system-derived language and
    /// overwrites _preferredLocalization with it.
    /// </summary>
    private void UpdatePreferredLocalization () {
        string localizationPath = PathForCurrentLocalization(_preferredLocalization);
        PrivariaLogger.Log("Loading localization for: " + IdentifierForLocalization(_preferredLocalization));
        var textWasLoaded = LoadLocalizedText(localizationPath);
        if (!textWasLoaded) {
            LoadDefaultLocalization();
        }
    }

    /// <summary>
    /// The load result is not checked here; if this file also fails, the table stays empty and
    /// every lookup returns its fallback.
    /// </summary>
    private void LoadDefaultLocalization () {
        string defaultLocale = LocaleIdentifierForSystemLanguage();
        _preferredLocalization = PreferredLocalizationForKey(defaultLocale);
        string localizationPath = PathForCurrentLocalization(_preferredLocalization);
        LoadLocalizedText(localizationPath);
    }

    /// <summary>
    /// The choice is saved after the reload, so if the file failed to load, the saved identifier is
    /// the fallback language rather than the requested one.
    /// </summary>
    public void SetPreferredLocalization (PreferredLocalization localization) {
        _preferredLocalization = localization;
        UpdatePreferredLocalization();
        SavePreferredLocalization();
    }

    /// <summary>
    /// Stores null as the saved choice, then reruns the same language selection as at startup.
    /// </summary>
    public void ResetPreferredLocalization () {
        PrivariaPlayerPrefs.SetPreferredLocalization(null);
        LoadPreferredLocalization();
    }

    private void SavePreferredLocalization () {
        PrivariaPlayerPrefs.SetPreferredLocalization(IdentifierForLocalization(_preferredLocalization));
    }

    /// <summary>
    /// The table is replaced by a new dictionary before reading, so a failed load leaves it empty.
    /// A file found on disk is read directly; otherwise the path is fetched through WWW, and the
    /// loop holds the calling thread until the request is done. Returns true only when JSON was
    /// parsed and copied.
    /// </summary>
    bool LoadLocalizedText (string filePath) {
        _isReady = false;
        localizedText = new Dictionary<string, string>();
        bool success = false;
        JSONNode localizedDictionary = null;
        if (File.Exists(filePath)) {
            localizedDictionary = JSON.Parse(File.ReadAllText(filePath));
        }
        else {
            WWW www = new WWW(filePath);
            do { } while (!www.isDone);

            if (www.error == null) {
                PrivariaLogger.Log("parsing json");
                localizedDictionary = JSON.Parse(System.Text.Encoding.Default.GetString(www.bytes));
            }
            else {
                PrivariaLogger.LogError("Cannot find Localization file! " + www.error);
            }
        }

        if (localizedDictionary != null) {
            foreach (var kvp in localizedDictionary) {
                localizedText.Add(kvp.Key, (string)kvp.Value);
            }

            PrivariaLogger.Log("Localizations loaded, dictionary contains: " + localizedText.Count + " entries");
            success = true;
        }

        _isReady = true;
        return success;
    }

    /// <summary>
    /// A null fallback becomes missingTextString; an absent key is logged and the fallback is
    /// returned.
    /// </summary>
    public string GetLocalizedString (string key, string fallback = null) {
        if (fallback == null) fallback = missingTextString;
        string result = fallback;
        if (localizedText.ContainsKey(key)) {
            result = localizedText[key];
        }
        else {
            PrivariaLogger.Log("Localized String not found for key: " + key);
        }

        return result;
    }

    string PathForCurrentLocalization (PreferredLocalization localization) {
        return Path.Combine(GameInfo.localizationsPath, IdentifierForLocalization(localization) + ".json");
    }

    public string LocaleIdentifierForPreferredLanguage () {
        return IdentifierForLocalization(_preferredLocalization);
    }

    /// <summary>
    /// Russian, Ukrainian, Belarusian and an unknown system language map to "ru"; every other
    /// language maps to "en".
    /// </summary>
    string LocaleIdentifierForSystemLanguage () {
        var sysLanguage = Application.systemLanguage;
        if (sysLanguage == SystemLanguage.Russian || sysLanguage == SystemLanguage.Ukrainian || sysLanguage == SystemLanguage.Belarusian || sysLanguage == SystemLanguage.Unknown) {
            return "ru";
        }
        return "en";
    }

    string IdentifierForLocalization (PreferredLocalization localization) {
        switch (localization) {
            case PreferredLocalization.Russian:
                return "ru";
            default:
                return "en";
        }
    }

    public void SetPreferredLocalizationFromKey (string key) {
        SetPreferredLocalization(PreferredLocalizationForKey(key));
    }

    /// <summary>
    /// The comparison ignores case, so "RU" and "ru" both give Russian; any other key, such as "en"
    /// or "fr", gives English.
    /// </summary>
    public PreferredLocalization PreferredLocalizationForKey (string key) {
        key = key.ToLower();
        if (key == "ru") {
            return PreferredLocalization.Russian;
        }
        return PreferredLocalization.English;
    }

    /// <summary>
    /// Gives the word used to join names in the current language: the Russian conjunction when
    /// Russian is chosen, &amp; otherwise.
    /// </summary>
    public string AndCharacterForCurrentLocalization () {
        if (preferredLocalization == LocalizationManager.PreferredLocalization.Russian) {
            return "и"; // "and"
        }
        return "&";
    }
}
