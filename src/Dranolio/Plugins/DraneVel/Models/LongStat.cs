/*
 * Holds a long that every Set clamps to [Min, Max] using Math.Min and Math.Max; Get and Set accept
 * only T of long.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;

namespace Dranolio.Plugins.DraneVel.Models
{
    public class LongStat : BaseStat
    {
        [ShowInInspector, ReadOnly, PropertyOrder(1)] public ObscuredLong Min { get; private set; }
        [ShowInInspector, ReadOnly, PropertyOrder(2)] public ObscuredLong Max { get; private set; }
        [ShowInInspector, ReadOnly, PropertyOrder(4)] public ObscuredLong Current { get; private set; }

        public LongStat(long min, long max, long current)
        {
            Min = min;
            Max = max;
            // The starting value is stored as given, without clamping.
            Current = current;
        }

        public LongStat(long min, long max)
        {
            Min = min;
            Max = max;
            // Without a starting value the stat begins at Min.
            Current = Min;
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            return (T) Convert.ChangeType((long) Current, typeof(T));
        }

        public override bool Set<T>(T value)
        {
            ValidateType((typeof(T)));
            // Example: with Min 0 and Max 100, Set(-5L) stores 0.
            var clamped = Math.Min((long) Max, Math.Max((long) Min, Convert.ToInt64(value)));
            // An equal value returns false and leaves IsDirty alone.
            if (clamped == (long) Current) return false;
            Current = clamped;
            return base.Set(clamped);
        }

        public override Type GetStatType()
        {
            return typeof(long);
        }
    }
}
