using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Plugins.PanRewards.Models;

namespace Assets.Game.Scripts.UI.Popups
{
    // Reward popup params whose title and message replace the popup's own texts when set.
    public class GameRewardPopupParams : PanRewardPopupParams
    {
        public RewardPopupContent ContentOverride { get; }

        public GameRewardPopupParams(RewardModel reward, RewardPopupContent contentOverride)
            : base(reward, ContentTypes.LeagueRewardPopup)
        {
            ContentOverride = contentOverride;
        }
    }
}
