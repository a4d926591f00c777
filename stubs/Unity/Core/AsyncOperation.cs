// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;

namespace UnityEngine
{
    // A coroutine that yields it resumes once isDone. Subclasses (web requests) call Complete() when finished.
    public class AsyncOperation : YieldInstruction
    {
        private bool _isDone;
        private Action<AsyncOperation> _completed;

        public bool isDone => _isDone;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (_isDone)
                {
                    value?.Invoke(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove => _completed -= value;
        }

        protected internal void Complete()
        {
            if (_isDone)
            {
                return;
            }
            _isDone = true;
            _completed?.Invoke(this);
        }
    }
}
