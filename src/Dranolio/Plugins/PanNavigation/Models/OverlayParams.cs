/*
 * Adds close-button, background and animation flags to overlay content. By default
 * IgnoreCloseButton is false, and background and animation are on. OverlayView reads
 * AnimationEnabled both on open and on close.
 */
namespace Dranolio.Plugins.PanNavigation.Models
{
    public class OverlayParams : ContentParams
    {
        public bool IgnoreCloseButton;
        public bool ShowBackgroundImage;
        public bool AnimationEnabled;
        public OverlayParams(string contentType, bool ignoreCloseButton = false, bool showBackgroundImage = true, bool animationEnabled = true) : base(contentType)
        {
            IgnoreCloseButton = ignoreCloseButton;
            ShowBackgroundImage = showBackgroundImage;
            AnimationEnabled = animationEnabled;
        }
    }
}
