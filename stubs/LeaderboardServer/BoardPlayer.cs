// Stand-in for the game's leaderboard server: one row of a board's bracket (a bot or a real player).
namespace LeaderboardServer
{
    public class BoardPlayer
    {
        public long Id;
        public bool IsBot;
        public long Score;
        public string PlayerData;
    }
}
