// Stand-in for the SRF (SRDebugger framework) package: the game only imports its namespace.
namespace SRF
{
    internal static class NamespaceMarker
    {
    }
}
