/*
 * Holds a list of mask images and shows or hides all of their GameObjects together through Enable.
 * Awake runs Initialize, which the Initialized flag limits to a single run even when derived
 * overrides call it again. The other lifecycle methods are empty hooks for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RalriNex.Behaviours.UI.Users
{
    public class MaskBehaviour : MonoBehaviour
    {
        public List<Image> Masks = new List<Image>();
        protected bool Initialized;

        protected virtual void Awake()
        {
            Initialize();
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
            if (Initialized)
                return;
            Initialized = true;
        }

        public void Enable(bool value)
        {
            foreach (var mask in Masks)
            {
                mask.gameObject.SetActive(value);
            }
        }
    }
}
