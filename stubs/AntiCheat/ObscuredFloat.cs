// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): holds the value plainly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        /// <summary>
        /// Unencrypted here; Anti-Cheat Toolkit keeps it encrypted in memory and its detector can
        /// flag tampering.
        /// </summary>
        private float _value;

        private ObscuredFloat(float value)
        {
            _value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value._value;
        }

        public bool Equals(ObscuredFloat other)
        {
            return _value.Equals(other._value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat other && Equals(other);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
