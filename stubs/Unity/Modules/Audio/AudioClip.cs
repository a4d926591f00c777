// Stand-in for the Unity engine (UnityEngine audio module): plain holder, plays nothing; see README.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
