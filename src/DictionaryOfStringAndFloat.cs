/*
 * Gives the string-to-float SerializableDictionary a concrete type for PlayerPrefSerializer to
 * store.
 */
using UnityEngine;

[System.Serializable]
public class DictionaryOfStringAndFloat : SerializableDictionary<string, float> {}
