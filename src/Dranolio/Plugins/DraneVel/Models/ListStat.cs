/*
 * Keeps a list stat both as a live ObservableList and as JSON text in the inherited Current
 * string. Edits to the list raise its Changed event, whose handler re-serializes into Current and
 * marks the stat dirty. Set and Reconstruct parse incoming JSON back into the list. Callers read
 * the list through Get and write raw JSON through Set with T of string.
 */
using System;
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
                // JsonUtility cannot read a bare top-level array, so input without a _list field
                // is wrapped; for example [1,2] becomes {"_list" : [1,2]}.
                if (!current.Contains("_list"))
                {
                    current = $"{{\"_list\" : {current }}}";
                }
                _observableList = JsonUtility.FromJson<ObservableList<T1>>(current);
            }

            // Re-serializing stores Current in JsonUtility's normalized form, which is what Set
            // later compares against.
            Current = JsonUtility.ToJson(_observableList);
            _observableList.Changed += ObservableListOnChanged;
        }

        ~ListStat()
        {
            _observableList.Changed -= ObservableListOnChanged;
        }

        private void ObservableListOnChanged()
        {
            IsDirty = true;
            Current = JsonUtility.ToJson(_observableList);
        }

        /// <summary>
        /// Parses value as given, without the array wrapping the constructor applies, and moves the
        /// handler from the old list to the new one.
        /// </summary>
        public override void Reconstruct(string value)
        {
            base.Reconstruct(value);
            Current = value;
            _observableList.Changed -= ObservableListOnChanged;
            _observableList = new ObservableList<T1>(JsonUtility.FromJson<ObservableList<T1>>(Current));
            _observableList.Changed += ObservableListOnChanged;
        }

        protected override void ValidateType(Type type)
        {
            // Matches by type name only, so any type whose name contains ObservableList is
            // accepted here.
            if (!type.Name.Contains("ObservableList"))
                throw new InvalidCastException();
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            // For T exactly the list's type, Convert.ChangeType returns the held instance itself,
            // so changes through it are tracked.
            return (T) Convert.ChangeType(_observableList, typeof(T));
        }

        public override bool Set<T>(T value)
        {
            if (typeof(T) != typeof(string)) throw new InvalidCastException();
            var json = Convert.ToString(value);
            if (json == Current) return false;
            Current = json;
            var parsed = JsonUtility.FromJson<ObservableList<T1>>(Current);
            // Refilling the existing list keeps references already returned by Get valid.
            _observableList.Clear();
            foreach (var item in parsed)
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
