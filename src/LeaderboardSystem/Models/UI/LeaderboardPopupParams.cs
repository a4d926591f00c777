/*
 * Carries the view parameters for every leaderboard shown in one popup.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace LeaderboardSystem.Models.UI
{
    public class LeaderboardPopupParams
    {
        public LeaderboardParams[] LeaderboardsData;
    }
}
