// Stand-in for the Unity Input System package (UnityEngine.InputSystem): actions fed by the host pointer and keys; see README.
namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
        PassThrough
    }
}
