/*
 * Lets a Dictionary pass through Unity serialization by copying its pairs into two parallel
 * serialized lists before saving. After loading, the dictionary is rebuilt from those lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField]
    private List<TKey> keys = new List<TKey>();
 
    [SerializeField]
    private List<TValue> values = new List<TValue>();
 
    public void OnBeforeSerialize()
    {
        // The lists are cleared first so pairs from an earlier serialization do not accumulate.
        keys.Clear();
        values.Clear();
        foreach (KeyValuePair<TKey, TValue> pair in this)
        {
            keys.Add(pair.Key);
            values.Add(pair.Value);
        }
    }
 
    public void OnAfterDeserialize()
    {
        this.Clear();
 
        // Mismatched counts mean a key or value type did not serialize; throwing avoids pairing
        // the wrong entries.
        if (keys.Count != values.Count)
        {
            throw new Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", this.keys.Count, this.values.Count));
        }
 
        for (int i = 0; i < keys.Count; i++)
            this.Add(keys[i], values[i]);
    }
}
