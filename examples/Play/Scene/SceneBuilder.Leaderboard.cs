// Unity's part for the game's scene: the leaderboard controller and the leaderboard page.
using LeaderboardSystem.Game.Controllers;

namespace Play.Scene
{
    public static partial class SceneBuilder
    {
        // The leaderboard server's address (Play's --server); null: none.
        public static string ServerUrl { get; set; }

        private static void BuildLeaderboard()
        {
            Make<LeaderboardController>("Leaderboard", null);
        }
    }
}
