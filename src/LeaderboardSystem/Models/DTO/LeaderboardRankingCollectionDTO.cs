/*
 * Wraps the rankings of several leaderboards in one payload, exposed read-only.
 */
using System;

namespace LeaderboardSystem.Models.DTO
{
    [Serializable]
    public class LeaderboardRankingCollectionDTO
    {
        [UnityEngine.SerializeField]
        private LeaderboardRankingDTO[] leaderboards;
        
        public LeaderboardRankingDTO[] Leaderboards => leaderboards;
    }
}
