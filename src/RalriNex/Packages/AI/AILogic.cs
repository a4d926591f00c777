/*
 * Asset that proposes a behaviour for a state switch. It draws a pooled behaviour from one
 * randomly chosen variant model and accepts it only if every condition passes for that brain and
 * behaviour.
 */
using RalriNex.Extensions;
using RalriNex.Packages.AI.Logics;
using System.Collections.Generic;
using UnityEngine;

namespace RalriNex.Packages.AI
{
    [CreateAssetMenu(menuName = "Game/AI/Logic")]
    public class AILogic : ScriptableObject
    {
        public string AIStateType => _aiStateType;
        public int Priority => _priority;

        [SerializeField] string _aiStateType;
        [SerializeField] int _priority;

        [SerializeField] protected List<AIBehaviourModel> BehaviourVariants;
        [SerializeField] protected List<AICondition> Conditions;

        /// <summary>
        /// Conditions run in list order and stop at the first failure. On false, the drawn
        /// behaviour has already been recycled but still sits in the ref argument, so callers may
        /// use it only after a true result.
        /// </summary>
        public bool CheckBehaviour(AIBrain brain, ref IAIBehaviour behaviour)
        {
            var variant = BehaviourVariants.GetRandomElement();
            behaviour = variant.GetBehaviour();
            if(brain == null)
            {
                behaviour.Recycle();
                return false;
            }
            foreach (AICondition condition in Conditions)
            {
                if (!condition.CheckCondition(brain, behaviour))
                {
                    behaviour.Recycle();
                    return false;
                }
            }
            return true;
        }

    }
}
