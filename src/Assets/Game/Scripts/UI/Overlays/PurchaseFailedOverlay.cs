/*
 * Overlay with no content of its own; opening and closing defer to the base view, then raise the
 * matching opened or closed notification.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace Assets.Game.Scripts.UI.Overlays
{
    public class PurchaseFailedOverlay : OverlayView
    {
        protected override void Open(OverlayParams overlayParams)
        {
            base.Open(overlayParams);
            OnOpened();
        }

        protected override void Close()
        {
            base.Close();
            OnClosed();
        }
    }
}
