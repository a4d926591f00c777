// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }
}
