using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dranolio.Plugins.Utility
{
    /// <summary>
    /// A dictionary that raises Changed when it is modified; JsonUtility keeps it as {"_keys":[...],"_values":[...]}.
    /// </summary>
    [Serializable]
    public class ObservableDict<TKey, TValue>
    {
        [SerializeField] private List<TKey> _keys = new List<TKey>();
        [SerializeField] private List<TValue> _values = new List<TValue>();

        public event Action Changed;

        public ICollection<TValue> Values => _values.AsReadOnly();

        public TValue this[TKey key]
        {
            get
            {
                var index = _keys.IndexOf(key);
                if (index < 0)
                {
                    throw new KeyNotFoundException($"The given key '{key}' was not present in the dictionary.");
                }

                return _values[index];
            }
            set
            {
                var index = _keys.IndexOf(key);
                if (index < 0)
                {
                    _keys.Add(key);
                    _values.Add(value);
                }
                else
                {
                    _values[index] = value;
                }

                Changed?.Invoke();
            }
        }

        public ObservableDict()
        {
        }

        public ObservableDict(ObservableDict<TKey, TValue> other)
        {
            _keys.AddRange(other._keys);
            _values.AddRange(other._values);
        }

        public void Add(TKey key, TValue value)
        {
            if (_keys.Contains(key))
            {
                throw new ArgumentException($"An item with the same key has already been added. Key: {key}");
            }

            _keys.Add(key);
            _values.Add(value);
            Changed?.Invoke();
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            var index = _keys.IndexOf(key);
            value = index < 0 ? default : _values[index];
            return index >= 0;
        }

        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
            Changed?.Invoke();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            for (var i = 0; i < _keys.Count; i++)
            {
                yield return new KeyValuePair<TKey, TValue>(_keys[i], _values[i]);
            }
        }
    }
}
