/*
 * An end-of-level panel that remembers the current level when opened. On close it sends the game
 * to the main menu unless the current level has already changed.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Dranolio.Plugins.PanNavigation.Models;

namespace Game.Scripts.UI.Panels
{
    public class GameOverPanel : PanelView
    {
        private LevelBehaviour _finishedLevel;

        #region Overrides

        protected override void Open(PanelParams panelParams)
        {
            base.Open(panelParams);
            // Captured at open so Close can compare against it later.
            _finishedLevel = SingletonBehaviour<GameController>.Instance.CurrentLevel;
        }

        protected override void Close()
        {
            base.Close();
            OnClosed();

            // Left without the button (the back key): the finished level is replaced all the same.
            if (SingletonBehaviour<GameController>.Instance.CurrentLevel == _finishedLevel)
            {
                ClaimButtonClicked();
            }
        }

        #endregion

        /// <summary>
        /// When this has already run from the button and changed CurrentLevel, the check in Close
        /// skips a second call.
        /// </summary>
        public void ClaimButtonClicked()
        {
            SingletonBehaviour<GameController>.Instance.ToMainMenu();
        }
    }
}
