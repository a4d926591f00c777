/*
 * Shortens integers for display. Magnitudes of 10,000 or more become K, M, B (and T for long)
 * figures with at most one decimal, truncated rather than rounded. Smaller values are printed in
 * full with group separators. Every comma in the output is replaced by a dot, so culture
 * separators come out as dots. Negative inputs go through the positive path and get a leading
 * minus.
 */
using UnityEngine;

namespace RalriNex.Extensions
{
    public static class KiloFormatter
    {
        public static string KiloFormat(this int num)
        {
            // The threshold is 10,000, not 1,000, so 9,999 prints in full (9.999 where the culture
            // groups with commas) and 10,000 becomes 10K.
            if (num >= 10000)
            {
                if (num >= 1000000)
                    if (num >= 1000000000)
                    {
                        decimal dec = (decimal)num / 1000000000;
                        // Flooring ten times the value keeps one decimal without rounding up:
                        // 1,999,999,999 gives floor(19.99...) / 10 = 1.9, printed 1.9B.
                        dec = decimal.Floor(dec * 10) / 10;
                        // The 0.# format drops a zero decimal, so 2,000,000,000 prints 2B.
                        return $"{dec:0.#}B".Replace(',', '.');
                    }
                    else
                    {
                        decimal dec = (decimal)num / 1000000;
                        dec = decimal.Floor(dec * 10) / 10;

                        return $"{dec:0.#}M".Replace(',', '.');
                    }

                {   
                    // Reached only below a million, since both branches above return: 12,345
                    // becomes 12.3 and prints 12.3K.
                    decimal dec = (decimal)num / 1000;
                    dec = decimal.Floor(dec * 10) / 10;

                    return $"{dec:0.#}K".Replace(',', '.');
                }
            }
            // Negatives from -9,999 to -1 fall through to the plain format below.
            if (num <= -10000)
            {
                // Formats the magnitude and adds the sign: -12,345 prints -12.3K.
                return "-" + KiloFormat(Mathf.Abs(num));
            }
            else return num.ToString("N0").Replace(',', '.');
        }
        /// <summary>
        /// Same scheme for long, with an extra T step at a trillion: 1,250,000,000,000 floors to
        /// 1.2 and prints 1.2T.
        /// </summary>
        public static string KiloFormat(this long num)
        {
            if (num >= 10000)
            {
                if (num >= 1000000L)
                    if (num >= 1000000000L)
                        if (num >= 1000000000000L)
                        {   
                            decimal dec = (decimal)num / 1000000000000;
                            dec = decimal.Floor(dec * 10) / 10;

                            return $"{dec:0.#}T".Replace(',', '.');
                        }
                        else
                        {
                            decimal dec = (decimal)num / 1000000000;
                            dec = decimal.Floor(dec * 10) / 10;
                            return $"{dec:0.#}B".Replace(',', '.');
                        }
                    else
                    {
                        decimal dec = (decimal)num / 1000000;
                        dec = decimal.Floor(dec * 10) / 10;

                        return $"{dec:0.#}M".Replace(',', '.');
                    }
                {
                    // Reached only below a million, as every branch above returns.
                    decimal dec = (decimal)num / 1000;
                    dec = decimal.Floor(dec * 10) / 10;

                    return $"{dec:0.#}K".Replace(',', '.');
                }
            }
            if (num <= -10000)
            {
                // Negates and recurses, so -3,500,000 prints -3.5M.
                return "-" + (num * -1L).KiloFormat();
            }
            else
                return num.ToString("N0").Replace(',', '.');
        }
    }
}
