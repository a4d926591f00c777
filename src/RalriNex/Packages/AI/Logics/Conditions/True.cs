/*
 * Condition asset that passes on every check, created from the Game/AI/Conditions menu.
 */
using UnityEngine;

namespace RalriNex.Packages.AI.Logics.Conditions
{
    [CreateAssetMenu(menuName = "Game/AI/Conditions/True")]
    public class True : AICondition
    {
        public override bool CheckCondition(AIBrain brain, IAIBehaviour behaviour)
        {
            return true;
        }
    }
}
