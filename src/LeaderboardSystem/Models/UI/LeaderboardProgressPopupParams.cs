/*
 * Popup parameters for the leaderboard progress popup, opened with queued navigation and fixed
 * base settings. The parameterless constructor leaves LeaderboardData null for the caller to set,
 * while the other fills it.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace LeaderboardSystem.Models.UI
{
    public class LeaderboardProgressPopupParams : PopupParams
    {
        public LeaderboardParams LeaderboardData;

        public LeaderboardProgressPopupParams() : base(ContentTypes.LeaderboardProgressPopup, NavigationType.Queue, null, false,
            true)
        {
        }
        public LeaderboardProgressPopupParams(LeaderboardParams param) : base(ContentTypes.LeaderboardProgressPopup, NavigationType.Queue, null, false,
            true)
        {
            LeaderboardData = param;
        }
        
        
    }
}
