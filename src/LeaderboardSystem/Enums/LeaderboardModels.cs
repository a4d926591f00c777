/*
 * Leaderboard enums: mode with explicit values 0 to 2, live or expired state, and ranking states
 * starting at NotInitialized.
 */
namespace LeaderboardSystem.Enums
{
    public enum LeaderboardMode
    {
        General = 0,
        Regional = 1,
        League = 2
    }

    public enum LeaderboardState
    {
        Live,
        Expired
    }
    
    /// <summary>
    /// Ranking state enum.
    /// </summary>
    public enum RankingState
    {
        NotInitialized,
        DataExpired,
        Updated,
        IncreasedWithNoChange
    }
}
