using Dranolio.Plugins.PanRewards.Models;

namespace Game.Scripts.Models
{
    // Reward source types the reward popup words its texts for; the ids are RewardSourceType's.
    public enum GameRewardType
    {
        LeagueEnding = RewardSourceType.Leaderboard
    }
}
