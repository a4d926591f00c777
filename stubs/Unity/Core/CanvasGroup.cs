// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }
}
