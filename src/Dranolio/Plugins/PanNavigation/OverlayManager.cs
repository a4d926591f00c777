/*
 * Manages one active overlay on top of ContentManagerBase, plus a shared background image behind
 * it. Opening sets up the view through the base Initialize, shows the background (transparent when
 * the params ask for no image) and calls OpenOverlay. Closing asks the active view to close.
 * ContentClosed records that view as the previous overlay and refreshes the background, which
 * hides it once no view is active. Only the string overload of Open refuses to open while another
 * overlay is active.
 */
using Dranolio.Plugins.PanNavigation.Models;
using RocketLog;
using UnityEngine;
using UnityEngine.UI;

namespace Dranolio.Plugins.PanNavigation
{
    public class OverlayManager : ContentManagerBase
    {
        /// <summary>
        /// Explicit cast of the base ActiveView, so a non-overlay active view would throw
        /// InvalidCastException.
        /// </summary>
        public OverlayView ActiveOverlayView => (OverlayView) ActiveView;
        public OverlayView PreviousOverlayView;
        
        public RawImage BackgroundImage;
        
        /// <summary>
        /// Colour saved when the background is shown and restored when it is hidden again.
        /// </summary>
        private Color _initialBackgroundColor;
        protected readonly RocLog Log = new(nameof(ContentManagerBase), DebugLevels.Info);

        public ContentBase Open(string contentType)
        {
            if (ActiveOverlayView != null)
            {
                Log.Error($"Can NOT open {contentType} overlay because {ActiveOverlayView.ContentType} is ALREADY active!");
                return null;
            }
            
            var overlayParams = new OverlayParams(contentType);
            
            return Open(overlayParams);
        }

        /// <summary>
        /// Initialize returning null ends the call before the background or view is touched.
        /// </summary>
        public virtual ContentBase Open(OverlayParams overlayParams)
        {
            // Log
            Log.Debug("Opening Overlay: " + overlayParams.ContentType);
            
            // Initialize Content
            var initialized = Initialize(overlayParams);
            if (initialized == null) return null;
            
            // Opening Animations
            UpdateBackground(overlayParams.ShowBackgroundImage);
           
            // Open Content
            ActiveOverlayView.OpenOverlay(overlayParams);
            return ActiveOverlayView;
        }

        public OverlayView GetOverlayView(string contentType) => (OverlayView) Definitions[contentType];

        public void CloseButtonClicked()
        {
            if (ActiveOverlayView == null)
            {
                Log.Error("ActivePopupView is NULL!");
                return;
            }
            ActiveOverlayView.CloseButtonClicked();
        }

        public override void Close()
        {
            base.Close();
            
            // The view itself is told to close only if one is still active after the base close.
            if (ActiveOverlayView == null) return;
            
            // Log
            Log.Debug("Closing Overlay: " + ActiveView.ContentType);
            
            ActiveOverlayView.CloseOverlay();
        }

        /// <summary>
        /// The previous overlay is captured before the base is called, while ActiveOverlayView
        /// still refers to the closing view.
        /// </summary>
        protected override void ContentClosed(bool isSuccess)
        {
            if (ActiveOverlayView != null)
            {
                PreviousOverlayView = ActiveOverlayView;
            
                // Log
                Log.Debug("Overlay Closed: " + PreviousOverlayView.ContentType);
            }
            
            base.ContentClosed(isSuccess);
            
            // Clear Background
            UpdateBackground();
        }
        
        /// <summary>
        /// With no active view, the image is reset to the saved colour and hidden. An image that is
        /// already visible is left as it is, so an overlay opened over another keeps the first
        /// one's colour. Otherwise the current colour is saved as the restore colour, its alpha is
        /// set to 0 when no image is wanted, and the image is activated even though it is
        /// transparent.
        /// </summary>
        protected void UpdateBackground(bool showBackgroundImage = true)
        {
            if (ActiveView == null)
            {
                BackgroundImage.color = _initialBackgroundColor;
                BackgroundImage.gameObject.SetActive(false);
                return;
            }

            if (BackgroundImage.gameObject.activeSelf) return;
            
                _initialBackgroundColor = BackgroundImage.color;
            
            if (!showBackgroundImage)
                BackgroundImage.color = new Color(_initialBackgroundColor.r, _initialBackgroundColor.g,
                    _initialBackgroundColor.b, 0);
            
            BackgroundImage.gameObject.SetActive(true);
        }
    }
}
