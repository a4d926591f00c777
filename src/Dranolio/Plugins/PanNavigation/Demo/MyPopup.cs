/*
 * Demo popup that leaves opening and closing to PopupView and only sets its success flag to false
 * on each open.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace Dranolio.Plugins.PanNavigation.Demo
{
    public class MyPopup : PopupView
    {
        protected override void Open(PopupParams popupParams)
        {
            base.Open(popupParams);
            IsSuccess = false;
        }
        
        protected override void Close()
        {
            base.Close();
        }
    }
}
