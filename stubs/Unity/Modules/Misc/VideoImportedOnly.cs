// Stand-in for the Unity engine (UnityEngine.Video): the game's files only import this namespace; one type makes it exist.
namespace UnityEngine.Video
{
    internal static class ImportedOnly
    {
    }
}
