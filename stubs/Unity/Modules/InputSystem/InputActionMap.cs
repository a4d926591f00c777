// Stand-in for the Unity Input System package (UnityEngine.InputSystem): actions fed by the host pointer and keys; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Enables and disables its actions as one set; the map's name and the groups argument are
    /// ignored.
    /// </summary>
    public class InputActionMap : IDisposable
    {
        private readonly List<InputAction> _actions = new List<InputAction>();

        private bool _enabled;

        public InputActionMap(string name = null)
        {
        }

        public InputAction AddAction(string name, InputActionType type = default, string binding = null, string interactions = null,
            string processors = null, string groups = null, string expectedControlLayout = null)
        {
            var action = new InputAction(name, type, binding, interactions, processors, expectedControlLayout);
            _actions.Add(action);
            if (_enabled)
                action.Enable();
            return action;
        }

        public void Enable()
        {
            _enabled = true;
            _actions.ForEach(a => a.Enable());
        }

        public void Disable()
        {
            _enabled = false;
            _actions.ForEach(a => a.Disable());
        }

        public void Dispose() => Disable();
    }
}
