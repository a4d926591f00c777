// Stand-in for the Cysharp UniTask package: the game only imports its namespace.
namespace Cysharp.Threading.Tasks
{
    internal static class NamespaceMarker
    {
    }
}
