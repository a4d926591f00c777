/*
 * Mutable value type holding one leaderboard's settings; assigning it copies every field, so
 * editing a copy leaves the original unchanged.
 */
using System;

namespace Dranolio.Plugins.PanLeaderboard.Models
{
    public struct LeaderboardInfo
    {
        public int Id;
        public DateTime ExpiresOn;
        public uint Level;
        public uint GameId;
        public int Mode;
        public string Region;
        public TotalReward TotalReward;
        public int RewardedPlayerCount;
        public int PromotionRank;
        public int RelegationRank;
    }
}
