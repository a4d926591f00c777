using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Dranolio.Plugins.Utility;
using UnityEngine;

namespace Dranolio.Plugins.DraneVel.Models
{
    public class DictStat<TKey, TValue> : StringStat
    {
        private ObservableDict<TKey, TValue> _observableDict;

        public DictStat(string current) : base(current)
        {
            if (string.IsNullOrEmpty(current))
            {
                _observableDict = new ObservableDict<TKey, TValue>();
            }
            else
            {
                _observableDict = JsonUtility.FromJson<ObservableDict<TKey, TValue>>(current);
            }
            Current = (ObscuredString) JsonUtility.ToJson(_observableDict);
            _observableDict.Changed += ObservableDictOnChanged;
        }

        ~DictStat()
        {
            _observableDict.Changed -= ObservableDictOnChanged;
        }

        private void ObservableDictOnChanged()
        {
            IsDirty = true;
            Current = (ObscuredString) JsonUtility.ToJson(_observableDict);
        }

        public override void Reconstruct(string value)
        {
            base.Reconstruct(value);
            Current = (ObscuredString) value;
            _observableDict.Changed -= ObservableDictOnChanged;
            _observableDict = new ObservableDict<TKey, TValue>(
                JsonUtility.FromJson<ObservableDict<TKey, TValue>>((string) Current));
            _observableDict.Changed += ObservableDictOnChanged;
        }

        protected override void ValidateType(Type type)
        {
            if (!type.Name.Contains("ObservableDict"))
                throw new InvalidCastException();
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            return (T) Convert.ChangeType(_observableDict, typeof(T));
        }

        public override bool Set<T>(T value)
        {
            if (typeof(T) != typeof(string)) throw new InvalidCastException();
            var temp = Convert.ToString(value);
            if ((ObscuredString) temp == Current) return false;
            Current = (ObscuredString) temp;
            var obj = JsonUtility.FromJson<ObservableDict<TKey, TValue>>((string) Current);
            _observableDict.Clear();
            foreach (var key in obj)
            {
                _observableDict.Add(key.Key, key.Value);
            }

            IsDirty = true;
            return true;
        }

        public override Type GetStatType()
        {
            return typeof(ObservableDict<TKey, TValue>);
        }

    }
}
