/*
 * Source type ids; 1 marks leaderboard rewards, which the controller shows in the league popup.
 */
namespace Dranolio.Plugins.PanRewards.Models
{
    public class RewardSourceType
    {
        public const int Leaderboard = 1;
    }
}
