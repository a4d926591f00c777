/*
 * Gives static access to the popup, panel and overlay managers and handles the back button. Each
 * manager is found with FindObjectOfType on first use and then cached. Unity's null check on a
 * destroyed object makes the getter search again.
 */
namespace Dranolio.Plugins.PanNavigation
{
    using System;
    using Models;
    using UnityEngine;
    using UnityEngine.InputSystem;

    [RequireComponent(typeof(PanelManager))]
    [RequireComponent(typeof(PopupManager))]
    [RequireComponent(typeof(OverlayManager))]
    public class Nav : PanNavigation
    {
        /// <summary>
        /// Starts at DateTime.MinValue, so the first back press on the main menu never quits.
        /// </summary>
        private static DateTime _lastQuitRequested;

        private static PopupManager _popup;
        private static PanelManager _panel;
        private static OverlayManager _overlay;

        private void Update()
        {
            if (Keyboard.current.escapeKey.wasPressedThisFrame)
            {
                HandleEscapeButton();
            }
        }

        public static void HandleEscapeButton()
        {
            // Only popups that have a close button are closed, and that press ends there.
            if (Popup.ActivePopupView != null
                && Popup.ActivePopupView.CloseButton != null)
            {
                Popup.Close();
                return;
            }

            if (Panel.ActivePanelView != null)
            {
                var activePanel = Panel.ActivePanelView.ContentType;
                
                switch (activePanel)
                {
                    case ContentTypes.MainMenuPanel:
                    {
                        // Two presses less than 1000 ms apart on the main menu quit the app; a
                        // slower second press just restarts the timer. Application.Quit is ignored
                        // in the editor.
                        if (DateTime.UtcNow.Subtract(_lastQuitRequested).TotalMilliseconds < 1000)
                        {
                            Application.Quit();
                            return;
                        }
                    
                        _lastQuitRequested = DateTime.UtcNow;
                        break;
                    }

                    default:
                    {
                        // Any other panel goes back to the main menu instead of quitting.
                        Panel.ChangePanel(ContentTypes.MainMenuPanel);
                        break;    
                    }
                }   
            }
        }

        public static PopupManager Popup
        {
            get
            {
                if (_popup == null)
                {
                    _popup = FindObjectOfType<PopupManager>();
                }

                return _popup;
            }
        }

        public static PanelManager Panel
        {
            get
            {
                if(_panel == null)
                {
                    _panel = FindObjectOfType<PanelManager>();
                }

                return _panel;
            }
        }

        public static OverlayManager Overlay
        {
            get
            {
                if (_overlay == null)
                {
                    _overlay = FindObjectOfType<OverlayManager>();
                }

                return _overlay;
            }
        }
    }
}
