// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }
}
