// The shop, through the scene as Play builds it: items, store purchases, restore, the special offer.
using System;
using AdMediation;
using Billing;
using Dranolio.Plugins.PanNavigation;
using Game.Scripts.Controllers;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using RocketAd;
using UnityEngine;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    /// <summary>
    /// Dispose runs after each test, so a store answer set in one test never reaches the next.
    /// </summary>
    public class ShopTests : IDisposable
    {
        private const string ShopPage = "UI/Nav/MainMenuPanel/Carousel/Viewport/Content/ShopPage/";

        /// <summary>
        /// Gives the active overlay's content type, or null when none is open; tests compare it to
        /// overlay names, and CloseOverlay builds the close button's path from it.
        /// </summary>
        private static string Overlay => Nav.Overlay.ActiveView == null ? null : Nav.Overlay.ActiveView.ContentType;

        /// <summary>
        /// True while any special offer timer line is on screen, whatever time it shows.
        /// </summary>
        private static bool OfferShown => Shown.Contains(ShopPage + "SpecialOfferButton/Timer: ");

        // The store's answer is paid only here, and only for the test that sets it.
        public void Dispose() => AppStore.Answer = null;

        // Closes the open overlay with its close button (shown once the overlay has opened).
        private static void CloseOverlay()
        {
            Run(0.5f);
            Do($"tap {Overlay}/CloseButton");
            // The overlay counts as closed only when the navigator has no active view.
            Until(() => Overlay == null);
        }

        [Fact]
        public void ShopListsItemsWithContentsAndPriceAndHidesNoAdsWhenAdsAreOff()
        {
            Start();
            var screen = Shown;
            Assert.Contains(ShopPage + "CoinPack/Price: ¥6", screen);
            Assert.Contains(ShopPage + "CoinPack/Coin/Text: 500m", screen);
            Assert.Contains(ShopPage + "Bundle/Undo/Text: 3", screen);
            Assert.Contains(ShopPage + "NoAds/Price: ¥18", screen);

            // A second start on a new folder with ads saved as off: the NoAds item is gone but the
            // other items are still listed.
            Start(prepare: () => PlayerPrefs.SetInt("gmIsAdsActive", 0));
            Assert.DoesNotContain(ShopPage + "NoAds/", Shown);
            Assert.Contains(ShopPage + "Bundle/Price: ¥30", Shown);
        }

        [Fact]
        public void BuyingWithoutConnectionOrUnpaidOpensItsOverlayAndGrantsNothing()
        {
            Start();
            string asked = null;
            // Records the product id and returns false for any non-null id, so a tap on Bundle
            // gives asked = "bundle" and an unpaid answer.
            AppStore.Answer = id => (asked = id) == null;
            EngineHost.InternetReachability = NetworkReachability.NotReachable;
            Do("tap Bundle");
            // Without a connection, the no-internet overlay opens and the store is never asked, so
            // asked stays null.
            Assert.Equal("NoInternetOverlay", Overlay);
            Assert.Null(asked);
            CloseOverlay();

            EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Do("tap Bundle");
            Until(() => Overlay == "PurchaseFailedOverlay");
            CloseOverlay();
            Run(3);
            // The store was asked for the bundle, but 80 coins, 1 undo and 1 rainbow ball are the
            // fresh-start values, so nothing was granted.
            Assert.Equal("bundle", asked);
            Assert.Equal(80, PlayerData.CoinAmount);
            Assert.Equal(1, PlayerData.UndoFreeUsages);
            Assert.Equal(1, PlayerData.RainbowBallFreeUsages);
        }

        [Fact]
        public void PaidNoAdsPurchaseTurnsBannerAndInterstitialOffForGood()
        {
            Start();
            // The banner has to be up first, otherwise the later "banner off" checks would prove
            // nothing.
            Until(() => AdNetwork.IsBannerShown);
            AppStore.Answer = id => id == "no_ads";
            Do("tap NoAds");
            Until(() => Overlay == "PurchaseSuccessfulOverlay");
            Assert.False(AdNetwork.IsBannerShown);
            Assert.DoesNotContain(ShopPage + "NoAds/", Shown);
            // After a restart on the same data, the banner and forced ads stay off and NoAds stays
            // hidden, so the purchase was saved.
            Restart();
            Run(3);
            Assert.False(AdNetwork.IsBannerShown);
            Assert.False(RocAdController.Instance.IsForcedAdsActive);
            Assert.DoesNotContain(ShopPage + "NoAds/", Shown);
        }

        [Fact]
        public void PaidPurchaseAddsEachContentAndCoinsFlyInAfterTheSuccessOverlay()
        {
            Start();
            AppStore.Answer = id => id == "bundle";
            Do("tap Bundle");
            Until(() => Overlay == "PurchaseSuccessfulOverlay");
            // Undo and rainbow go from 1 to 4, which adds the 3 the bundle lists. Coins stay at 80
            // until the success overlay closes.
            Assert.Equal(4, PlayerData.UndoFreeUsages);
            Assert.Equal(4, PlayerData.PopOneFreeUsages);
            Assert.Equal(4, PlayerData.RainbowBallFreeUsages);
            Assert.Equal(80, PlayerData.CoinAmount);
            CloseOverlay();
            // 1080 is the 80 starting coins plus the bundle's 1000, counted in only after the
            // overlay closes.
            Until(() => PlayerData.CoinAmount == 1080);
        }

        [Fact]
        public void RestoreOpensLoadingUntilTheStoreAnswers()
        {
            Start();
            ShopController.Instance.RestorePurchases();
            // The loading overlay is already active when the call returns, and it must close
            // within 2 seconds.
            Assert.Equal("LoadingOverlay", Overlay);
            Until(() => Overlay == null, 2);
        }

        [Fact]
        public void OfferRunsThenCoolsDownThenRunsAgainWithItsButton()
        {
            Start(prepare: () =>
            {
                // The end time is stored as a string 5 seconds ahead, and the cooldown of 3 is set
                // on the config before the build.
                PlayerData.SpecialOfferEndTime = DateTime.UtcNow.AddSeconds(5).ToString();
                Singleton<GameConfig>.Instance.SpecialOfferCooldown = 3;
            });
            Assert.Matches(@"Timer: <mspace=11>00:00:0[0-5]", Shown);
            // Runs at most 30 steps of 0.25 seconds (7.5 seconds) and stops as soon as the timer
            // has ended.
            for (var i = 0; i < 30 && ShopController.Instance.TimerState != TimerState.Ended; i++)
            {
                EngineHost.Run(0.25f, true);
            }
            Assert.Equal(TimerState.Ended, ShopController.Instance.TimerState);
            Assert.False(OfferShown);
            // With the cooldown of 3, four seconds are enough for a new run to start, and its
            // timer reads 47:59:xx.
            Run(4);
            Assert.Equal(TimerState.Running, ShopController.Instance.TimerState);
            Assert.Contains("Timer: <mspace=11>47:59:", Shown);
        }

        [Fact]
        public void OfferPopupOpensOnTapAndAutomaticallyAndItsPurchaseGoesThroughTheStore()
        {
            Start();
            Do("tap SpecialOfferButton");
            Until(() => Shown.Contains("UI/Nav/SpecialOffer/coinsText: 2k"));
            Assert.Contains("UI/Nav/SpecialOffer/priceText: ¥12", Shown);

            // With the automatic popup on, the offer opens without any tap after the restart.
            Restart(prepare: () => Singleton<GameConfig>.Instance.AutomaticSpecialOfferPopupEnabled = true);
            Until(() => Shown.Contains("UI/Nav/SpecialOffer/coinsText: 2k"));
            AppStore.Answer = id => id == "special_offer";
            Do("tap purchaseButton");
            Until(() => Overlay == "PurchaseSuccessfulOverlay");
            Assert.True(PlayerData.SpecialOfferBought);
            Assert.False(OfferShown);
            CloseOverlay();
            // 2080 is the 80 starting coins plus the offer's 2k, counted in only after the success
            // overlay closes.
            Until(() => PlayerData.CoinAmount == 2080);
        }

        [Fact]
        public void OfferEndTimeAndCooldownSurviveARestart()
        {
            Start();
            var end = PlayerData.SpecialOfferEndTime;
            // A fresh start always assigns an end time.
            Assert.NotEqual("", end);
            Run(2);
            Restart();
            // The same end time after two seconds and a restart means it was loaded from saved
            // data, not set again.
            Assert.Equal(end, PlayerData.SpecialOfferEndTime);

            // The end time is one second in the past, so the offer starts out ended. After 10
            // seconds and a restart, the saved cooldown is between 40 and 51, so 52 seconds bring
            // the button back.
            Start(prepare: () => PlayerData.SpecialOfferEndTime = DateTime.UtcNow.AddSeconds(-1).ToString());
            Run(10);
            Restart();
            Assert.InRange(PlayerData.SpecialOfferCooldown, 40, 51);
            Assert.False(OfferShown);
            Run(52);
            Assert.True(OfferShown);
        }

        [Fact]
        public void OfferIsOnCooldownOnlyWhileItCoolsDown()
        {
            Start(prepare: () => PlayerData.SpecialOfferEndTime = DateTime.UtcNow.AddSeconds(-1).ToString());
            // A past end time puts the offer on cooldown, while a fresh start runs the offer
            // instead.
            Assert.True(ShopController.Instance.IsSpecialOfferOnCooldown);
            Start();
            Assert.False(ShopController.Instance.IsSpecialOfferOnCooldown);
        }
    }
}
