/*
 * Holds one HR ranking result: leaderboard ID, player profiles and previous rank.
 */
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Models
{
    public class LeaderboardRankingDataHR
    {
        public int Id;
        public LeaderboardProfileHR[] Players;
        public int PreviousRank;
    }
}
