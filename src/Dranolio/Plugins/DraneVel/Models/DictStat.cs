/*
 * Keeps a dictionary stat both as a live ObservableDict and as JSON text in the inherited Current
 * string. Edits to the dictionary raise its Changed event, whose handler re-serializes into
 * Current and marks the stat dirty. Set and Reconstruct go the other way, parsing incoming JSON
 * into the dictionary. Callers read the dictionary through Get and write raw JSON through Set with
 * T of string.
 */
using System;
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
            // Serializing right after parsing stores Current in JsonUtility's own layout, so a
            // later Set compares against that normalized text.
            Current = JsonUtility.ToJson(_observableDict);
            _observableDict.Changed += ObservableDictOnChanged;
        }

        ~DictStat()
        {
            _observableDict.Changed -= ObservableDictOnChanged;
        }

        private void ObservableDictOnChanged()
        {
            IsDirty = true;
            Current = JsonUtility.ToJson(_observableDict);
        }

        /// <summary>
        /// Replaces the dictionary from saved JSON; the handler is detached from the old instance
        /// first, so later edits to that instance no longer touch Current or IsDirty.
        /// </summary>
        public override void Reconstruct(string value)
        {
            base.Reconstruct(value);
            Current = value;
            _observableDict.Changed -= ObservableDictOnChanged;
            _observableDict = new ObservableDict<TKey, TValue>(
                JsonUtility.FromJson<ObservableDict<TKey, TValue>>(Current));
            _observableDict.Changed += ObservableDictOnChanged;
        }

        protected override void ValidateType(Type type)
        {
            // Matches by type name only, so any type whose name contains ObservableDict passes
            // this check.
            if (!type.Name.Contains("ObservableDict"))
                throw new InvalidCastException();
        }

        public override T Get<T>()
        {
            ValidateType((typeof(T)));
            // When T is exactly the held dictionary's type, Convert.ChangeType returns that same
            // instance, so edits made through it are tracked.
            return (T) Convert.ChangeType(_observableDict, typeof(T));
        }

        public override bool Set<T>(T value)
        {
            // Writes take JSON text only, never a dictionary object.
            if (typeof(T) != typeof(string)) throw new InvalidCastException();
            var json = Convert.ToString(value);
            if (json == Current) return false;
            Current = json;
            var parsed = JsonUtility.FromJson<ObservableDict<TKey, TValue>>(Current);
            // Refilling the existing dictionary rather than replacing it keeps instances already
            // handed out by Get in step with the new data.
            _observableDict.Clear();
            foreach (var pair in parsed)
            {
                _observableDict.Add(pair.Key, pair.Value);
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
