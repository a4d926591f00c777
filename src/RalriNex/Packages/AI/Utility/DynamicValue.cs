/*
 * Serializable value helpers, including a threshold table that maps an active count to a float.
 */
using System;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace RalriNex.Packages.AI.Utility
{
    [Serializable]
    public class DynamicValue
    {
        
        
    }
    [Serializable]
    public class FloatValueRandomer : ValueRandomer<float> { }

    [Serializable]
    public class ValueByActiveCountDictionary
    {
        public KeyValue[] KeyValues;

        /// <summary>
        /// Returns the value of the first entry in array order whose key is at least activeCount,
        /// or 0 when none is. With keys 2 and 5, a count of 3 gives the second value and 6 gives 0.
        /// </summary>
        public float GetValue(float activeCount)
        {
            return KeyValues.Where(keyValue => activeCount <= keyValue.Key).Select(keyValue => keyValue.Value).FirstOrDefault();
        }
    }
    

}
