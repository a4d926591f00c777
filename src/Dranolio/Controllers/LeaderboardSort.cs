/*
 * Sorts leaderboard profiles in place by descending score with a bubble sort, keeping each array
 * slot's rank so that ranks follow positions, not players.
 */
using LeaderboardSystem.Models;

namespace Dranolio.Controllers
{
    public static class LeaderboardSort
    {
        public static void Sort(LeaderboardProfile[] profiles)
        {
            for (int i = 0; i < profiles.Length; i++)
            for (int j = 0; j < profiles.Length - 1 - i; j++)
            {
                var nextIndex = j + 1;
                if (profiles[j].Score >= profiles[nextIndex].Score) continue;
                
                var temp = profiles[j];
                var currentRank = profiles[j].Rank;
                var nextRank = profiles[nextIndex].Rank; 
                
                profiles[j] = profiles[nextIndex];
                profiles[nextIndex] = temp;

                // Ranks stay with their slots: scores [5, 9] with ranks [1, 2] become [9, 5], and
                // the 9 takes rank 1.
                profiles[j].Rank = currentRank;
                profiles[nextIndex].Rank = nextRank;
            }
        }
    }
}
