/*
 * State asset: the logics in the order they are tried, the default behaviour used when the brain
 * enters the state by key, and a factory for its runtime state.
 */
using RalriNex.Packages.AI.Interfaces;
using UnityEngine;

namespace RalriNex.Packages.AI
{
    public abstract class AIStateModel : ScriptableObject
    {
        public AILogic[] Logics;
        public AIBehaviourModel DefaultState;

        public abstract IAiState GetState();
    }
}
