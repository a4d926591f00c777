/*
 * Popup parameters that carry the reward to show; both constructors queue the popup, not forced,
 * with the background image and no custom opening animation.
 */
namespace Dranolio.Plugins.PanRewards.Models
{
    using PanNavigation.Models;

    public class PanRewardPopupParams : PopupParams
    {
        public RewardModel Reward { get; }

        public PanRewardPopupParams(RewardModel reward)
                : base(contentType: ContentTypes.PanRewardPopup,
                        navigationType: NavigationType.Queue,
                        customOpeningAnimation: null,
                        forceShow: false,
                        showBackgroundImage: true)
        {
            Reward = reward;
        }

        /// <summary>
        /// Same settings, but with a caller-chosen content type in place of "PanRewardPopup", so
        /// that a different popup view can be opened for the reward.
        /// </summary>
        public PanRewardPopupParams(RewardModel reward, string contentType):
                base(contentType: contentType,
                        navigationType: NavigationType.Queue,
                        customOpeningAnimation: null,
                        forceShow: false,
                        showBackgroundImage: true)
        {
            Reward = reward;
        }
    }
}
