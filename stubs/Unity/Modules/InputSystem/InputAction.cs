// Stand-in for the Unity Input System package (UnityEngine.InputSystem): actions fed by the host pointer and keys; see README.
using System;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Only the listed press bindings react, and only to the host pointer: a press fires started
    /// then performed, and a release fires canceled. Any other binding never fires, and unlike
    /// Unity the callback context carries no value or control.
    /// </summary>
    public class InputAction : IDisposable
    {
        private static readonly string[] _pressPaths = { "<Pointer>/press", "<Mouse>/leftButton", "<Touchscreen>/primaryTouch/press", "<Touchscreen>/press" };

        public struct CallbackContext
        {
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public string binding { get; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public bool enabled => phase != InputActionPhase.Disabled;

        public InputAction(string name = null, InputActionType type = default, string binding = null, string interactions = null,
            string processors = null, string expectedControlType = null)
        {
            this.binding = binding;
        }

        private bool IsPressBinding => binding != null && Array.IndexOf(_pressPaths, binding) >= 0;

        public void Enable()
        {
            if (enabled)
                return;
            phase = InputActionPhase.Waiting;
            EngineHost.PointerChanged += OnPointerChanged;
        }

        public void Disable()
        {
            if (!enabled)
                return;
            EngineHost.PointerChanged -= OnPointerChanged;
            if (phase == InputActionPhase.Started || phase == InputActionPhase.Performed)
                Raise(InputActionPhase.Canceled, canceled);
            phase = InputActionPhase.Disabled;
        }

        private void OnPointerChanged(bool pressed)
        {
            if (!IsPressBinding)
                return;
            if (pressed && phase == InputActionPhase.Waiting)
            {
                Raise(InputActionPhase.Started, started);
                Raise(InputActionPhase.Performed, performed);
            }
            else if (!pressed && (phase == InputActionPhase.Started || phase == InputActionPhase.Performed))
            {
                Raise(InputActionPhase.Canceled, canceled);
                phase = InputActionPhase.Waiting;
            }
        }

        private void Raise(InputActionPhase newPhase, Action<CallbackContext> handlers)
        {
            phase = newPhase;
            handlers?.Invoke(new CallbackContext());
        }

        public void Dispose() => Disable();
    }
}
