/*
 * Manages the single active panel on top of ContentManagerBase. Open refuses to stack a second
 * panel unless a transition type is given, hands the fade image to the parameters and calls
 * OpenPanel. ChangePanel passes the incoming transition type to the outgoing panel, turns off
 * PopupManager.ShouldOpenPopup so queued popups wait, and opens the new panel through the callback
 * given to CloseAndDo. ContentClosed keeps the closed panel as PreviousPanelView.
 */
using Dranolio.Plugins.PanNavigation.Models;
using RocketLog;
using UnityEngine;
using UnityEngine.UI;

namespace Dranolio.Plugins.PanNavigation
{
    public class PanelManager : ContentManagerBase
    {
        public PanelView ActivePanelView => (PanelView) ActiveView;
        /// <summary>
        /// Set in ContentClosed to the last panel that closed.
        /// </summary>
        public PanelView PreviousPanelView;

        public Image FadeInOutBackgroundImage;
        
        public bool IsBlocked;
        protected readonly RocLog Log = new RocLog(nameof(PanelManager));
        
        public ContentBase Open(string contentType, NavigationType navigationType = NavigationType.Queue, 
            PanelTransitionType panelTransitionType = PanelTransitionType.None)
        {
            var panelParams = new PanelParams(contentType, navigationType, panelTransitionType);
            return Open(panelParams);
        }
        
        /// <summary>
        /// Writes the transition type into the given params, so the caller's object keeps it
        /// afterwards.
        /// </summary>
        public ContentBase Open(PanelParams panelParams, PanelTransitionType panelTransitionType)
        {
            panelParams.TransitionType = panelTransitionType;
            
            return Open(panelParams);
        }
        
        /// <summary>
        /// A transition type other than None lets a panel open while another is still active; with
        /// None a second panel is refused.
        /// </summary>
        public virtual ContentBase Open(PanelParams panelParams)
        {
            // Can't open an already opened panel
            if (ActiveView != null && panelParams.TransitionType == PanelTransitionType.None)
            {
                Log.Error(ActiveView.ContentType + " is ALREADY opened. Close it or use ChangePanel");
                return null;
            }
            
            // Log
            Log.Debug("Opening Panel: " + panelParams.ContentType);
            
            // Initialize Content
            panelParams.TransitionImage = FadeInOutBackgroundImage;
            
            // Initialize returning null ends the call without opening anything.
            var initialized = Initialize(panelParams);
            if (initialized == null) return null;
            
            // Open Content
            ActivePanelView.OpenPanel(panelParams);
            return ActivePanelView;
        }

        public void ChangePanel(string contentType, NavigationType navigationType = NavigationType.Queue,
            PanelTransitionType panelTransitionType = PanelTransitionType.None)
        {
            var panelParams = new PanelParams(contentType, navigationType, panelTransitionType);
            ChangePanel(panelParams);
        }

        public void ChangePanel(PanelParams panelParams, PanelTransitionType panelTransitionType)
        {
            panelParams.TransitionType = panelTransitionType;
            ChangePanel(panelParams);
        }
        
        public void ChangePanel(PanelParams panelParams)
        {
            if (ActivePanelView != null)
            {
                // Changing to the panel already shown does nothing; for example,
                // ChangePanel("Home") while Home is active returns before popups are paused.
                if (ActivePanelView.ContentType == panelParams.ContentType) return;
                // The outgoing panel receives the incoming transition type before it closes.
                ActivePanelView.NextTransitionType = panelParams.TransitionType;
            }
            // Queued popups stop opening from here on; PanelManager never sets this back to true.
            Nav.Popup.ShouldOpenPopup = false;
            Log.Debug("Changing Panel To: "+ panelParams.ContentType);
            // Open is passed as the callback to CloseAndDo instead of being called directly.
            CloseAndDo(() =>
            {
                Open(panelParams);
            });
        }

        public PanelView GetPanelView(string contentType) => (PanelView) Definitions[contentType];

        public override void Close()
        {
            base.Close();
            
            if (ActivePanelView == null) return;
            
            // Log
            Log.Debug("Closing Panel: " + ActiveView.ContentType);
            
            ActivePanelView.ClosePanel();
        }

        /// <summary>
        /// The closed panel is recorded before the base is called, while ActivePanelView still
        /// refers to it.
        /// </summary>
        protected override void ContentClosed(bool isSuccess)
        {
            if (ActivePanelView != null)
            {
                PreviousPanelView = ActivePanelView;
                Log.Debug("Panel Closed: " + PreviousPanelView.ContentType);
            }
            
            base.ContentClosed(isSuccess);
        }
    }
}
