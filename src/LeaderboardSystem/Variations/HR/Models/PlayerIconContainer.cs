/*
 * Asset listing the sprites for player profile icons, read by position.
 */
using System;
using Random = System.Random;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Models
{
    [CreateAssetMenu(menuName = "Game/Player Icons")]
    public class PlayerIconContainer: ScriptableObject
    {
        public Sprite[] Icons;

        public Sprite this[int index] => Icons[index];

        public int Count => Icons.Length;

        /// <summary>
        /// Seeds a new System.Random on each call, so a given seed and Count always give the same
        /// index in 0 to Count-1.
        /// </summary>
        public int GetRandomIconIndex(int seed=0)
        {
            Random rnd = new Random(seed);
            return rnd.Next(Count);
        }
    }
}
