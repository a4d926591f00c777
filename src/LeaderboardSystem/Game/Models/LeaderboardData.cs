/*
 * Game-specific leaderboard data type that adds nothing to LeaderboardDataHR.
 */
using LeaderboardSystem.Variations.HR.Models;

namespace LeaderboardSystem.Game.Models
{
	public class LeaderboardData : LeaderboardDataHR
	{
	}
}
