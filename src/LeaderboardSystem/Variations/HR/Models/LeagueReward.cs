/*
 * Leaderboard placement reward keyed by mode and rank that pays a soft-currency amount.
 * GetDescriptor gives the key, Enumerate yields one soft-currency pair, Validate checks the mode
 * and amount, and Merge adds another reward's amount.
 */
using System;
using System.Collections.Generic;
using LeaderboardSystem.Enums;
using LeaderboardSystem.Models;
using Dranolio.Plugins.PanRewards.Models;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Models
{
    public class LeagueReward : CustomRewardBase
    {
        [SerializeField] private int mode;
        [SerializeField] private int rank;
        [SerializeField] private float soft;

        public int Mode => mode;
        public int Rank => rank;

        public float Coin
        {
            get => soft;
            private set => soft = value;
        }

        /// <summary>
        /// Leaves the amount at zero, so Validate fails until one is set.
        /// </summary>
        public LeagueReward()
        {
        }

        public LeagueReward(int mode, int rank, float softCurrency)
        {
            this.mode = mode;
            this.rank = rank;
            this.soft = softCurrency;
        }

        public override string GetDescriptor()
        {
            // Mode 1 and rank 3 give "1:3".
            return string.Join(":", Mode, Rank);
        }

        public override IEnumerable<(string, float)> Enumerate()
        {
            yield return (RewardTypes.SoftCurrency, Coin);
        }

        public override bool Validate()
        {
            bool modeValid = false;
            // The mode is valid only if it equals the int value of some LeaderboardMode member.
            foreach (var item in Enum.GetValues(typeof(LeaderboardMode)))
            {
                if (mode == (int)item)
                {
                    modeValid = true;
                }
            }

            var amountValid = Coin > 0;
            
            return modeValid && amountValid;
        }

        public override void Merge(CustomRewardBase similarReward)
        {
            // Only the amount is added; the other reward's mode and rank are ignored.
            var reward = similarReward as LeagueReward;
            Coin += reward.Coin;
        }
    }
}
