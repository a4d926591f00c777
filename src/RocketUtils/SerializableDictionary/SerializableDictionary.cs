using System;
using System.Collections.Generic;

namespace RocketUtils.SerializableDictionary
{
    /// <summary>
    /// A Dictionary that Unity keeps in the Inspector; subclass it with concrete types to serialize it as a field.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public bool Contains(TKey key)
        {
            return ContainsKey(key);
        }
    }
}
