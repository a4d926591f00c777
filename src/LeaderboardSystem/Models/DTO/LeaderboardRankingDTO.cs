/*
 * Defines the ranking payload for one leaderboard, its player list keyed by leaderboardId, and a
 * response wrapper that holds score-increase variants for several boards.
 */
using System;
using UnityEngine;

namespace LeaderboardSystem.Models.DTO
{
    [Serializable]
    public class IncreaseScoreResponseDTO
    {
        [SerializeField]
        private IncreaseScoreDTO[] leaderboards;

        public IncreaseScoreDTO[] Leaderboards => leaderboards;
    }
    
    [Serializable]
    public class LeaderboardRankingDTO
    {
        [SerializeField]
        public int leaderboardId;
        [SerializeField]
        public LeaderboardProfileDTO[] players;
    }

}
