/*
 * Holds an int that every Set clamps to [Min, Max]; Get and Set accept only T of int.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Dranolio.Plugins.DraneVel.Models
{
    public class IntStat : BaseStat
    {
        [ShowInInspector, ReadOnly, PropertyOrder(1)] public ObscuredInt Min { get; private set; }
        [ShowInInspector, ReadOnly, PropertyOrder(2)] public ObscuredInt Max { get; private set; }
        [ShowInInspector, ReadOnly, PropertyOrder(4)] public ObscuredInt Current { get; private set; }

        public IntStat(int min, int max, int current)
        {
            Min = min;
            Max = max;
            // The starting value is stored as given, without clamping.
            Current = current;
        }

        public IntStat(int min, int max)
        {
            Min = min;
            Max = max;
            // Without a starting value the stat begins at Min.
            Current = Min;
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            return (T) Convert.ChangeType((int) Current, typeof(T));
        }

        public override bool Set<T>(T value)
        {
            ValidateType((typeof(T)));
            // Example: with Min 0 and Max 10, Set(12) stores 10, and a second Set(12) then returns
            // false.
            var clamped = Mathf.Clamp(Convert.ToInt32(value), (int) Min, (int) Max);
            // An equal value returns false and leaves IsDirty alone.
            if (clamped == (int) Current) return false;
            Current = clamped;
            return base.Set(clamped);
        }

        public override Type GetStatType()
        {
            return typeof(int);
        }
    }
}
