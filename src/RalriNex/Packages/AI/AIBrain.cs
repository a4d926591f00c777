/*
 * Drives one agent's AI as a state machine. Initialize creates one runtime state for each entry in
 * the serialized state dictionary. SetBehaviour picks the state whose key equals the behaviour's
 * BehaviourType, exits the previous state and enters the new one, and Update forwards each frame
 * to the current state. States call back into SetBehaviour to switch, so state keys and behaviour
 * type strings must match. Enable starts from the initial state and Disable clears the current
 * one, and both report the change through EnableStatusChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalriNex.Packages.AI.Enums;
using RalriNex.Packages.AI.Interfaces;
using Sirenix.OdinInspector;

namespace RalriNex.Packages.AI
{
    public class AIBrain : MonoBehaviour
    {

        public static bool DebugState = true;

        [RalriNex.Attributes.FieldPicker(typeof(RalriNex.Packages.AI.Models.AIStateTypes))]
        [SerializeField] private string _initialState;
        [SerializeField] private IAIAgent _agent;
        [SerializeField] protected StateDictionary _stateData;        
        protected Dictionary<string, IAiState> _states;
        [SerializeReference] private IAIBehaviour _currentBehaviour;
        public IAIBehaviour CurrentBehaviour
        {
            get => _currentBehaviour;
            private set => _currentBehaviour = value;
        }
        IAiState _currentState;
        private bool _initialized;

        public IAIAgent Agent => _agent;
        
        /// <summary>
        /// Hides MonoBehaviour.enabled. The brain counts as enabled only when the component is
        /// enabled and its own GameObject is active, and states read this before they act. Only
        /// Enable and Disable write it.
        /// </summary>
        public new bool enabled
        {
            get { return base.enabled && base.gameObject.activeSelf; }
            private set => base.enabled = value;
        }

        public void Initialize(IAIAgent agent)
        {
            _agent = agent;
            _initialized = true;
            _states = new Dictionary<string, IAiState>();
            // Each state asset produces its own runtime state here, keyed by the dictionary key
            // rather than by anything on the asset.
            foreach (var item in _stateData)
            {
                IAiState state = item.Value.GetState();
                state.Initialize(this, item.Value);
                _states.Add(item.Key, state);
            }
        }

        protected virtual void Awake() { }

        protected virtual void OnDestroy()
        {
            Disable();
        }

        protected virtual void Update()
        {
            _currentState?.Update();
        }
        
        public void SetBehaviour(string behaviourType)
        {
            // Resolves a state key to that state's DefaultState model and draws a pooled behaviour
            // from it. The dictionary indexer throws KeyNotFoundException when no state has that
            // key.
            IAIBehaviour behaviour = _states[behaviourType].Data.DefaultState.GetBehaviour();
            behaviour.Initialize(Agent);
            SetBehaviour(behaviour);
        }
        public void SetBehaviour(AIBehaviourModel behaviour)
        {
            IAIBehaviour iBehaviour = behaviour.GetBehaviour();
            iBehaviour.Initialize(Agent);
            SetBehaviour(iBehaviour);
        }

        public void SetBehaviour(IAIBehaviour behaviour)
        {
            // A same-type replacement follows the incoming behaviour's OverrideType. DoNotOverride
            // always rejects it. PriorityCheck rejects it only when its priority is strictly
            // lower: 3 against a current 5 is rejected, while 5 against 5 goes through. Any other
            // value replaces the current behaviour. A rejected behaviour goes back to its pool.
            if (CurrentBehaviour != null && behaviour.BehaviourType == CurrentBehaviour.BehaviourType)
            {
                switch (behaviour.OverrideType)
                {
                    case AIBehaviourOverrideType.DoNotOverride:
                        behaviour.Recycle();
                        return;
                    case AIBehaviourOverrideType.PriorityCheck:
                        if (behaviour.Priority < CurrentBehaviour.Priority)
                        {
                            behaviour.Recycle();
                            return;
                        }
                        break;
                }
            }

            // Exit runs on the old state before CurrentBehaviour changes, so it still sees the
            // outgoing behaviour.
            _currentState?.Exit();

            CurrentBehaviour = behaviour;
            
            // The behaviour's type doubles as the state key.
            _currentState = _states[CurrentBehaviour.BehaviourType];
            _currentState.Enter(CurrentBehaviour);
        }

        public event System.Action<bool> EnableStatusChanged;
        public void Enable ()
        {
            // When Initialize was not called from outside, the states are built lazily here with
            // whatever agent is already stored in _agent.
            if (!_initialized)
                Initialize(_agent);
            SetBehaviour(_initialState);
            enabled = true;
            EnableStatusChanged?.Invoke(true);
        }

        public void Disable()
        {
            _currentState?.Exit();
            CurrentBehaviour = null;
            enabled = false;
            EnableStatusChanged?.Invoke(false);
        }
        
        
        [System.Serializable]
        public class StateDictionary : RocketUtils.SerializableDictionary.SerializableDictionary<string, AIStateModel> { }
        
    }
}
