// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            None,
            Frame,
            Seconds,
            FixedUpdate,
            EndOfFrame,
            Coroutine,
            Async
        }

        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _root;
        internal readonly string _methodName;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal Wait _wait;
        internal double _until;
        internal int _yieldFrame;
        internal int _yieldTick;
        internal Coroutine _waitingOn;
        internal AsyncOperation _async;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            _owner = owner;
            _root = root;
            _methodName = methodName;
            _stack.Push(root);
        }
    }
}
