using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Dranolio.Plugins.Utility;
using UnityEngine;

namespace Dranolio.Plugins.DraneVel.Models
{
    public class ListStat<T1> : StringStat
    {
        private ObservableList<T1> _observableList;

        public ListStat(string current) : base(current)
        {
            if (string.IsNullOrEmpty(current))
            {
                _observableList = new ObservableList<T1>();
            }
            else
            {
                if (!current.Contains("_list"))
                {
                    current = $"{{\"_list\" : {current }}}";
                }
                _observableList = JsonUtility.FromJson<ObservableList<T1>>(current);
            }

            Current = (ObscuredString) JsonUtility.ToJson(_observableList);
            _observableList.Changed += ObservableListOnChanged;
        }

        ~ListStat()
        {
            _observableList.Changed -= ObservableListOnChanged;
        }

        private void ObservableListOnChanged()
        {
            IsDirty = true;
            Current = (ObscuredString) JsonUtility.ToJson(_observableList);
        }

        public override void Reconstruct(string value)
        {
            base.Reconstruct(value);
            Current = (ObscuredString) value;
            _observableList.Changed -= ObservableListOnChanged;
            _observableList = new ObservableList<T1>(JsonUtility.FromJson<ObservableList<T1>>((string) Current));
            _observableList.Changed += ObservableListOnChanged;
        }

        protected override void ValidateType(Type type)
        {
            if (!type.Name.Contains("ObservableList"))
                throw new InvalidCastException();
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            return (T) Convert.ChangeType(_observableList, typeof(T));
        }

        public override bool Set<T>(T value)
        {
            if (typeof(T) != typeof(string)) throw new InvalidCastException();
            var temp = Convert.ToString(value);
            if ((ObscuredString) temp == Current) return false;
            Current = (ObscuredString) temp;
            var obj = JsonUtility.FromJson<ObservableList<T1>>((string) Current);
            _observableList.Clear();
            foreach (var item in obj)
            {
                _observableList.Add(item);
            }

            IsDirty = true;
            return true;
        }

        public override Type GetStatType()
        {
            return typeof(ObservableList<T1>);
        }

    }
}
