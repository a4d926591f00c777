using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Dranolio.Plugins.PanNavigation.Models;

namespace Game.Scripts.UI.Panels
{
    public class GameOverPanel : PanelView
    {

        #region Overrides

        protected override void Close()
        {
            base.Close();
            OnClosed();
        }

        #endregion

        public void ClaimButtonClicked()
        {
            SingletonBehaviour<GameController>.Instance.ToMainMenu();
        }
    }
}
