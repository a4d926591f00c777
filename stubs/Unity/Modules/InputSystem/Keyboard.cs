// Stand-in for the Unity Input System package (UnityEngine.InputSystem): actions fed by the host pointer and keys; see README.
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();

        public KeyControl spaceKey { get; } = new KeyControl("space");
        public KeyControl escapeKey { get; } = new KeyControl("escape");
    }
}
