/*
 * Fans each ad-state event out to every handler in _handlers, in list order, so one trigger can
 * drive several independent reactions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Scripts.Utility.RewardedAds
{
    [Serializable]
    public class RewardedTriggerPipe
    {
        /// <summary>
        /// SerializeReference lets the list hold different IRewardedTriggerStateHandler
        /// implementations; an empty list makes every call a no-op, while a null list or null entry
        /// throws.
        /// </summary>
        [SerializeReference] private List<IRewardedTriggerStateHandler> _handlers;

        /// <summary>
        /// A handler that throws aborts the loop, so later handlers miss the event.
        /// </summary>
        public void OnTrigger()
        {
            foreach (var handler in _handlers)
            {
                handler.OnTrigger();
            }
        }

        public void OnNoInternet()
        {
            foreach (var handler in _handlers)
            {
                handler.OnNoInternet();
            }
        }

        public void OnWaitForAd()
        {
            foreach (var handler in _handlers)
            {
                handler.OnWaitForAd();
            }
        }

        public void OnAdReady()
        {
            foreach (var handler in _handlers)
            {
                handler.OnAdReady();
            }
        }

        public void OnAdNotReady()
        {
            foreach (var handler in _handlers)
            {
                handler.OnAdNotReady();
            }
        }

        public void OnAdFinished(bool watched)
        {
            foreach (var handler in _handlers)
            {
                handler.OnAdFinished(watched);
            }
        }
    }
}
