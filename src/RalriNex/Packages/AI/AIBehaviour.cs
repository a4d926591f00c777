/*
 * Runtime behaviour instance bound to a typed model asset, from which it reads its type, priority,
 * override rule and lock duration. Recycle raises Recycled, which the model's pool uses to move
 * the instance from its active list back to its passive list.
 */
using RalriNex.Packages.AI.Interfaces;
using UnityEngine;
using RalriNex.Packages.AI.Enums;

namespace RalriNex.Packages.AI
{
    public abstract class AIBehaviour<TAIBehaviourModel> : IAIBehaviour where TAIBehaviourModel : AIBehaviourModel
    {
        public event System.Action<IAIBehaviour> Recycled;

        public TAIBehaviourModel Data;

        public string BehaviourType => Data.BehaviourType;
        public int Priority => Data.Priority;

        public AIBehaviourOverrideType OverrideType => Data.OverrideType;
        public virtual float LockDuration => Data.Lock.LockDuration;

        public AIBehaviour(TAIBehaviourModel data) => Data = data;

        public void Set(TAIBehaviourModel data)
        {
            Data = data;
        }

        public virtual void Initialize(IAIAgent character) { }

        public void Recycle() => Recycled?.Invoke(this);
    }
}
