/*
 * Abstract ScriptableObject base for AI conditions. Each subclass decides from a brain and a
 * behaviour whether the condition holds, and can read the serialized RemoteKey.
 */
using RalriNex.Packages.AI.Models;
using UnityEngine;

namespace RalriNex.Packages.AI.Logics
{
    public abstract class AICondition : ScriptableObject
    {
        [SerializeField] protected string RemoteKey;

        private void OnEnable()
        {
        }

        protected virtual void InitializeParams()
        {
        }

        public abstract bool CheckCondition(AIBrain brain, IAIBehaviour behaviour);
    }
}
