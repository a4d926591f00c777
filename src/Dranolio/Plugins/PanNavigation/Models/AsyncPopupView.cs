/*
 * Opens a popup in two phases: the request is accepted at once, but the popup only appears after
 * its content coroutine finishes. OpenPopup wraps the parameters, checks CheckRequiredConditions,
 * optionally opens a loading overlay, sets a deadline and starts two coroutines through
 * CoroutineController. Whichever ends first wins. Finished content stops the timer and opens the
 * popup once the loading overlay has closed. An expired timer calls ClosePopup, which stops
 * content loading and closes the overlay. Subclasses supply the checks and loading by overriding
 * CheckRequiredConditions and InitializeContent.
 */
using System;
using System.Collections;
using RocketCoroutine;
using RocketLog;
using UnityEngine;

namespace Dranolio.Plugins.PanNavigation.Models
{
    // Ability to OPEN popup as it is from a button, but initiate it async and load its content
    
    public abstract class AsyncPopupView : PopupView
    {
        private readonly RocLog _log = new(nameof(AsyncPopupView));
        /// <summary>
        /// Stored so the content callback and ClosePopup can stop the matching coroutine.
        /// </summary>
        private IEnumerator _contentInitializationCoroutine;
        private IEnumerator _waitTimerCoroutine;
        /// <summary>
        /// After OpenPopup this always holds an AsyncPopupParams, even when the caller passed plain
        /// PopupParams.
        /// </summary>
        protected AsyncPopupParams PopupParams;
        /// <summary>
        /// _contentInitialized decides whether the real opening may happen and tells ClosePopup
        /// whether loading is still running; _popupOpened stays false until OnOpened, which blocks
        /// the close button during loading.
        /// </summary>
        bool _contentInitialized, _popupOpened;
        /// <summary>
        /// DateTime.MaxValue when WaitTimeInSeconds is -1, so WaitTimer never expires on its own.
        /// </summary>
        private DateTime _toBeClosedAt;

        // Attempt open
        public override bool OpenPopup(PopupParams popupParams)
        {
            // Both flags are reset so a reused view starts each request in the loading state.
            _contentInitialized = _popupOpened = false;
            var asyncPopupParams = popupParams as AsyncPopupParams;
            if (asyncPopupParams == null)
            {
                PopupParams = new AsyncPopupParams(popupParams);
            }
            else
            {
                PopupParams = asyncPopupParams;
            }
                
            // Initializes contentType etc.
            Initialize(PopupParams);
            
            // if required conditions does NOT meet, close the popup
            if (!CheckRequiredConditions(PopupParams))
            {
                // A rejected request returns false, so PopupManager's Open returns null and leaves
                // the background untouched.
                Close();
                return false;
            }
            
            // Overlay Loading
            if (PopupParams.ShowLoadingOverlay)
                Nav.Overlay.Open(new OverlayParams(PopupParams.LoadingOverlayContentType, showBackgroundImage:false));

            // Determines if conditions met to open
            _toBeClosedAt =  PopupParams.WaitTimeInSeconds == -1 ? DateTime.MaxValue : DateTime.UtcNow.AddSeconds(PopupParams.WaitTimeInSeconds);

            // Initiates coroutines to initialize content and set the waiting timer
            InitiateAsyncOperations();
            // True only means the request was accepted; the popup itself appears later, from
            // OnLoadingOverlayClosed.
            return true;
        }

        public override void ClosePopup()
        {
            // During loading, both coroutines and this popup's loading overlay must be torn down;
            // once content is ready only the base close is needed.
            if (_contentInitialized == false)
            {
                CoroutineController.StopCoroutine(_contentInitializationCoroutine);
                CoroutineController.StopCoroutine(_waitTimerCoroutine);
                
                // Close the loading overlay, if this popup opened one
                if (PopupParams.ShowLoadingOverlay)
                    Nav.Overlay.Close();
                
            }
            
            base.ClosePopup();
            // Cleared so the next request starts in the loading state.
            _contentInitialized = false;
        }

        /// <summary>
        /// The completion callback receives whether the content coroutine was stopped and does
        /// nothing when ClosePopup stopped it, so a timed-out or cancelled request never opens.
        /// </summary>
        private void InitiateAsyncOperations()
        {
            CoroutineController.StartCoroutine(_waitTimerCoroutine = WaitTimer(), false);
            CoroutineController.StartCoroutine(_contentInitializationCoroutine = InitializeContent(), false, isStopped =>
            {
                if (!isStopped)
                {
                    CoroutineController.StopCoroutine(_waitTimerCoroutine);
                    _contentInitialized = true;
                    // With no overlay there is nothing to wait for, so the handler is called
                    // directly, passing the overlay type so that its type check passes.
                    if (PopupParams.ShowLoadingOverlay == false)
                    {
                        OnLoadingOverlayClosed(PopupParams.LoadingOverlayContentType);
                    }
                    else
                    {
                        
                        // If no overlay is active, no Closed event would come for it, so the popup
                        // opens right away.
                        if(Nav.Overlay.ActiveOverlayView == null)
                        {
                            OnLoadingOverlayClosed(PopupParams.LoadingOverlayContentType);
                        }
                        else
                        {
                            // Opens this popup once the loading overlay has closed
                            Nav.Overlay.Closed += OnLoadingOverlayClosed;
                            Nav.Overlay.Close();
                        }
                        
                    }
                }
            });
        }

        /// <summary>
        /// Serves both the overlay manager's Closed event and the direct calls above. Closed
        /// overlays of any other type are ignored and the subscription is kept until the loading
        /// overlay itself closes.
        /// </summary>
        private void OnLoadingOverlayClosed(string contentType)
        {
            if (contentType != PopupParams.LoadingOverlayContentType) return;
            
            Nav.Overlay.Closed -= OnLoadingOverlayClosed;
            
            // Opens only once content is ready, so an overlay closed by ClosePopup during loading
            // opens nothing.
            if(_contentInitialized)
                base.OpenPopup(PopupParams);
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            _popupOpened = true;
        }

        /// <summary>
        /// Ignored until OnOpened has run, so the close button has no effect while content is
        /// loading.
        /// </summary>
        public override void CloseButtonClicked()
        {
            if(_popupOpened)
                base.CloseButtonClicked();
        }

        protected virtual bool CheckRequiredConditions(AsyncPopupParams asyncPopupParams) =>  true;

        /// <summary>
        /// With no override, loading finishes after one frame.
        /// </summary>
        protected virtual IEnumerator InitializeContent()
        {
            yield return null;
        }

        /// <summary>
        /// Checks every 0.1 s of real time until the deadline passes. For example, a wait of 5 s
        /// started at time T ends on the first check after T+5 s and then closes the popup. With
        /// DateTime.MaxValue the loop only ends when the coroutine is stopped.
        /// </summary>
        private IEnumerator WaitTimer()
        {
            while (_toBeClosedAt >= DateTime.UtcNow)
            {
                yield return new WaitForSecondsRealtime(0.1f);
            }
            _log.Info("Waiting timer has finished. Closing popup!");
            ClosePopup();
        }
    }
}
