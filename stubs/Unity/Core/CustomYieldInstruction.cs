// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System.Collections;

namespace UnityEngine
{
    // As in Unity, the coroutine runner treats it as a nested enumerator that waits while keepWaiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }
}
