// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): holds the value plainly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// Unencrypted here; Anti-Cheat Toolkit keeps it encrypted in memory and its detector can
        /// flag tampering.
        /// </summary>
        private int _value;

        private ObscuredInt(int value)
        {
            _value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value._value;
        }

        public bool Equals(ObscuredInt other)
        {
            return _value.Equals(other._value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt other && Equals(other);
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
