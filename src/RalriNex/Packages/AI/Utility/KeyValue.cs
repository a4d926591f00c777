/*
 * Serializable pair of floats named Key and Value, copied by value.
 */
using System;
using RalriNex.Packages.AI.Utility;
using UnityEngine;

namespace RalriNex.Packages.AI.Utility
{
    [Serializable]
    public struct KeyValue
    {
        public float Key;
        public float Value;
    }
}
