using Dranolio.Plugins.PanRewards.Models;

namespace Game.Scripts.LeaderboardRelated
{
    // Reward source types the game maps to custom rewards; the ids are RewardSourceType's.
    public enum RewardType
    {
        League = RewardSourceType.Leaderboard
    }
}
