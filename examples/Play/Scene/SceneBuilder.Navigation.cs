// Unity's part for the game's scene: the UI canvas, Nav with its three managers, and every panel, popup and overlay.
using System.Collections.Generic;
using Assets.Game.Scripts.UI.Overlays;
using Assets.Game.Scripts.UI.Popups;
using Dranolio.Plugins.PanLeaderboard.Views.Overlays;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Plugins.PanRewards.Views.Popups;
using Game.Scripts.UI.Elements;
using Game.Scripts.UI.Panels;
using Game.Scripts.UI.Popups;
using Game.Scripts.Views.Overlays;
using LeaderboardSystem.Variations.HR.Views.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play.Scene
{
    public static partial class SceneBuilder
    {
        /// <summary>
        /// View fills this list and RegisterViews reads it. Definitions therefore reach their
        /// managers only when RegisterViews is called after the build.
        /// </summary>
        private static readonly List<(ContentManagerBase Manager, ContentBase View)> _views =
            new List<(ContentManagerBase, ContentBase)>();

        private static RectTransform _canvas;
        private static Nav _nav;

        public static MainMenuPanel MainMenu { get; private set; }

        private static void BuildNavigation()
        {
            // Clearing the list first means a second build does not register views left from an
            // earlier one.
            _views.Clear();
            _canvas = Make<Canvas>("UI", null).gameObject.AddComponent<RectTransform>();
            // The scaler's reference resolution is the host's screen size.
            _canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(EngineHost.ScreenWidth, EngineHost.ScreenHeight);
            Make<EventSystem>("EventSystem", null);
            // This blocker starts inactive under the canvas.
            _adScreenBlocker = Make("AdScreenBlocker", _canvas, false);

            _nav = Make<Nav>("Nav", _canvas);
            // A Canvas already on Nav is reused; otherwise one is added. A sortingOrder of 10
            // draws Nav above canvases with a lower order.
            var canvas = _nav.GetComponent<Canvas>() ?? _nav.gameObject.AddComponent<Canvas>();
            canvas.sortingOrder = 10;
            // The three managers are read from the Nav object and are not added here. If one is
            // missing, the assignments below throw NullReferenceException.
            var panels = _nav.GetComponent<PanelManager>();
            var popups = _nav.GetComponent<PopupManager>();
            var overlays = _nav.GetComponent<OverlayManager>();
            _nav.PanelManager = panels;
            _nav.PopupManager = popups;
            _nav.OverlayManager = overlays;
            // The fade image, both backgrounds and the raycast blocker are all made inactive under
            // Nav.
            panels.FadeInOutBackgroundImage = Make<Image>("PanelFade", _nav.transform, false);
            popups.BackgroundImage = Make<RawImage>("PopupBackground", _nav.transform, false);
            popups.PopupRaycastBlocker = Make("PopupRaycastBlocker", _nav.transform, false);
            overlays.BackgroundImage = Make<RawImage>("OverlayBackground", _nav.transform, false);

            // MainMenu is kept public so that other builders, such as BuildLeaderboard, can reach
            // the panel.
            MainMenu = View<MainMenuPanel>(panels, "MainMenuPanel");
            var defeat = View<DefeatPanel>(panels, "DefeatPanel");
            Label("Title", defeat.transform, "游戏结束");
            MakeButton("ContinueButton", defeat.transform, defeat.ClaimButtonClicked, "继续");
            View<VictoryPanel>(panels, "VictoryPanel");

            var shuffle = View<ShufflePopup>(popups, "ShufflePopup");
            // The two buttons call Close with true or false, so the popup's result tells shuffling
            // apart from declining.
            MakeButton("ShuffleButton", shuffle.transform, () => shuffle.Close(true));
            MakeButton("NoShuffleButton", shuffle.transform, () => shuffle.Close(false));
            var multiply = View<MultiplyPopup>(popups, "MultiplyPopup");
            Set(multiply, "_multiplyButton", MakeButton("MultiplyButton", multiply.transform, multiply.MultiplyButtonPressed));
            Set(multiply, "_noThanksButton", MakeButton("NoThanksButton", multiply.transform, multiply.NoThanks));
            Set(multiply, "_rewardedTrigger", RewardedTrigger("MultiplyButton"));
            View<LevelUpPopup>(popups, "LevelUpPopup");
            var settings = View<SettingsPopup>(popups, "SettingsPopup");
            // These picture buttons have no listener here. The popup receives them only through
            // its fields.
            Set(settings, "_decrementButton", MakeButton("PreviousPicture", settings.transform, null, "<"));
            Set(settings, "_profileImage", Make<Image>("Picture", settings.transform));
            Set(settings, "_incrementButton", MakeButton("NextPicture", settings.transform, null, ">"));
            Set(settings, "_nameInputField", Make<InputField>("NameInput", settings.transform));
            var vibration = MakeButton("VibrationButton", settings.transform);
            Make<Image>("Icon", vibration.transform);
            Set(settings, "_vibrationToggle", vibration);
            // The order is fixed: index 0 is the off image and index 1 is the on image.
            Set(settings, "_vibrationImages", new[] { Blank("VibrationOff"), Blank("VibrationOn") });
            // The Privacy object is created inline as the button's parent, and the next line finds
            // that same object by name to use as the container.
            Set(settings, "_privacyButton", MakeButton("PrivacyButton", Make("Privacy", settings.transform).transform, null, "隐私政策"));
            Set(settings, "_privacyContainer", settings.transform.Find("Privacy").gameObject);
            var buy = View<BuyPowerUpPopup>(popups, "BuyPowerUpPopup");
            MakeButton("PurchaseButton", buy.transform, buy.OnPurchaseButtonClicked);
            View<PanRewardPopup>(popups, "PanRewardPopup");
            View<LeaderboardRewardPopup>(popups, "LeagueRewardPopup");
            View<InformationPopup>(popups, "InformationPopup");
            View<SpecialOfferPopup>(popups, "SpecialOffer");
            // The leaderboard popups and the player-info overlay are only registered here.
            // BuildLeaderboard fills them in later by finding them under Nav by these keys.
            View<LeaderboardPopupHR>(popups, "LeaderboardPopup");
            View<LeaderboardProgressPopupHR>(popups, "LeaderboardProgressPopup");

            View<LoadingOverlay>(overlays, "LoadingOverlay");
            View<NoInternetConnectionOverlay>(overlays, "NoInternetOverlay");
            View<AdNotReadyOverlay>(overlays, "AdsNotReadyOverlay");
            View<LeaderboardProfileInfoOverlay>(overlays, "PlayerInfoOverlay");
            View<PurchaseSuccessfulOverlay>(overlays, "PurchaseSuccessfulOverlay");
            View<PurchaseFailedOverlay>(overlays, "PurchaseFailedOverlay");
            View<PurchaseItemOverlay>(overlays, "PurchaseItemOverlay");
        }

        // A view is a scene object under Nav, inactive until its manager opens it, named by its content key.
        private static T View<T>(ContentManagerBase manager, string key) where T : ContentBase
        {
            // The content key is also the object's name, which is why Find with the key locates
            // the view. The object is created inactive under Nav.
            var view = Make<T>(key, _nav.transform, false);
            view.ContentType = key;
            _views.Add((manager, view));
            return view;
        }

        private static void RegisterViews()
        {
            foreach (var (manager, view) in _views)
            {
                // Each view is registered with the manager it was paired with in View, under its
                // ContentType key.
                manager.AddDefinition(view.ContentType, view);
            }
        }
    }
}
