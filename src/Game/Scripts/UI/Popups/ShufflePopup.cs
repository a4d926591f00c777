/*
 * A popup whose text shows the configured bonus duration in minutes. Close records whether the
 * offer was accepted and, when GameConfig allows, queues an interstitial ad.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Dranolio.Plugins.PanNavigation.Models;
using RalriNex.Packages.PanLogManager;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Popups
{
    public class ShufflePopup : PopupView
    {
        #region Fields

        [SerializeField] private Text _bonusTimeText;
        
        #endregion

        #region Messages

        protected override void Open(PopupParams popupParams)
        {
            _bonusTimeText.text = $"Stars for {Singleton<GameConfig>.Instance.ShuffleBonusMultiplierTime} Mins!";
            base.Open(popupParams);
        }

        public void Close(bool accepted)
        {
            // Set before base.Close so the result is in place when the close is handled.
            IsSuccess = accepted;
            base.Close();

            if (Singleton<GameConfig>.Instance.AdAfterPopupEnabled)
            {
                // Waits until BallSortingController.Merging is false, so the ad does not appear
                // during a merge.
                CoroutineController.DoAfterCondition(()=>!BallSortingController.Merging,
                    () =>
                {
                    SingletonBehaviour<GameController>.Instance.TryShowingInterstitial();
                });
            }
        }

        #endregion
    }
}
