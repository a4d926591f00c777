/*
 * Condition asset, created from the Game/AI/Conditions menu, that passes at random with the
 * serialized rate as its chance through the float Dice extension.
 */
using RalriNex.Extensions;
using UnityEngine;

namespace RalriNex.Packages.AI.Logics.Conditions
{
    [CreateAssetMenu(menuName = "Game/AI/Conditions/Dice")]
    public class Dice : AICondition
    {
        /// <summary>
        /// Chance from 0 to 1: 0.25 passes about one check in four, and 1 or more always passes.
        /// </summary>
        [SerializeField] private float rate;

        public override bool CheckCondition(AIBrain brain, IAIBehaviour behaviour)
        {
            return rate.Dice();
        }

        protected override void InitializeParams()
        {
            base.InitializeParams();
        }
    }
}
