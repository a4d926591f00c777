/*
 * Source type ids; 1 marks leaderboard rewards, the only type the controller opens popups for.
 */
namespace Dranolio.Plugins.PanRewards.Models
{
    public class RewardSourceType
    {
        public const int Leaderboard = 1;
    }
}
