/*
 * Declares an empty class with no members in the AI models namespace.
 */
namespace RalriNex.Packages.AI.Models
{
    public class AIParameterKeys
    {
    }
}
