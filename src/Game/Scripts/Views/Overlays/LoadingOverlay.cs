/*
 * Raises the opened and closed notifications right after the base overlay opens or closes.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace Game.Scripts.Views.Overlays
{
    public class LoadingOverlay : OverlayView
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
