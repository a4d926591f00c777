/*
 * Base for runtime AI states that each run one behaviour type. Enter stores the behaviour and
 * resets the state's timer and lock. Each Update then advances the timer, lifts the time lock when
 * it is due, and asks the state model's logics for a replacement. If no replacement was handed to
 * the brain, it runs the current behaviour. Switching goes through AIBrain.SetBehaviour, which
 * exits this state and enters the next.
 */
using RalriNex.Packages.AI.Interfaces;
using UnityEngine;

namespace RalriNex.Packages.AI
{
    public abstract class AIStateBehaviour<TBehaviour, TAIBehaviourModel> : IAiState
        where TBehaviour : AIBehaviour<TAIBehaviourModel> where TAIBehaviourModel : AIBehaviourModel
    {
        protected AIBrain Brain;
        protected IAIAgent Agent
        {
            get
            {
                if (Brain == null)
                    return null;
                return Brain.Agent;
            }
        }

        [SerializeField] protected TBehaviour Behaviour;

        private AIStateModel _data;
        public AIStateModel Data => _data;

        protected bool _behaviourLocked = false;
        protected float PassedTime = 0;
        
        private bool _ignorePriority = false;

        public virtual void Initialize(AIBrain brain, AIStateModel stateData)
        {
            Brain = brain;
            _data = stateData;
        }
        public virtual void Enter(IAIBehaviour behaviour)
        {
            // Does nothing while the brain is missing or counts as disabled. A behaviour that is
            // not a TBehaviour leaves Behaviour null and the timer untouched.
            if (Brain == null || !Brain.enabled)
                return;
            Behaviour = behaviour as TBehaviour;
            if (Behaviour == null)
                return;
            PassedTime = 0;
            // A time-locked behaviour starts locked. _ignorePriority is cleared so that a break or
            // lock end from an earlier visit to this state does not carry over.
            _behaviourLocked = Behaviour.Data.Lock.UseTimeLock;
            _ignorePriority = false;
        }
        public virtual void Exit() { }

        protected abstract void RunBehaviour();

        public virtual void Update()
        {
            if (Brain == null || !Brain.enabled)
                return;
            PassedTime += Time.deltaTime;

            // Example: with UseTimeLock set and a LockDuration of 2, the lock lifts on the first
            // frame where PassedTime reaches 2. From then on, priority is ignored if
            // IgnorePriorityOnLockTimeEnd is set.
            if (_behaviourLocked && PassedTime >= Behaviour.LockDuration)
            {
                _behaviourLocked = false;
                _ignorePriority = Behaviour.Data.Lock.IgnorePriorityOnLockTimeEnd;
            }

            // While the state is locked, logics are still checked when exceptions exist, because
            // GetBestBehaviour lets only those exception logics through during the lock.
            if (!_behaviourLocked || Behaviour.Data.Lock.LockExceptionLogics.Count > 0)
            {
                if (AttemptToChangeState(_ignorePriority))
                    return; // If we did change state no need to run behaviour    
            }
            
            RunBehaviour();
        }

        protected void ChangeState(AIBehaviourModel behaviour)
        {
            Brain.SetBehaviour(behaviour);
        } 
        
        protected void ChangeState(IAIBehaviour behaviour)
        {
            Brain.SetBehaviour(behaviour);
        } 
        
        protected void OnBehaviourBreakEvent()
        {
            // Stays set until the next Enter, so every later Update in this state also ignores
            // priority.
            _ignorePriority = true;
            AttemptToChangeState(_ignorePriority);
        }

        /// <summary>
        /// Returns true once a candidate has been initialized and handed to the brain, even if the
        /// brain then rejects it by its override rule; Update then skips RunBehaviour for that
        /// frame.
        /// </summary>
        protected bool AttemptToChangeState(bool ignoreCurrentPriority = false)
        {
            if (Brain == null || !Brain.enabled)
                return false;
            var behaviour = GetBestBehaviour(ignoreCurrentPriority);
            if (behaviour == null)
                return false;
            
            behaviour.Initialize(Agent);
            ChangeState(behaviour);
            
            return true;
        }
        
        /// <summary>
        /// Picks the first qualifying logic in the model's array order, not the one with the
        /// highest priority. Without ignoreCurrentPriority, a logic listed in the lock exceptions
        /// qualifies once PassedTime reaches its delay, whether or not the lock is on; a delay of
        /// 0.5 means half a second in this state. Any other logic needs the lock off and a priority
        /// at least equal to the current behaviour's, so ties may switch. With
        /// ignoreCurrentPriority, only the logic's own conditions count.
        /// </summary>
        private IAIBehaviour GetBestBehaviour(bool ignoreCurrentPriority = false)
        {
            IAIBehaviour selectedBehaviour = null;
            foreach (AILogic logic in _data.Logics)
            {
                if (!ignoreCurrentPriority)
                {
                    if (Behaviour.Data.Lock.LockExceptionLogics != null && Behaviour.Data.Lock.LockExceptionLogics.TryGetValue(logic.AIStateType, out float exceptionDelay))
                    {
                        if (PassedTime >= exceptionDelay && logic.CheckBehaviour(Brain, ref selectedBehaviour))
                            return selectedBehaviour;
                    } else if (!_behaviourLocked && logic.Priority >= Behaviour.Data.Priority && logic.CheckBehaviour(Brain, ref selectedBehaviour))
                        return selectedBehaviour;
                }
                else
                {
                    if (logic.CheckBehaviour(Brain, ref selectedBehaviour))
                        return selectedBehaviour;
                }
            }
            return null;
        }
    }
}
