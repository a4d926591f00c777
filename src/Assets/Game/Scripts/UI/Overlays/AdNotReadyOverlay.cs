/*
 * Overlay with no content of its own; open and close defer to the base view and then raise the
 * opened or closed notification.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace Assets.Game.Scripts.UI.Overlays
{
    public class AdNotReadyOverlay : OverlayView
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
