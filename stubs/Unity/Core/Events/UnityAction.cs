// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
