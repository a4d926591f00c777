using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalriNex.Behaviours
{
    // Base of the RalriNex UI behaviours: Awake runs Initialize once; SetEnable switches the component
    // off while any key holds it off, and raises EnableStateChanged when its state changes.
    public class ComponentBase : MonoBehaviour
    {
        public event Action<bool> EnableStateChanged;

        protected bool Initialized;

        private readonly HashSet<string> _disableKeys = new HashSet<string>();

        protected virtual void Awake()
        {
            if (!Initialized)
            {
                Initialize();
            }
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void Initialize()
        {
            Initialized = true;
        }

        public void SetEnable(bool enable, string key)
        {
            if (enable)
            {
                _disableKeys.Remove(key ?? string.Empty);
            }
            else
            {
                _disableKeys.Add(key ?? string.Empty);
            }

            bool state = _disableKeys.Count == 0;
            if (enabled == state)
            {
                return;
            }

            enabled = state;
            EnableStateChanged?.Invoke(state);
        }
    }
}
