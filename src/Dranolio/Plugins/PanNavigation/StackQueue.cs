using System.Collections.Generic;

namespace Dranolio.Plugins.PanNavigation
{
    /// <summary>
    /// A waiting line that takes items at its back (Enqueue) or at its front (Push); Pop takes the front.
    /// </summary>
    public class StackQueue<T>
    {
        private readonly List<T> _items = new List<T>();

        public int Count => _items.Count;

        public void Enqueue(T item)
        {
            _items.Add(item);
        }

        public void Push(T item)
        {
            _items.Insert(0, item);
        }

        public T Pop()
        {
            var item = _items[0];
            _items.RemoveAt(0);
            return item;
        }

        /// <summary>
        /// The front item, or default when empty.
        /// </summary>
        public T PeekStack()
        {
            return _items.Count > 0 ? _items[0] : default;
        }

        public bool CheckIfExists(T item)
        {
            return _items.Contains(item);
        }

        public void Clear()
        {
            _items.Clear();
        }
    }
}
