/*
 * Overlay parameters for a failed purchase; the content type defaults to the name of the
 * PurchaseFailedOverlay view, and the flags default to common values.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace Assets.Game.Scripts.Models.NavParams
{
    public class PurchaseFailedParams : OverlayParams
    {
        public PurchaseFailedParams(
            string contentType = "PurchaseFailedOverlay",
            bool ignoreCloseButton = false,
            bool showBackgroundImage = true,
            bool animationEnabled = true)
            : base(contentType, ignoreCloseButton, showBackgroundImage, animationEnabled)
        { }
    }
}
