// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): holds the value plainly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>
    {
        /// <summary>
        /// Unencrypted here; Anti-Cheat Toolkit keeps it encrypted in memory and its detector can
        /// flag tampering.
        /// </summary>
        private long _value;

        private ObscuredLong(long value)
        {
            _value = value;
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong value)
        {
            return value._value;
        }

        public bool Equals(ObscuredLong other)
        {
            return _value.Equals(other._value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredLong other && Equals(other);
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
