/*
 * Demo panel that clears its success flag on open and, after the base close, raises the close
 * notifications itself through OnClosed, reporting that flag.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace Dranolio.Plugins.PanNavigation.Demo
{
    public class MyPanel : PanelView
    {
        protected override void Open(PanelParams panelParams)
        {
            base.Open(panelParams);
            IsSuccess = false;
        }

        protected override void Close()
        {
            base.Close();
            OnClosed();
        }
    }
}
