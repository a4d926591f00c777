/*
 * AI state contract exposing its data, with initialize, enter-with-behaviour, update and exit
 * hooks.
 */
using RalriNex.Packages.AI.Interfaces;

namespace RalriNex.Packages.AI.Interfaces
{
    public interface IAiState
    {
        AIStateModel Data { get; }

        void Initialize(AIBrain brain, AIStateModel stateData);
        void Enter(IAIBehaviour behaviour);

        void Update();
        void Exit();
    }
}
