/*
 * Three override modes for an AI behaviour, defaulting to DoNotOverride.
 */
namespace RalriNex.Packages.AI.Enums
{
    public enum AIBehaviourOverrideType
    {
        DoNotOverride,
        Override,
        PriorityCheck,
    }
}
