using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Plugins.PanRewards.Models;

namespace Assets.Game.Scripts.UI.Popups
{
    public class LeagueRewardPopupParams : PanRewardPopupParams
    {
        public LeagueRewardPopupParams(RewardModel reward) : base(reward, ContentTypes.LeagueRewardPopup)
        {
        }
    }
}
