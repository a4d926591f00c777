/*
 * Overlay parameters for a successful purchase; the content type defaults to the name of the
 * PurchaseSuccessfulOverlay view, with the usual flag defaults.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace Assets.Game.Scripts.Models.NavParams
{
    public class PurchaseSuccessParams : OverlayParams
    {
        public PurchaseSuccessParams(
            string contentType = "PurchaseSuccessfulOverlay",
            bool ignoreCloseButton = false,
            bool showBackgroundImage = true,
            bool animationEnabled = true)
            : base(contentType, ignoreCloseButton, showBackgroundImage, animationEnabled)
        { }
    }
}
