using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// A Dictionary that JsonUtility can save: its pairs are kept in two serialized lists around
    /// serialization. Each callback clears what it fills, so running it twice (as ProgressionManager
    /// does by hand) gives the same result.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField] private List<TKey> keys = new List<TKey>();
        [SerializeField] private List<TValue> values = new List<TValue>();

        public void OnBeforeSerialize()
        {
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
            Clear();
            for (int i = 0; i < keys.Count; i++)
            {
                Add(keys[i], values[i]);
            }
        }
    }
}
