/*
 * Container for several leaderboard info records, serialized under the field name leaderboards.
 */
using System;

namespace LeaderboardSystem.Models.DTO
{
    [Serializable]
    public class LeaderboardCollectionDTO
    {
        [UnityEngine.SerializeField]
        private LeaderboardInfoDTO[] leaderboards;

        public LeaderboardInfoDTO[] Leaderboards
        {
            get => leaderboards;
            set => leaderboards = value;
        }
    }
}
