/*
 * AI behaviour contract: initialized with an agent, recycled with an event passing itself, and
 * exposing type, priority, lock duration and override mode.
 */
using System;
using RalriNex.Packages.AI.Enums;
using RalriNex.Packages.AI.Interfaces;

namespace RalriNex.Packages.AI
{
    public interface IAIBehaviour
    {
        void Initialize(IAIAgent character);
        event Action<IAIBehaviour> Recycled;
        void Recycle();

        string BehaviourType { get; }
        int Priority { get; }
        float LockDuration { get; }
        AIBehaviourOverrideType OverrideType { get; }
    }
}
