/*
 * String keys for every navigable screen, covering popups, panels and overlays; nameof makes each
 * value equal its own identifier, so LevelUpPopup holds the text "LevelUpPopup".
 */
namespace Dranolio.Plugins.PanNavigation.Models
{
    public static class ContentTypes
    {
        /// <summary>
        /// Renaming any of these constants also changes its string value, so text saved or written
        /// elsewhere under the old name will no longer be equal to it.
        /// </summary>
        public const string LeaderboardProgressPopup = nameof(LeaderboardProgressPopup);
        public const string LeaderboardPopup = nameof(LeaderboardPopup);
        /// <summary>
        /// LeaderboardLoadingOverlay and LoadingOverlay are separate keys whose texts differ.
        /// </summary>
        public const string LeaderboardLoadingOverlay = nameof(LeaderboardLoadingOverlay);
        public const string MainMenuPanel = nameof(MainMenuPanel);
        public const string VictoryPanel = nameof(VictoryPanel);
        public const string DefeatPanel = nameof(DefeatPanel);
        public const string GeneralInfoPopup = nameof(GeneralInfoPopup);
        public const string UpdateRequiredPopup = nameof(UpdateRequiredPopup);
        public const string EnableBillingPopup = nameof(EnableBillingPopup);
        public const string MultiplyPopup = nameof(MultiplyPopup);
        public const string LevelUpPopup = nameof(LevelUpPopup);
        public const string ShufflePopup = nameof(ShufflePopup);
        public const string InformationPopup = nameof(InformationPopup);
        public const string BuyPowerUpPopup = nameof(BuyPowerUpPopup);
        public const string SettingsPopup = nameof(SettingsPopup);
        public const string SpecialOffer = nameof(SpecialOffer);
        public const string LeaderboardRewardPopup = nameof(LeaderboardRewardPopup);
        public const string LoadingOverlay = nameof(LoadingOverlay);
        public const string NoInternetOverlay = nameof(NoInternetOverlay);
        /// <summary>
        /// As const fields, these values are copied into each compiled caller, so another assembly
        /// keeps the old text until it is rebuilt.
        /// </summary>
        public const string PurchaseSuccessfulOverlay = nameof(PurchaseSuccessfulOverlay); 
        public const string PurchaseFailedOverlay = nameof(PurchaseFailedOverlay);
        public const string PlayerInfoOverlay = nameof(PlayerInfoOverlay); 
        public const string AdsNotReadyOverlay = nameof(AdsNotReadyOverlay);
        public const string PurchaseItemOverlay = nameof(PurchaseItemOverlay); 
        /// <summary>
        /// The value keeps the capitals exactly as written, "IDFAAuthorizationOverlay".
        /// </summary>
        public const string IDFAAuthorizationOverlay = nameof(IDFAAuthorizationOverlay);
        public const string PanRewardPopup = nameof(PanRewardPopup);
        public const string LeagueRewardPopup = nameof(LeagueRewardPopup);
    }
}
