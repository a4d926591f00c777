/*
 * Holds a date as a tick count bounded by the full DateTime range; Get rebuilds a DateTime from
 * the ticks, Set stores a DateTime's ticks, and both accept only T of DateTime.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;

namespace Dranolio.Plugins.DraneVel.Models
{
    public class DateStat : BaseStat
    {
        [ShowInInspector, ReadOnly, PropertyOrder(1)] public ObscuredLong Min { get; private set; }
        [ShowInInspector, ReadOnly, PropertyOrder(2)] public ObscuredLong Max { get; private set; }
        [ShowInInspector, ReadOnly, PropertyOrder(4)] public ObscuredLong Current { get; private set; }

        public DateStat(long current)
        {
            Min = DateTime.MinValue.Ticks;
            Max = DateTime.MaxValue.Ticks;
            Current = current;
        }

        public DateStat()
        {
            Min = DateTime.MinValue.Ticks;
            Max = DateTime.MaxValue.Ticks;
            // With no value given, the date starts at DateTime.MinValue, which is zero ticks.
            Current = Min;
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            return (T) Convert.ChangeType(new DateTime((long) Current), typeof(T));
        }

        public override bool Set<T>(T value)
        {
            ValidateType((typeof(T)));
            var date = Convert.ToDateTime(value);
            // Clamps the ticks into [Min, Max]; because these are DateTime's own limits, any date
            // Convert.ToDateTime returns passes through unchanged.
            var clamped = Math.Min((long) Max, Math.Max((long) Min, date.Ticks));
            // The same tick count returns false without marking the stat dirty.
            if (clamped == (long) Current) return false;
            Current = clamped;
            return base.Set(clamped);
        }

        public override Type GetStatType()
        {
            return typeof(DateTime);
        }
    }
}
