/*
 * Read-only transfer record for one leaderboard's settings: id, expiry, level, game and mode ids,
 * region, reward text and rewarded count, and the promotion and relegation ranks. The values live
 * in serialized private fields, so only deserialization fills them, and code reads them through
 * getters.
 */
using System;
using ARC.DTOs.Leaderboard;
using LeaderboardSystem.Models.Request;

namespace LeaderboardSystem.Models.DTO
{
    [Serializable]
    public class LeaderboardInfoDTO
    {
        [UnityEngine.SerializeField] private int id;
        /// <summary>
        /// Stored as a long rather than a DateTime; this type doesn't fix its unit.
        /// </summary>
        [UnityEngine.SerializeField] private long expiresOn;
        [UnityEngine.SerializeField] private uint level;
        [UnityEngine.SerializeField] private uint gameId;
        [UnityEngine.SerializeField] private uint mode;
        [UnityEngine.SerializeField] private string region;
        [UnityEngine.SerializeField] private string totalReward;
        [UnityEngine.SerializeField] private int rewardedPlayerCount;
        /// <summary>
        /// The scroll wrapper skips a zone divider when the rank passed to it is -1.
        /// </summary>
        [UnityEngine.SerializeField] private int promotionRank;
        [UnityEngine.SerializeField] private int relegationRank;

        public int Id => id;

        public long ExpiresOn => expiresOn;

        public uint Level => level;

        public uint GameId => gameId;

        public uint Mode => mode;

        public string Region => region;

        public string TotalReward => totalReward;

        public int RewardedPlayerCount => rewardedPlayerCount;

        public int PromotionRank => promotionRank;

        public int RelegationRank => relegationRank;

    }
}
