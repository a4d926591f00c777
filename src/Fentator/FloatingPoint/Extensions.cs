/*
 * Turns decimal, float, double and digit strings into ScientificFloat values and back into double,
 * trims or randomizes their prefixes, and renders them as short suffixed text. The Scientify
 * overloads format the number with the "E" standard format, split it at the 'E', parse the
 * mantissa and the exponent, and pass both to the ScientificFloat constructor. Round and
 * FloorToInt write the Prefix of the instance they receive, so the caller's object changes as
 * well. Beautify groups the power in steps of three and gets the matching suffix from
 * PresentationPostFix.
 */
using UnityEngine;
using System;

namespace Fentator.FloatingPoint{
    public static class Extensions{
        /// <summary>
        /// Converts decimal value to scientific notation
        /// </summary>
        /// <param name="value">Decimal value to convert</param>
        /// <returns></returns>
        public static ScientificFloat Scientify(this decimal value){
            // Zero is returned before formatting. For 1234.5m, ToString("E") gives
            // "1.234500E+003": the text before 'E' parses to 1.2345, and "+003" parses to 3
            // because int.Parse accepts a leading sign.
            if (value == decimal.Zero) return ScientificFloat.Zero;
            string exponentialSerialized = value.ToString("E");
            int exponentStart  = exponentialSerialized.IndexOf('E') + 1;
            int exponentLength =  exponentialSerialized.Length - exponentStart;
            int end = exponentialSerialized.IndexOf('E');
            float prefix = float.Parse(exponentialSerialized.Substring(0, end));
            int power = int.Parse(exponentialSerialized.Substring(exponentStart, exponentLength));
            return new ScientificFloat(prefix, power);
        }

        /// <summary>
        /// Parses a decimal number to scientific notation
        /// </summary>
        /// <param name="s">Number to parse</param>
        /// <returns></returns>
        public static ScientificFloat ParseScientificFloat(this string s){
            // Reads s as a plain digit string. The first six characters are divided by 10 to the
            // number of digits after the first one (at most five), and the power is the length
            // minus one. "1234567" gives 123456 / 1e5 = 1.23456 with power 6, and "42" gives 4.2
            // with power 1. An empty or unparseable string yields Zero.
            string leadingDigits = s.Substring(0, Mathf.Min(6, s.Length));
            int fractionDigits = Mathf.Min(5, Mathf.Max(s.Length - 1, 0));
            float floatNumber;
            if(float.TryParse(leadingDigits, out floatNumber)){
                int power = s.Length - 1;
                if(floatNumber == 0 && power == 0) return ScientificFloat.Zero;
                else return new ScientificFloat(floatNumber / Mathf.Pow(10, fractionDigits), power);
            }else return ScientificFloat.Zero;
        }

        /// <summary>
        /// Parses a string to scientific float. Scientific expression should be split by 'e'
        /// </summary>
        /// <param name="s">String to parse</param>
        /// <returns></returns>
        public static ScientificFloat ParseScientificFloatString(this string s){
            // Lower-casing lets either 'e' or 'E' split the text, so "2.5E12" gives 2.5 and 12. A
            // string without an 'e' leaves a single element, and split[1] then throws
            // IndexOutOfRangeException.
            s = s.ToLower();
            string[] split = s.Split('e');
            float value = float.Parse(split[0]);
            int power = int.Parse(split[1]);
            if(value == 0 && power == 0) return ScientificFloat.Zero;
            else return new ScientificFloat(value, power);
        }

        /// <summary>
        /// Converts Unity float values to ScientificFloat objects, that use an integer power to create numbers with higher digits than floats or longs
        /// </summary>
        public static ScientificFloat Scientify(this float value){
            if(Mathf.Abs(value) <= float.Epsilon) return ScientificFloat.Zero;
            string exponentialSerialized = value.ToString("E");
            int exponentStart = exponentialSerialized.IndexOf('E') + 1;
            int exponentLength = exponentialSerialized.Length - exponentStart;
            int end = exponentialSerialized.IndexOf('E');
            float prefix = float.Parse(exponentialSerialized.Substring(0, end));
            int power = int.Parse(exponentialSerialized.Substring(exponentStart, exponentLength));
            return new ScientificFloat(prefix, power);
        }

