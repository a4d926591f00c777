/*
 * Shows the player's current level, then closes itself after HideDelay seconds (0.5 by default).
 * On close, if config allows it, it waits until no ball merge is running before asking the game
 * controller for an interstitial tagged "LevelUp".
 */
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Dranolio.Plugins.PanNavigation.Models;
using RocketCoroutine;
using RocketLog;
using TMPro;
using UnityEngine;

namespace Game.Scripts.UI.Popups
{
    public class LevelUpPopup:PopupView
    {
        [SerializeField] private TextMeshProUGUI _levelText;
        [SerializeField] private float HideDelay = 0.5f;
        private RocLog Log = new RocLog("LevelUpPopup", DebugLevels.Debug);
        
        protected override void Open(PopupParams popupParams)
        {
            _levelText.text = PlayerData.PlayerLevel.ToString();
            base.Open(popupParams);
            
            // The close is scheduled every time the popup opens, so no button is needed to dismiss
            // it.
            CoroutineController.DoAfterGivenTime(HideDelay,Close);
        }

        protected override void Close()
        {
            base.Close();
            if (Singleton<GameConfig>.Instance.AdAfterPopupEnabled)
            {
                CoroutineController.DoAfterCondition(() => !BallSortingController.Merging, () =>
                {
                    GameController.Instance.TryShowingInterstitial(false, "LevelUp");
                }, null);
            }
        }
    }
}
