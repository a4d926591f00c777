/*
 * Model asset for one behaviour type that also pools the runtime behaviour instances. The pools
 * are static dictionaries keyed by BehaviourType, so every model asset with the same type string
 * shares one passive list and one active list. GetBehaviour moves an instance from passive to
 * active, creating one through GetInstance when the passive list is empty, and subscribes to its
 * Recycled event. Recycle on the instance moves it back.
 */
using System.Collections.Generic;
using UnityEngine;
using RalriNex.Packages.AI.Enums;
using UnityEngine.Serialization;

namespace RalriNex.Packages.AI
{
    public abstract class AIBehaviourModel : ScriptableObject
    {
        [SerializeField] int _initialPoolObjectCount = 2;
        [SerializeField] 
        protected string RemoteKey;
        [SerializeField]
        string _behaviourType;
        [SerializeField]
        int _priority;
        [SerializeField]
        AILocker _lock;
        [SerializeField, Tooltip("Mevcut behaviour'ın state'i ile atanmak istenen behaviour type'i ayni ise nasil davranacagini belirler")] 
        AIBehaviourOverrideType _overrideType;

        public string BehaviourType => _behaviourType;
        public int Priority => _priority;

        public AILocker Lock => _lock;
        public AIBehaviourOverrideType OverrideType => _overrideType;

        /// <summary>
        /// These are static across all subclasses and assets. Only the first model to run OnEnable
        /// creates the dictionaries and pre-fills its own type with _initialPoolObjectCount
        /// instances. Later models only register empty lists for their type.
        /// </summary>
        private static bool _initialized = false;
        private static Dictionary<string, List<IAIBehaviour>> _passiveBehaviours = null;
        private static Dictionary<string, List<IAIBehaviour>> _activeBehaviours = null;
        void OnEnable()
        {
            if(!_initialized)
            {
                _initialized = true;
                _passiveBehaviours = new Dictionary<string, List<IAIBehaviour>>();
                _activeBehaviours = new Dictionary<string, List<IAIBehaviour>>();
                if (!_passiveBehaviours.ContainsKey(BehaviourType))
                {
                    _passiveBehaviours.Add(BehaviourType, new List<IAIBehaviour>());
                    _activeBehaviours.Add(BehaviourType, new List<IAIBehaviour>());
                }
                // With the default count of 2, the first two GetBehaviour calls for this type
                // reuse these instances, and the third creates a new one.
                for (int i = 0; i < _initialPoolObjectCount; i++)
                {
                    _passiveBehaviours[BehaviourType].Add(GetInstance());
                }
            }
            else
            {
                    if (!_passiveBehaviours.ContainsKey(BehaviourType))
                    {
                        _passiveBehaviours.Add(BehaviourType, new List<IAIBehaviour>());
                        _activeBehaviours.Add(BehaviourType, new List<IAIBehaviour>());
                    }
            }
        }

        protected virtual void InitializeParams() { }
        protected abstract IAIBehaviour GetInstance();

        public IAIBehaviour GetBehaviour()
        {
            // Covers a call made before any model asset has run OnEnable.
            if (!_initialized)
            {
                OnEnable();
            }
            IAIBehaviour behaviour = null;
            if (_passiveBehaviours.TryGetValue(BehaviourType, out var behaviours))
            {
                if (behaviours.Count > 0)
                {
                    behaviour = behaviours[0];
                    behaviours.RemoveAt(0);
                }
                else
                {
                    behaviour = GetInstance();
                }
            }

            // The subscription is removed in OnBehaviourRecycled, so an instance is subscribed
            // once per checkout.
            behaviour.Recycled += OnBehaviourRecycled;
            _activeBehaviours[BehaviourType].Add(behaviour);
            return behaviour;
        }

        void OnBehaviourRecycled(IAIBehaviour behaviour)
        {
            // Unsubscribing first matters because the same instance is subscribed again on its
            // next checkout. Without it, one Recycle would add the instance to the passive list
            // more than once.
            behaviour.Recycled -= OnBehaviourRecycled;                
            _activeBehaviours[BehaviourType].Remove(behaviour);
            _passiveBehaviours[BehaviourType].Add(behaviour);
        }
    }
}
