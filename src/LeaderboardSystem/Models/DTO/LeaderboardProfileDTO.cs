/*
 * One player's row in a ranking payload; playerData holds the extra fields as a JSON string, as
 * Leaderboard.ToRankingDto builds it.
 */
using System;

namespace LeaderboardSystem.Models.DTO
{
    [Serializable]
    public class LeaderboardProfileDTO
    {
        [UnityEngine.SerializeField]
        public long playerId;
        [UnityEngine.SerializeField]
        public uint rank;
        [UnityEngine.SerializeField]
        public uint score;
        [UnityEngine.SerializeField]
        public string playerData;
        
    }
}
