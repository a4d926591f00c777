using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dranolio.Plugins.Utility
{
    /// <summary>
    /// A list that raises Changed when it is modified; JsonUtility keeps it as {"_list":[...]}.
    /// </summary>
    [Serializable]
    public class ObservableList<T>
    {
        [SerializeField] private List<T> _list = new List<T>();

        public event Action Changed;

        public int Count => _list.Count;

        public ObservableList()
        {
        }

        public ObservableList(ObservableList<T> other)
        {
            _list.AddRange(other._list);
        }

        public void Add(T item)
        {
            _list.Add(item);
            Changed?.Invoke();
        }

        public bool Remove(T item)
        {
            if (!_list.Remove(item))
            {
                return false;
            }

            Changed?.Invoke();
            return true;
        }

        public void Clear()
        {
            _list.Clear();
            Changed?.Invoke();
        }

        public List<T>.Enumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
