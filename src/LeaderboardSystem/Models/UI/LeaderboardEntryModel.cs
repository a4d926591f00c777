/*
 * Plain row data for the leaderboard UI; the score is held as a float.
 */
#region

#endregion

namespace LeaderboardSystem.Models.UI
{
    public class LeaderboardEntryModel
    {
        public long PlayerId;
        public string PlayerName;

        public uint PlayerRank;

        public float PlayerScore;

        public string PlayerRegion;
    }
}
