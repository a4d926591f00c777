using System;
using RalriNex.Packages.InGameProfile.Enums;
using RocketUtils.SerializableDictionary;
using UnityEngine;

namespace RalriNex.Packages.InGameProfile.Models
{
    // A flag per nationality, and the flag shown for a nationality without one.
    [Serializable]
    public class FlagDictionary
    {
        public NationalityFlagDictionary Flags = new NationalityFlagDictionary();
        public Sprite Global;

        [Serializable]
        public class NationalityFlagDictionary : SerializableDictionary<Nationality, Sprite>
        {
        }
    }
}
