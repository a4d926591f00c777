// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    // Listeners are called in the order they were added; removing during Invoke takes effect next time.
    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> _listeners = new List<Delegate>();

        internal void Add(Delegate call)
        {
            if (call != null)
            {
                _listeners.Add(call);
            }
        }

        internal void Remove(Delegate call) => _listeners.Remove(call);

        public void RemoveAllListeners() => _listeners.Clear();

        internal void Each<T>(Action<T> call) where T : Delegate
        {
            foreach (var listener in _listeners.ToArray())
            {
                try
                {
                    call((T)listener);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
