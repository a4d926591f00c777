/*
 * Reward type keys as constant strings; only SoftCurrency exists.
 */
namespace LeaderboardSystem.Models
{
    public static class RewardTypes
    {
        public const string SoftCurrency = "SoftCurrency";
    }
}
