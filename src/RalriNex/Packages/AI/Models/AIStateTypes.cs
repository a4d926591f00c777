/*
 * Holds the string name used for the idle AI state.
 */
namespace RalriNex.Packages.AI.Models
{
    public class AIStateTypes
    {
        public const string Idle = "Idle";
    }
}
