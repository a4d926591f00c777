/*
 * Raises BalloonMultiplierClaimed when the balloon is clicked. The very first click is granted
 * directly and clears the shared first-time flag. Every later click needs a rewarded ad to succeed
 * first.
 */
using System;
using Game.Scripts.Behaviours;
using Game.Scripts.Utility.RewardedAds;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Views.Elements
{
    public class MultiplierBalloonElement : MonoBehaviour
    {
        [SerializeField] private RewardedAdTrigger _rewardAdTrigger;
        public static event Action BalloonMultiplierClaimed;

        public void OnPointerClick()
        {
            if (MultiplierBalloonBehaviour.IsFirstTime)
            {
                MultiplierBalloonBehaviour.IsFirstTime = false;
                BalloonMultiplierClaimed?.Invoke();
                return;
            }

            _rewardAdTrigger.OnSuccess(() => { BalloonMultiplierClaimed?.Invoke(); }).RewardType("翻倍气泡").Trigger();
        }
    }
}
