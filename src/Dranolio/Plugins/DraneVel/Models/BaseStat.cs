/*
 * Abstract base for typed stats: subclasses check the requested type, store the value and call
 * base Set, which marks the stat dirty and so raises Changed.
 */
using System;
using Sirenix.OdinInspector;

namespace Dranolio.Plugins.DraneVel.Models
{
    public abstract class BaseStat
    {
        private bool _isDirty;
        /// <summary>
        /// Changed fires each time IsDirty is set to true, even if it was already true; setting it
        /// to false raises nothing.
        /// </summary>
        [ShowInInspector, ReadOnly, PropertyOrder(5)] public bool IsDirty { get => _isDirty; set { _isDirty = value; if (!value) return; Changed?.Invoke(); } }
        public event Action Changed;
        public abstract T Get<T>();

        public virtual bool Set<T>(T value)
        {
            IsDirty = true;
            return true;
        }

        public abstract Type GetStatType();

        protected virtual void ValidateType(Type type)
        {
            // Only the exact type passes, so a subclass or a convertible type such as long for an
            // int stat throws.
            if (type != GetStatType()) throw new InvalidCastException();
        }
    }
}
