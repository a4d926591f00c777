/*
 * Treats a float as a chance and rolls it against a uniform random draw from 0 to 1, so 0.3 passes
 * about three calls in ten.
 */
using UnityEngine;

namespace RalriNex.Extensions
{
    public static class FloatExtensions
    {
        public static bool Dice(this float value)
        {
            return value >= Random.Range(0f, 1f);
        }
    }
}
