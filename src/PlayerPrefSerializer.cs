/*
 * Stores a string-to-float dictionary in PlayerPrefs as JSON and reads it back. A missing key or
 * empty value yields a new empty dictionary.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class PlayerPrefSerializer {

    public static void Save (string prefKey, DictionaryOfStringAndFloat serializableObject)
    {
        string json = JsonUtility.ToJson(serializableObject);
        PlayerPrefs.SetString(prefKey, json);
    }

    public static DictionaryOfStringAndFloat LoadNoteScores (string prefKey)
    {
        string json = PlayerPrefs.GetString(prefKey, "");
        if (json.Equals(""))
            return new DictionaryOfStringAndFloat();

        // The JSON round trip goes through SerializableDictionary's parallel key and value lists.
        return JsonUtility.FromJson<DictionaryOfStringAndFloat>(json);
    }

    public static BinaryFormatter bf = new BinaryFormatter();
}
