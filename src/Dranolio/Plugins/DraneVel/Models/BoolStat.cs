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
            Current = (ObscuredBool) current;
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            return (T) Convert.ChangeType((bool) Current, typeof(T));
        }

        public override bool Set<T>(T value)
        {
            ValidateType((typeof(T)));
            var temp = Convert.ToBoolean(value);
            if (temp == (bool) Current) return false;
            Current = (ObscuredBool) temp;
            return base.Set(temp);
        }

        public override Type GetStatType()
        {
            return typeof(bool);
        }
    }
}
