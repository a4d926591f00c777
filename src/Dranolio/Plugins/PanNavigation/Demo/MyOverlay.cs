/*
 * Demo overlay that leaves opening and closing to OverlayView and only sets its success flag to
 * false on each open, so any result reported later starts as false.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace Dranolio.Plugins.PanNavigation.Demo
{
    public class MyOverlay : OverlayView
    {
        protected override void Open(OverlayParams overlayParams)
        {
            base.Open(overlayParams);
            IsSuccess = false;
        }
        
        protected override void Close()
        {
            base.Close();
        }
    }
}
