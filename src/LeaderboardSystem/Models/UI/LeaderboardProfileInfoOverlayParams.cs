/*
 * Overlay parameters for the player info overlay of a single leaderboard entry; the base flags are
 * fixed and only the entry changes.
 */
using Dranolio.Plugins.PanNavigation.Models;

namespace LeaderboardSystem.Models.UI
{
    public class LeaderboardProfileInfoOverlayParams : OverlayParams
    {
        public LeaderboardEntryModel Data;

        public LeaderboardProfileInfoOverlayParams(LeaderboardEntryModel data) : base(ContentTypes.PlayerInfoOverlay, false,
            true, true)
        {
            Data = data;
        }
        
    }
}
