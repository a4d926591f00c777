/*
 * Scene component holding the panel, popup and overlay managers, assigned in the Inspector.
 */
using UnityEngine;

namespace Dranolio.Plugins.PanNavigation
{
    public class PanNavigation : MonoBehaviour
    {
        public PanelManager PanelManager;
        public PopupManager PopupManager;
        public OverlayManager OverlayManager;
    }
}
