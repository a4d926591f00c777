// Stand-in for the Unity Input System package (UnityEngine.InputSystem): actions fed by the host pointer and keys; see README.
namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }
}
