// Stand-in for the Unity engine (UnityEngine particle module): plays for its duration, emits nothing; see README.
namespace UnityEngine
{
    public enum ParticleSystemStopAction
    {
        None,
        Disable,
        Destroy,
        Callback
    }
}
