// Stand-in for the Unity engine (UnityEngine.UIElements): the game's files only import this namespace; one type makes it exist.
namespace UnityEngine.UIElements
{
    internal static class ImportedOnly
    {
    }
}
