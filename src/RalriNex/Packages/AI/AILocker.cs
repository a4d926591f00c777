/*
 * Serializable lock settings for a behaviour: whether it holds its state for a time, for how long,
 * whether priority is ignored once that time ends, and which logics may still switch it, each
 * after its own delay.
 */
using System;
using RalriNex.Packages.AI.Logics;
using UnityEngine;

namespace RalriNex.Packages.AI
{
    [Serializable]
    public class AILocker
    {
        [SerializeField] bool _useTimeLock;
        [SerializeField] float _lockDuration;
        [SerializeField] bool _ignorePriorityOnLockTimeEnd;

        [SerializeField, Tooltip("string; Locked state will let these logics to run and switch. \nFloat; run logic after duration.")] 
        LockExceptionDictionary _lockExceptionLogics;
        
        [System.Serializable]
        public class LockExceptionDictionary : RocketUtils.SerializableDictionary.SerializableDictionary<StateKey, float> { }
        

        /// <summary>
        /// Wraps a state key string so it can serve as a serialized dictionary key. The two
        /// implicit conversions let the exception dictionary be queried with a plain string, as
        /// AIStateBehaviour does with a logic's AIStateType.
        /// </summary>
        [Serializable]
        public struct StateKey
        {
            public static implicit operator string(StateKey stateKey)
            {
                return stateKey.Key;
            }

            // Must implement so implicit conversion will work
            public static implicit operator StateKey(string key)
            {
                return new StateKey {Key = key};
            }

            public string Key;

            /// <summary>
            /// Hashing and equality use only Key, and a null Key hashes to 0, so lookups match on
            /// ordinal string content.
            /// </summary>
            public override int GetHashCode()
            {
                return Key?.GetHashCode() ?? 0;
            }

            public override bool Equals(object value)
            {
                return Key == ((StateKey) value).Key;
            }
        }

        public bool UseTimeLock => _useTimeLock;
        public float LockDuration { get => _lockDuration; set => _lockDuration = value; }
        public bool IgnorePriorityOnLockTimeEnd => _ignorePriorityOnLockTimeEnd;
        public LockExceptionDictionary LockExceptionLogics => _lockExceptionLogics;
    }
}
