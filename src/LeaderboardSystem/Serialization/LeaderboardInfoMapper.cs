/*
 * Converts a leaderboard info DTO into LeaderboardInfo: the expiry Unix timestamp becomes a date
 * through FromUnixTimestamp, the mode enum is stored as its int value, and the total reward is
 * parsed from a JSON string with JsonUtility; the other fields copy across unchanged.
 */
using LeaderboardSystem.Models.DTO;
using Dranolio.Plugins.PanLeaderboard.Models;
using Dranolio.Plugins.Utility.Serialization;
using RocketUtils;
using UnityEngine;

namespace LeaderboardSystem.Serialization
{
    public class LeaderboardInfoMapper : ObjectMapper<LeaderboardInfoDTO, LeaderboardInfo>
    {
        public override LeaderboardInfo Map(LeaderboardInfoDTO source)
        {
            return new LeaderboardInfo
            {
                Id = source.Id,
                ExpiresOn = source.ExpiresOn.FromUnixTimestamp(),
                GameId = source.GameId,
                Level = source.Level,
                Mode = (int)source.Mode,
                Region = source.Region,
                TotalReward = JsonUtility.FromJson<TotalReward>(source.TotalReward),
                RewardedPlayerCount = source.RewardedPlayerCount,
                PromotionRank = source.PromotionRank,
                RelegationRank = source.RelegationRank
            };
        }
    }
}
