/*
 * Base MonoBehaviour for content views. It stores the content type and the callbacks taken from
 * the parameters, turns the GameObject on or off to open and close, and raises events. Close only
 * deactivates the object. Opened and Closed fire only when a subclass calls OnOpened or OnClosed,
 * and the manager-level event always fires before the callback from the parameters.
 */
using System;
using UnityEngine;

namespace Dranolio.Plugins.PanNavigation.Models
{
    [Serializable]
    public abstract class ContentBase : MonoBehaviour
    {
        [HideInInspector]
        public string ContentType;
        
        [HideInInspector]
        public Action<bool> CloseCallback;
        [HideInInspector]
        public Action OpenCallback;
        
        [Header("Content Settings")]
        public AudioClip OpeningAudioClip;
        public AudioClip ClosingAudioClip;
        
        // Events
        public event Action Opened;
        public event Action<bool> Closed;
        public event Action Opening;

        /// <summary>
        /// Passed to Closed and CloseCallback by OnClosed; the demo views set it to false on each
        /// open.
        /// </summary>
        protected bool IsSuccess;

        /// <summary>
        /// Overwrites the previous request's callbacks, so callbacks from an earlier open stop
        /// firing.
        /// </summary>
        protected void Initialize(ContentParams contentParams)
        {
            OpenCallback = contentParams.OpenCallback;
            CloseCallback = contentParams.CloseCallback;
            ContentType = contentParams.ContentType;
        }
        
        protected virtual void Open(ContentParams contentParams)
        {
            Initialize(contentParams);
            gameObject.SetActive(true);
            // Opening fires after activation, so its handlers see an active GameObject.
            OnOpening();
        }
        
        protected virtual void Close()
        {
            gameObject.SetActive(false);
        }
        
        protected void OnOpening() => Opening?.Invoke();

        protected virtual void OnOpened()
        {
            // Invoke ContentManager level subscriptions:
            Opened?.Invoke();
            
            // Invoke the callback given in the content params:
            OpenCallback?.Invoke();
        }

        protected virtual void OnClosed()
        {
            // Invoke ContentManager level subscriptions:
            Closed?.Invoke(IsSuccess);
            
            // Invoke the callback given in the content params:
            CloseCallback?.Invoke(IsSuccess);
        }
    }
}
