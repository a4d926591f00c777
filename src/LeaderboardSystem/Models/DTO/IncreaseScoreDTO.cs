/*
 * Extends the ranking payload with the rank the player held before the score increase, stored in a
 * serialized private field behind a property.
 */
using System;
using LeaderboardSystem.Models.Request;

namespace LeaderboardSystem.Models.DTO
{
    [Serializable]
    public class IncreaseScoreDTO : LeaderboardRankingDTO
    {
        [UnityEngine.SerializeField]
        private int previousRank;

        public int PreviousRank
        {
            get => previousRank;
            set => previousRank = value;
        }
    }
}
