/*
 * Observable value holders: assigning Value stores it and then raises Changed with the new value
 * on every assignment, even when the value is unchanged. Constructors that take a value go through
 * the same setter, but no handler can be attached yet, so nothing is raised. The bool, float and
 * Vector2 subclasses add an implicit conversion to the raw value, so a holder can stand where the
 * plain type is expected.
 */
using System;

namespace RalriNex.Utility
{
    public class PublisherVariable<T>
    {
        private T _value;
        private int _manipulatorHashCode;
        /// <summary>
        /// Kept private behind explicit add and remove accessors, so outside code can subscribe but
        /// never raise it.
        /// </summary>
        private event Action<T> _changed;
        public event Action<T> Changed
        {
            add => _changed += value;
            remove => _changed -= value;
        }

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                // Handlers run synchronously inside the setter; a handler that assigns Value again
                // re-enters it.
                _changed?.Invoke(_value);
            }
        }

        public PublisherVariable() { }

        public PublisherVariable(T value)
        {
            Value = value;
        }
        
        public PublisherVariable(int manipulatorHashCode)
        {
            _manipulatorHashCode = manipulatorHashCode;
        }
        public PublisherVariable(int manipulatorHashCode, T value)
        {
            _manipulatorHashCode = manipulatorHashCode;
            Value = value;
        }

        /// <summary>
        /// Sets Value only for the manipulator whose hash code this variable was created with.
        /// </summary>
        public void Set(T value, int hashCode)
        {
            if (hashCode == _manipulatorHashCode)
            {
                Value = value;
            }
        }
    }

    public class PublisherBool: PublisherVariable<bool>
    {
        /// <summary>
        /// Reads Value; converting a null reference throws NullReferenceException.
        /// </summary>
        public static implicit operator bool(PublisherBool reference)
        {
            return reference.Value;
        }

        public PublisherBool() { }

        public PublisherBool(bool value) : base(value)
        {
        }
        
        public PublisherBool(int manipulatorHashCode) : base(manipulatorHashCode)
        {
        }
        public PublisherBool(int manipulatorHashCode, bool value) : base(manipulatorHashCode, value)
        {
        }
    }
    
    public class PublisherFloat: PublisherVariable<float>
    {
        public static implicit operator float(PublisherFloat reference)
        {
            return reference.Value;
        }
        
        public PublisherFloat() { }
            
        public PublisherFloat(float value) : base(value)
        {
        }
        
        public PublisherFloat(int manipulatorHashCode) : base(manipulatorHashCode)
        {
        }
        public PublisherFloat(int manipulatorHashCode, float value) : base(manipulatorHashCode, value)
        {
        }
    }
    
    public class PublisherVector2: PublisherVariable<UnityEngine.Vector2>
    {
        public static implicit operator UnityEngine.Vector2(PublisherVector2 reference)
        {
            return reference.Value;
        }
        
        public PublisherVector2() { }

        public PublisherVector2(UnityEngine.Vector2 value) : base(value)
        {
        }

        public PublisherVector2(int manipulatorHashCode) : base(manipulatorHashCode)
        {
        }

        public PublisherVector2(int manipulatorHashCode, UnityEngine.Vector2 value) : base(manipulatorHashCode, value)
        {
        }
    }
}
