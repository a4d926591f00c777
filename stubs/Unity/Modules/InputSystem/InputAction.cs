// Stand-in for the Unity Input System package (UnityEngine.InputSystem): actions fed by the host pointer and keys; see README.
using System;

namespace UnityEngine.InputSystem
{
    public class InputAction : IDisposable
    {
        private static readonly string[] _pressPaths = { "<Pointer>/press", "<Mouse>/leftButton", "<Touchscreen>/primaryTouch/press", "<Touchscreen>/press" };

        public struct CallbackContext
        {
            public InputAction action { get; internal set; }
            public InputActionPhase phase { get; internal set; }

            public TValue ReadValue<TValue>() where TValue : struct => action.ReadValue<TValue>();
        }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public string name { get; }
        public string binding { get; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public bool enabled => phase != InputActionPhase.Disabled;

        public InputAction(string name = null, InputActionType type = default, string binding = null, string interactions = null,
            string processors = null, string expectedControlType = null)
        {
            this.name = name;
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

        public TValue ReadValue<TValue>() where TValue : struct
        {
            object value;
            if (typeof(TValue) == typeof(Vector2))
                value = (Vector2)EngineHost.PointerPosition;
            else if (typeof(TValue) == typeof(float))
                value = IsPressBinding && EngineHost.PointerHeld ? 1f : 0f;
            else
                value = default(TValue);
            return (TValue)value;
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
            handlers?.Invoke(new CallbackContext { action = this, phase = newPhase });
        }

        public void Dispose() => Disable();
    }
}
