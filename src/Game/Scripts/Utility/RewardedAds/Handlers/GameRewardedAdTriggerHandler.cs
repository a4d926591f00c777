/*
 * Screen-level reaction to rewarded-ad states: a blocker object covers the screen from trigger
 * until finish or failure, and Nav overlays show loading, no-internet or not-ready messages, each
 * opened by its content type's name.
 */
using System;
using Dranolio.Plugins.PanNavigation;
using static Dranolio.Plugins.PanNavigation.Models.ContentTypes;
using UnityEngine;

namespace Game.Scripts.Utility.RewardedAds.Handlers
{
    [Serializable]
    public class GameRewardedAdTriggerHandler : IRewardedTriggerStateHandler
    {
        [SerializeField] private GameObject _screenBlocker;
        
        public void OnTrigger()
        {
            _screenBlocker.SetActive(true);
        }

        public void OnNoInternet()
        {
            _screenBlocker.SetActive(false);
            Nav.Overlay.Close();
            
            Nav.Overlay.Open(nameof(NoInternetOverlay));
        }

        /// <summary>
        /// Leaves the blocker as it is and only opens the loading overlay.
        /// </summary>
        public void OnWaitForAd()
        {
           Nav.Overlay.Open(nameof(LoadingOverlay));
        }

        public void OnAdReady()
        {
            Nav.Overlay.Close();
        }

        public void OnAdNotReady()
        {
            _screenBlocker.SetActive(false);
            Nav.Overlay.Close();
            Nav.Overlay.Open(nameof(AdsNotReadyOverlay));
        }

        /// <summary>
        /// Same cleanup whether or not the ad was watched; watched is ignored here.
        /// </summary>
        public void OnAdFinished(bool watched)
        {
            _screenBlocker.SetActive(false);
        }
    }
}
