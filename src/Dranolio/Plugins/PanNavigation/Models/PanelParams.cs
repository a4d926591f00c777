/*
 * Adds transition type, navigation type and a crossfade cover image to panel content. PanelView
 * reads TransitionType and TransitionImage while opening and closing.
 */
using UnityEngine.UI;

namespace Dranolio.Plugins.PanNavigation.Models
{
    public class PanelParams : ContentParams
    {
        public PanelTransitionType TransitionType;
        public NavigationType NavigationType;
        public Image TransitionImage;
        
        public PanelParams(string contentType, NavigationType navigationType = NavigationType.Queue, PanelTransitionType panelTransitionType = PanelTransitionType.None) : base()
        {
            ContentType = contentType;
            TransitionType = panelTransitionType;
            NavigationType = navigationType;
        }

        public PanelParams CreateShallowCopy()
        {
            // MemberwiseClone copies field values only, so the copy shares TransitionImage and the
            // callbacks with the original.
            return (PanelParams)this.MemberwiseClone();
        }
    }
}
