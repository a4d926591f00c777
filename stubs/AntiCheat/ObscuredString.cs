// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): holds the value plainly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        /// <summary>
        /// The text is kept unencrypted, unlike Anti-Cheat Toolkit, which stores it encrypted in
        /// memory and decrypts it on each read.
        /// </summary>
        private readonly string _value;

        private ObscuredString(string value)
        {
            _value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return value?._value;
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return string.Equals(a?._value, b?._value);
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return !(a == b);
        }

        public static bool operator ==(string a, ObscuredString b)
        {
            return string.Equals(a, b?._value);
        }

        public static bool operator !=(string a, ObscuredString b)
        {
            return !(a == b);
        }

        public bool Equals(ObscuredString other)
        {
            return other is object && _value == other._value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredString other && Equals(other);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
