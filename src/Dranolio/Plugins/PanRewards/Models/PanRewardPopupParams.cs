/*
 * Popup parameters that carry the reward to show; both constructors queue the popup as not
 * overlayed, animated and with no completion callback.
 */
namespace Dranolio.Plugins.PanRewards.Models
{
    using PanNavigation.Models;

    public class PanRewardPopupParams : PopupParams
    {
        public RewardModel Reward { get; }

        public PanRewardPopupParams(RewardModel reward)
                : base(contentType: "PanRewardPopup",
                        navType: NavigationType.Queue,
                        onDone: null,
                        overlayed: false,
                        animated: true)
        {
            Reward = reward;
        }

        /// <summary>
        /// Same settings, but with a caller-chosen content type in place of "PanRewardPopup", so
        /// that a different popup view can be opened for the reward.
        /// </summary>
        public PanRewardPopupParams(RewardModel reward, string contentType):
                base(contentType: contentType,
                        navType: NavigationType.Queue,
                        onDone: null,
                        overlayed: false,
                        animated: true)
        {
            Reward = reward;
        }
    }
}