        /// <summary>
        /// Converts double values to ScientificFloat objects, that use an integer power to create numbers with higher digits than floats or longs
        /// </summary>
        public static ScientificFloat Scientify(this double value){
            if(Math.Abs(value) <= double.Epsilon) return ScientificFloat.Zero;
            string exponentialSerialized = value.ToString("E");
            int exponentStart = exponentialSerialized.IndexOf('E') + 1;
            int exponentLength = exponentialSerialized.Length - exponentStart;
            int end = exponentialSerialized.IndexOf('E');
            float prefix = float.Parse(exponentialSerialized.Substring(0, end));
            int power = int.Parse(exponentialSerialized.Substring(exponentStart, exponentLength));
            return new ScientificFloat(prefix, power);
        }
        
        /// <summary>
        /// Multiplies by a factor drawn from [1 - min, max + 1], inclusive for the float Range
        /// overload. For example, min 0.1 and max 0.2 give a factor between 0.9 and 1.2.
        /// </summary>
        public static ScientificFloat Random(this ScientificFloat value, float min, float max){
            float rand = UnityEngine.Random.Range(1 - min, max + 1f);
            return value * rand;
        }

        /// <summary>
        /// Keeps digits decimal places of the prefix, but never more than the absolute power.
        /// Prefix 1.23456 with power 5 becomes 1234.56, rounds to 1235 and scales back to 1.235.
        /// With power 1 only one place survives: 12.3456 becomes 12, so the prefix is 1.2.
        /// </summary>
        public static ScientificFloat Round(this ScientificFloat value, int digits = 3){
            int rounded = Mathf.RoundToInt(value.Prefix * (float)Math.Pow(10, Math.Min(digits, System.Math.Abs(value.Power))));
            value.Prefix = (float) (rounded * Math.Pow(10, - Math.Min(digits, Math.Abs(value.Power))));
            return value;
        }

        public static ScientificFloat FloorToInt(this ScientificFloat value, int digits = 3){
            int floor = Mathf.FloorToInt(value.Prefix * (float)Math.Pow(10, Math.Min(digits, System.Math.Abs(value.Power))));
            value.Prefix = floor * (float)Math.Pow(10, - Math.Min(digits, Math.Abs(value.Power)));
            return value;
        }

        public static double ToDouble(this ScientificFloat value){
            return value.Prefix * Math.Pow(10, value.Power); 
        }

        /// <summary>
        /// From power 3 upward, the prefix is multiplied by 10 to the power modulo 3, rounded to
        /// three places, printed with up to decimalPlaces fraction digits and suffixed. For
        /// example, 4.5678 with power 7 becomes 45.678 and prints as "45.68m". Smaller powers print
        /// the plain value with group separators, so 1.5 with power 2 prints as "150".
        /// </summary>
        public static string Beautify(this ScientificFloat data, int decimalPlaces = 2){
            int remainder = data.Power % 3;
            string formatting = "{0:0.";
            for (int i = 0; i < decimalPlaces; i++) formatting += "#";
            formatting += "}";
            if(data.Power >= 3) return string.Format(formatting, System.Math.Round(data.Prefix * System.Math.Pow(10, remainder),3)) + PresentationPostFix(data.Power);
            else return (data.Prefix * System.Math.Pow(10, data.Power)).ToString("n0");
        }

        /// <summary>
        /// Orders 0 to 4 use fixed suffixes. From order 5 on, the suffix is two lowercase letters
        /// counted from 'a' (ASCII 97), with the second letter cycling every 26 orders: order 5
        /// gives "aa", order 30 gives "az" and order 31 gives "ba".
        /// </summary>
        private static string PresentationPostFix(int power){
            int labelOrder = power/3;
            switch(labelOrder){
                case 0:
                    return "";
                case 1:
                    return "k";
                case 2:
                    return "m";
                case 3:
                    return "b";
                case 4:
                    return "t";
                default:
                    int asciiA = 97;
                    int shiftedAsciiValue = labelOrder - 5;
                    char secondLetter = (char)(asciiA + (shiftedAsciiValue % 26));
                    char firstLetter = (char)(asciiA + (shiftedAsciiValue / 26));
                    return firstLetter.ToString() + secondLetter.ToString();
            }
        }
    }
}
