/*
 * Copies a color's red, green and blue and gives the copy a new alpha.
 */
using UnityEngine;

namespace RalriNex.Extensions
{
    public static class ColorExtensions
    {
        public static Color Alpha(this Color color, float alpha)
        {
            return new Color(color.r,color.g, color.b, alpha);
        }
    }
}
