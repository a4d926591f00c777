/*
 * Gives a non-generic, Serializable-marked type for an int to string-list SerializableDictionary.
 */
using RocketUtils.SerializableDictionary;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Scripts.Utility
{
    [System.Serializable]
    public class GeneratorDictionary : SerializableDictionary<int, List<string>>
    {
    }
}
