/*
 * Keeps the player's unclaimed rewards in a single shared instance. A ListStat is built from the
 * ObscuredPrefs string stored under "reward_unclaimedRewards", or from null when that key is
 * absent. UnclaimedRewards exposes it as an ObservableList.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Game.Scripts.Models;
using Dranolio.Plugins.PanRewards.Models;
using Dranolio.Plugins.DraneVel.Models;
using Dranolio.Plugins.Utility;
using UnityEngine;

namespace RewardSystem.Models
{
    public class RewardData : Singleton<RewardData>
    {
        /// <summary>
        /// Unclaimed Reward list.
        /// </summary>
        public ObservableList<RewardDTO> UnclaimedRewards => _unclaimedRewards.Get<ObservableList<RewardDTO>>();

        public ListStat<RewardDTO> _unclaimedRewards = new ListStat<RewardDTO>(ObscuredPrefs.GetString("reward_unclaimedRewards", null));
    }
}
