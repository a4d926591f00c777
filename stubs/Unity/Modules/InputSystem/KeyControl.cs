// Stand-in for the Unity Input System package (UnityEngine.InputSystem): actions fed by the host pointer and keys; see README.
namespace UnityEngine.InputSystem.Controls
{
    public class KeyControl
    {
        private readonly string _key;

        internal KeyControl(string key)
        {
            _key = key;
        }

        public bool wasPressedThisFrame => EngineHost.IsKeyPressedThisFrame(_key);
    }
}
