/*
 * Looks up a region's flag with a case-insensitive linear search and falls back to DefaultFlag
 * when the arrays are missing, the region is empty or nothing matches.
 */
using System;
using UnityEngine;

namespace Game.Scripts.Models.Leaderboards
{
    // Flag sprites by region code (Regions[i] shows Flags[i]); DefaultFlag for a region without one.
    public class CountryFlagsContainer : ScriptableObject
    {
        public string[] Regions;
        public Sprite[] Flags;
        public Sprite DefaultFlag;

        public Sprite GetFlag(string region)
        {
            if (Regions != null && Flags != null && !string.IsNullOrEmpty(region))
            {
                // The loop stops at the shorter array, so a region whose index has no sprite gives
                // DefaultFlag instead of an index error. If a region is listed twice, the first
                // entry wins.
                for (int i = 0; i < Regions.Length && i < Flags.Length; i++)
                {
                    if (string.Equals(Regions[i], region, StringComparison.OrdinalIgnoreCase))
                    {
                        return Flags[i];
                    }
                }
            }

            return DefaultFlag;
        }
    }
}
