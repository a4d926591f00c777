/*
 * Holds a mutable, Unity-serializable number as a signed float prefix times an integer power of
 * ten. The constructor normalizes the prefix magnitude into [1, 10). Addition aligns both prefixes
 * to the smaller power, while multiplication and division combine prefixes and sum powers; both
 * paths renormalize through the constructor. Comparisons rank by sign, then by power and prefix. The
 * implicit conversions route through the Scientify extension methods. The Prefix and Power setters
 * raise PropertyChanged, and only when the value actually changes.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;

namespace Fentator.FloatingPoint{
    [Serializable]
    public class ScientificFloat{
        [SerializeField] private float _prefix;
        [SerializeField] private int _power;

        public event Action PropertyChanged;

        public ScientificFloat(){
            _prefix = 0;
            _power = 0;
        }

        /// <summary>
        /// Strips the sign, then shifts by the truncated Log10 of the magnitude. For example, 123.4
        /// with power 2 shifts by 2 and becomes 1.234 with power 4. The sign is restored
        /// afterwards.
        /// </summary>
        public ScientificFloat(float prefix, int power){
            float absPrefix = Mathf.Abs(prefix);
            if(absPrefix >= 10 || absPrefix < 1){
                int prefixShift = (int) Mathf.Log10(absPrefix);
                absPrefix /= Mathf.Pow(10, prefixShift);
                power += prefixShift;
            }
            // A magnitude below 1 is not lifted, because the truncated Log10 of 0.5 is 0, so such
            // prefixes throw. The arithmetic helpers therefore bring their results to at least 1
            // before they construct.
            if(absPrefix < 1) throw new ArgumentException("Prefix of a scientific expression should be higher than 1!");
            _prefix = absPrefix * Mathf.Sign(prefix);
            _power = power;
        }

        public float Prefix{
            get{
                return _prefix;
            } 
            // Both setters store raw values without normalizing them.
            set{
                if(_prefix == value) return;
                _prefix = value;
                RaisePropertyChanged();
            }
        }

        public int Power{
            get{
                return _power;
            }
            set{
                if(_power == value) return;
                _power = value;
                RaisePropertyChanged();
            }
        }

        public override string ToString(){
            if(Power < 0) return Prefix + "E" + Power;
            else return Prefix + "E+" + Power;
        }

        private void RaisePropertyChanged(){
            PropertyChanged?.Invoke();
        }

        /// <summary>
        /// Each access builds a new instance, so a caller can mutate the result without affecting
        /// others.
        /// </summary>
        public static ScientificFloat Zero{get{return new ScientificFloat();}}
        public static ScientificFloat MaxValue{get{return new ScientificFloat(9.99999f, int.MaxValue);}}
        public static ScientificFloat MinValue{get{return new ScientificFloat(9.99999f, int.MinValue);}}

        private static float ClampPrefix(float prefix){
            if(float.IsPositiveInfinity(prefix) || prefix >= float.MaxValue) return 9.99f;
            if(float.IsNegativeInfinity(prefix) || prefix <= float.MinValue) return -9.99f;
            return prefix;
        }
        
        private static int NoOverflow(long a){
            if(a > int.MaxValue) return int.MaxValue;
            if(a < int.MinValue) return int.MinValue;
            return (int) a;
        }

        /// <summary>
        /// Rescales both prefixes to the smaller power, adds them in double and renormalizes. For
        /// 5e3 + 7e2 this gives 50 + 7 = 57 at power 2; Log10 57 ≈ 1.76 truncates to 1, so the
        /// result is 5.7 at power 3.
        /// </summary>
        private static ScientificFloat AddInternal(float aPrefix, float bPrefix, int aPower, int bPower){
            int minPower = Math.Min(aPower, bPower);
            float aScaled = ClampPrefix(aPrefix * Mathf.Pow(10, aPower - minPower));
            float bScaled = ClampPrefix(bPrefix * Mathf.Pow(10, bPower - minPower));
            double result = aScaled + bScaled;
            // Exact cancellation returns Zero, since Log10 of 0 is negative infinity.
            if(result == 0f) return ScientificFloat.Zero;
            double shift = Math.Log10(Math.Abs(result));
            // Flooring negative logs moves results below 1 up into [1, 10). For 0.5, Log10 ≈ -0.3
            // floors to -1, giving a prefix of 5 and a power one lower.
            if(shift < 0) shift = Math.Floor(shift);
            result = result / Math.Pow(10, (int) shift);
            minPower = NoOverflow((long) minPower + (int) shift);
            return new ScientificFloat(ClampPrefix((float)result), minPower);
        }

        /// <summary>
        /// Multiplies the prefixes and adds the powers, then moves one order into the power when
        /// the product reaches 10. For example, 4 × 5 = 20 becomes 2 with the power sum plus 1.
        /// </summary>
        private static ScientificFloat MultiplyInternal(float aPrefix, float bPrefix, int aPower, int bPower){
            float result = aPrefix * bPrefix;
            long power = (long) aPower + bPower;
            int shift = (int) Mathf.Log10(Mathf.Abs(result));
            return new ScientificFloat(ClampPrefix(result/Mathf.Pow(10, shift)), NoOverflow(power + shift));
        }

        public static ScientificFloat operator + (ScientificFloat a, ScientificFloat b){
            // When the powers are more than 30 apart, the operand of larger magnitude (a zero being
            // the smallest) is returned itself, not a copy. This also keeps Mathf.Pow(10,
            // difference) in AddInternal within float range.
            if(Mathf.Abs(a.Power - b.Power) > 30) return b.Prefix == 0 || (a.Prefix != 0 && a.Power > b.Power) ? a : b;
            return AddInternal(a.Prefix, b.Prefix, a.Power, b.Power);
        }

        public static ScientificFloat operator - (ScientificFloat a, ScientificFloat b){
            // As in +, past 30 powers apart the operand of larger magnitude decides the result.
            bool aIsLarger = b.Prefix == 0 || (a.Prefix != 0 && a.Power > b.Power);
            if( aIsLarger && Mathf.Abs(a.Power - b.Power) > 30) return a;
            else if(!aIsLarger && Mathf.Abs(a.Power - b.Power) > 30) return new ScientificFloat(-b.Prefix, b.Power);
            else return AddInternal(a.Prefix, - b.Prefix, a.Power, b.Power);
        }

        public static ScientificFloat operator * (ScientificFloat a, ScientificFloat b){
            if(a.Prefix == 0 || b.Prefix == 0) return ScientificFloat.Zero;
            return MultiplyInternal(a.Prefix, b.Prefix, a.Power, b.Power);
        }

        /// <summary>
        /// Computes a.Prefix × (10 / b.Prefix) at power a.Power - b.Power - 1, which keeps the
        /// factor in (1, 10] and the product at least 1. For 6e5 / 2e2 this gives 6 × 5 = 30 at
        /// power 2, normalized to 3e3.
        /// </summary>
        public static ScientificFloat operator / (ScientificFloat a, ScientificFloat b){
            if(a.Prefix == 0) return ScientificFloat.Zero;
            if(b.Prefix == 0) throw new DivideByZeroException();
            int power = - b.Power;
            // When a.Power is int.MaxValue, the negated power is capped at 0 so the power sum
            // cannot pass int.MaxValue.
            if(a.Power == int.MaxValue && power > 0) power = 0;
            return MultiplyInternal(a.Prefix, 10f / b.Prefix , a.Power, power - 1);
        }

        /// <summary>
        /// Truncates the quotient to an integer, keeping Power places of its prefix (at most 7, a
        /// float's precision), or zeroes it when the quotient is below 1, then subtracts b times
        /// that quotient. For 7 % 2 the quotient 3.5 truncates to 3, and 7 - 6 = 1; for 70 % 2
        /// the quotient 3.5e1 keeps 35, and 70 - 70 = 0.
        /// </summary>
        public static ScientificFloat operator % (ScientificFloat a, ScientificFloat b){
            ScientificFloat division = a / b;
            int places = Math.Min(division.Power, 7);
            if(division.Power < 0) division.Prefix = 0f;
            else division.Prefix = (float) (Math.Truncate((decimal) division.Prefix * (decimal) Math.Pow(10, places)) / (decimal) Math.Pow(10, places));
            return a - b * division;
        }

        public static bool operator == (ScientificFloat a, ScientificFloat b){
            if(object.Equals(a, null) && object.Equals(b, null))return true;
            if(object.Equals(a, null) || object.Equals(b, null)) return false;
            // Zeros are equal whatever their power; any other pair needs identical power and
            // prefix.
            return (a.Prefix == 0 && b.Prefix == 0) || (a.Power == b.Power && a.Prefix == b.Prefix);
        }
        public static bool operator != (ScientificFloat a, ScientificFloat b){
            if(object.Equals(a, null) && object.Equals(b, null)) return false;
            if(object.Equals(a, null) || object.Equals(b, null)) return true;
            // Passing the same instance twice returns false; every other pair gets the negation of
            // ==.
            if(!object.Equals(a, b) && !(a.Prefix == 0 && b.Prefix == 0)) return a.Power != b.Power || a.Prefix != b.Prefix;
            return false;
        }

        public static bool operator > (ScientificFloat a, ScientificFloat b){
            // A zero or opposite signs rank by prefix alone. Same signs rank by power first and
            // compare prefixes only when the powers match, so 1e5 > 9.9e4 and -9.9e4 > -1e5.
            if(a.Prefix * b.Prefix <= 0) return a.Prefix > b.Prefix;
            if(a.Power != b.Power) return (a.Power > b.Power) == (a.Prefix > 0);
            else return a.Prefix > b.Prefix;
        }
        public static bool operator < (ScientificFloat a, ScientificFloat b){
            if(a.Prefix * b.Prefix <= 0) return a.Prefix < b.Prefix;
            if(a.Power != b.Power) return (a.Power < b.Power) == (a.Prefix > 0);
            else return a.Prefix < b.Prefix;
        }
        public static bool operator >= (ScientificFloat a, ScientificFloat b){
            return a == b || a > b; 
        }
        public static bool operator <= (ScientificFloat a, ScientificFloat b){
            return a == b || a < b;
        }

        public static implicit operator ScientificFloat (float a){
            return a.Scientify();
        }

        /// <summary>
        /// int and UInt64 widen to decimal, which represents every value of both exactly, before
        /// Scientify runs.
        /// </summary>
        public static implicit operator ScientificFloat (int a){
            return ((decimal)a).Scientify();
        }

        public static implicit operator ScientificFloat (UInt64 a){
            return ((decimal)a).Scientify();
        }

        public static implicit operator ScientificFloat (decimal a){
            return a.Scientify();
        }

        public static implicit operator ScientificFloat (double a){
            return a.Scientify();
        }

        public static explicit operator double (ScientificFloat a){
            try{
                return a.Prefix * Math.Pow(10, a.Power);
            }catch(OverflowException e){
                Debug.LogError(a.ToString() +" cannot be converted to double. Overflow");
                return 0;
            }
        }

        public static explicit operator UInt64 (ScientificFloat a){
            try{
                return (ulong) (a.Prefix * Math.Pow(10, a.Power));
            }catch(OverflowException e){
                Debug.LogError(a.ToString() +" cannot be converted to ulong. Overflow");
                return 0;
            }
        }

        /// <summary>
        /// On equal operands, Max returns b and Min returns a.
        /// </summary>
        public static ScientificFloat Max(ScientificFloat a, ScientificFloat b){
            if(a > b) return a;
            else return b;
        }

        public static ScientificFloat Min(ScientificFloat a, ScientificFloat b){
            if(a > b) return b;
            else return a;
        }
    }
}
