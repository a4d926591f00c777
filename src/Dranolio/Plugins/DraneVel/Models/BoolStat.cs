/*
 * Holds one boolean stat; Get and Set accept only T of bool, and Set reports whether the stored
 * value actually changed.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;

namespace Dranolio.Plugins.DraneVel.Models
{
    public class BoolStat : BaseStat
    {
        [ShowInInspector, ReadOnly, PropertyOrder(4)] public ObscuredBool Current { get; private set; }

        public BoolStat(bool current)
        {
            Current = current;
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            return (T) Convert.ChangeType((bool) Current, typeof(T));
        }

        public override bool Set<T>(T value)
        {
            ValidateType((typeof(T)));
            var newValue = Convert.ToBoolean(value);
            // An unchanged value returns false before base Set, so IsDirty keeps its current state
            // and Changed does not fire.
            if (newValue == (bool) Current) return false;
            Current = newValue;
            return base.Set(newValue);
        }

        public override Type GetStatType()
        {
            return typeof(bool);
        }
    }
}
