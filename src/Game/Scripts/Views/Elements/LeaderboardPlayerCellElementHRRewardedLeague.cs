/*
 * Extends the leaderboard player cell with a rank reward display. The reward is rounded to an
 * integer, and the cell shows either the formatted amount or a not-rewarded label.
 */
using Dranolio.Plugins.PanLeaderboard.Data;
using Dranolio.Plugins.PanLeaderboard.Views.Elements;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Views.Elements
{
    public class LeaderboardPlayerCellElementHRRewardedLeague : LeaderboardPlayerCellElementHR
    {
        [Header("Rewarded League")]
        [SerializeField] private Text _rewardText;
        [SerializeField] private GameObject _rewardIndicator;
        [SerializeField] private Text _notRewarded;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // Marks the reward text's layout for rebuild after the next fixed update rather than
            // immediately on enable.
            CoroutineController.DoAfterFixedUpdate(() =>
            {
                LayoutRebuilder.MarkLayoutForRebuild(_rewardText.rectTransform);
            });
        }

        protected override void HandleView(int index, bool isPlayer)
        {
            base.HandleView(index, isPlayer);
            
            // Rounded before the zero check, so a reward of 0.4 counts as no reward, while 0.6
            // shows as 1.
            var rewardAmount = Mathf.RoundToInt((float)Data.RankReward);
            if (rewardAmount == 0)
            {
                _rewardIndicator.SetActive(false);
                _notRewarded.gameObject.SetActive(true);
                
                return;
            }
            
            _rewardIndicator.SetActive(true);
            _notRewarded.gameObject.SetActive(false);
            
            _rewardText.text = Fentator.FloatingPoint.Extensions.Beautify((Fentator.FloatingPoint.ScientificFloat)rewardAmount, 2);
        }
    }
}
