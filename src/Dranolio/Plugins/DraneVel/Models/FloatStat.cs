/*
 * Holds a float that every Set clamps to [Min, Max]; Get and Set accept only T of float.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Dranolio.Plugins.DraneVel.Models
{
    public class FloatStat : BaseStat
    {
        [ShowInInspector, ReadOnly, PropertyOrder(1)] public ObscuredFloat Min { get; private set; }
        [ShowInInspector, ReadOnly, PropertyOrder(2)] public ObscuredFloat Max { get; private set; }
        [ShowInInspector, ReadOnly, PropertyOrder(4)] public ObscuredFloat Current { get; private set; }

        public FloatStat(float min, float max, float current)
        {
            Min = min;
            Max = max;
            // The starting value is stored as given, without clamping.
            Current = current;
        }

        public FloatStat(float min, float max)
        {
            Min = min;
            Max = max;
            // Without a starting value the stat begins at Min.
            Current = Min;
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            return (T) Convert.ChangeType((float)Current, typeof(T));
        }

        public override bool Set<T>(T value)
        {
            ValidateType((typeof(T)));
            // Example: with Min 0 and Max 1, Set(1.5f) stores 1.
            var clamped = Mathf.Clamp(Convert.ToSingle(value), (float) Min, (float) Max);
            // A difference below Mathf.Epsilon counts as unchanged and returns false without
            // marking the stat dirty.
            if (Math.Abs(clamped - (float) Current) < Mathf.Epsilon) return false;
            Current = clamped;
            return base.Set(clamped);
        }

        public override Type GetStatType()
        {
            return typeof(float);
        }
    }
}
