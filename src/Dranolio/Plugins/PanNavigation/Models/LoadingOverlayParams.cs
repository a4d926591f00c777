/*
 * Overlay parameters fixed to the "LoadingOverlay" type, with animation on by default.
 */
namespace Dranolio.Plugins.PanNavigation.Models
{
    public class LoadingOverlayParams : OverlayParams
    {
        public LoadingOverlayParams(bool animationEnabled = true) : base(ContentTypes.LoadingOverlay, animationEnabled: animationEnabled)
        {

        }
    }
}
