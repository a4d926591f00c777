/*
 * Leaderboard progress popup: Open hands the data from LeaderboardProgressPopupParams to its
 * element, OnOpened starts the element's animation, and Close may request an interstitial ad.
 */
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Views.Elements;
using LeaderboardSystem.Views.Popups;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using CalreTroPackages.RocketUtils.Runtime;
using RocketUtils;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Views.Popups
{
    public class LeaderboardProgressPopupHR : PopupView
    {
        [SerializeField] private LeaderboardProgressElement _element;

        protected override void Open(PopupParams popupParams)
        {
            base.Open(popupParams);
            // Other parameter types leave the element without new data.
            if (popupParams is LeaderboardProgressPopupParams leaderboardProgressPopupParams)
            {
                _element.Set(leaderboardProgressPopupParams.LeaderboardData);
            }
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            // The animation is deferred until after a fixed update, so it runs after Open has set
            // the data.
            RocketCoroutine.CoroutineController.DoAfterFixedUpdate(() => { _element.Animate(); }, null);
        }

        protected override void Close()
        {
            base.Close();
            if (GameConfig.Instance.AdAfterPopupEnabled)
            {
                // When ads after popups are enabled, the interstitial request waits until
                // BallSortingController.Merging is false.
                RocketCoroutine.CoroutineController.DoAfterCondition(() => !BallSortingController.Merging,
                    () => { GameController.Instance.TryShowingInterstitial(); }, null);
            }
        }
    }
}
