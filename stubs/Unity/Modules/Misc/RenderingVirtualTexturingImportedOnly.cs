// Stand-in for the Unity engine (UnityEngine.Rendering.VirtualTexturing): the game's files only import this namespace; one type makes it exist.
namespace UnityEngine.Rendering.VirtualTexturing
{
    internal static class ImportedOnly
    {
    }
}
