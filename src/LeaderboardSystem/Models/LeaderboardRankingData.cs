namespace LeaderboardSystem.Models
{
    public class LeaderboardRankingData
    {
        /// <summary>
        /// Fixture id.
        /// </summary>
        public int Id;
        
        /// <summary>
        /// Players in leaderboard.
        /// </summary>
        public LeaderboardProfile[] Players;
        
        /// <summary>
        /// The lower the better.
        /// </summary>
        public int PreviousRank;
    }
}
