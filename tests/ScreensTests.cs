// The screens through the scene as Play builds it: popups, overlays, the back key, the carousel; then the queue
// rules. Main menu, defeat and back with a new ring: CoreGameTests.FullRingWarnsThenBurstsAndANewRoundStarts.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dranolio.PanTabControl;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Utility;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using LeaderboardSystem.Views.Elements;
using Play.Scene;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    /// <summary>
    /// Tests the navigation layer of the built game scene: popups, overlays, the escape key, the
    /// page carousel and the rules of the popup queue. Popup and Panel read the content type of
    /// Nav's active view, or null when none is shown. Because views open and close over time, the
    /// tests wait on these readings with Until. Some tests first set private lists or fields of the
    /// popup manager or a tab control through SceneBuilder.Set, to check how queued requests are
    /// held, dropped or released.
    /// </summary>
    public class ScreensTests
    {
        private static string Popup => Nav.Popup.ActiveView == null ? null : Nav.Popup.ActiveView.ContentType;

        private static string Panel => Nav.Panel.ActiveView == null ? null : Nav.Panel.ActiveView.ContentType;

        /// <summary>
        /// GameObject.Find sees only active objects, so an inactive view counts as not shown.
        /// </summary>
        private static bool Shows(string name) => GameObject.Find(name) != null;

        private static void OpenSettings()
        {
            Do("tap SettingsButton");
            // Waits for the close button as well as the active type, so the popup can be tapped
            // straight away.
            Until(() => Popup == "SettingsPopup" && Shows("SettingsPopup/CloseButton"));
        }

        [Fact]
        public void PopupsOpenOneAtATimeOverADimmedScreenAndCloseWithTheirButton()
        {
            // With no free bombs, the bomb tap asks for the buy popup.
            Start(prepare: () => GameConfig.Instance.FreePopOneCount = 0);
            OpenSettings();
            Assert.Contains("PopupBackground", Line("marks"));
            // A popup is already open, so this request is queued instead of shown.
            Do("tap BombButton");
            Run(1);
            Assert.Equal("SettingsPopup", Popup);
            Assert.False(Shows("BuyPowerUpPopup"));
            Do("tap SettingsPopup/CloseButton");
            // Closing settings releases the queued buy popup.
            Until(() => Popup == "BuyPowerUpPopup" && Shows("BuyPowerUpPopup/CloseButton"));
            Assert.False(Shows("SettingsPopup"));
            Do("tap BuyPowerUpPopup/CloseButton");
            Until(() => Popup == null && !Line("marks").Contains("PopupBackground"));
        }

        [Fact]
        public void OverlayOpensOverThePopupAndCloses()
        {
            Start();
            OpenSettings();
            // Tapping CoinPack leads to the purchase-failed overlay, which is shown over the
            // still-open settings popup.
            Do("tap CoinPack");
            Until(() => Shows("PurchaseFailedOverlay/CloseButton"));
            Assert.Contains("OverlayBackground", Line("marks"));
            Assert.True(Shows("SettingsPopup"));
            Do("tap PurchaseFailedOverlay/CloseButton");
            Until(() => !Line("marks").Contains("Overlay"));
            Assert.Equal("SettingsPopup", Popup);
        }

        [Fact]
        public void OverlayTypePopupOpensOverTheShownOneWhichThenIsTopAgain()
        {
            Start();
            OpenSettings();
            // Raising the level requests the level-up popup. It opens over settings instead of
            // waiting in the queue, then closes by itself.
            PlayerData.PlayerLevel = 2;
            Until(() => Popup == "LevelUpPopup");
            Assert.Contains("LevelUpPopup/levelText: 2", Shown);
            Assert.True(Shows("SettingsPopup"));
            Until(() => Popup == "SettingsPopup" && !Shows("LevelUpPopup"));
            Do("key escape");
            Until(() => Popup == null && !Shows("SettingsPopup"));
        }

        [Fact]
        public void OverlayTypePopupAskedAsTheShownOneClosesOpensAfterItAndPopupsStillOpen()
        {
            Start();
            // The level rises as settings closes, so the level-up request arrives during the
            // close.
            Nav.Popup.GetPopupView("SettingsPopup").Closed += _ => PlayerData.PlayerLevel = 2;
            OpenSettings();
            Do("key escape");
            Until(() => Popup == "LevelUpPopup");
            Assert.False(Shows("SettingsPopup"));
            Until(() => Popup == null);
            // Settings opens again afterwards, which shows the queue was not left blocked.
            OpenSettings();
        }

        [Fact]
        public void EscapeClosesTheTopPopupAndThatPressEndsThereThenTwoQuickPressesQuit()
        {
            Start();
            OpenSettings();
            // The first escape only closes the popup. The next two quick presses on the main menu
            // quit.
            Do("key escape");
            Until(() => Popup == null);
            Assert.Equal("MainMenuPanel", Panel);
            Do("key escape");
            Assert.False(EngineHost.QuitRequested);
            Do("key escape");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void EscapeLeavesAnotherPanelForTheMainMenuAndASlowSecondPressDoesNotQuit()
        {
            Start();
            GameController.Instance.FinishGameWithFailure();
            Until(() => Panel == "DefeatPanel" && Shows("DefeatPanel"));
            Do("key escape");
            Until(() => Panel == "MainMenuPanel" && Shows("MainMenuPanel"));
            Do("key escape");
            // Waits in real time with Thread.Sleep rather than Run. A 1.1 s gap is too slow to
            // count as a second press.
            Thread.Sleep(1100);
            Do("key escape");
            Assert.False(EngineHost.QuitRequested);
        }

        [Fact]
        public void CarouselSwipesAndSnapsAndTabsOpenAPageAndFollowIt()
        {
            Start();
            // The page line gives the page, its carousel position and the selected tab. Positions
            // run shop 0.00, game 0.50, leaderboard 1.00, and a swipe past the last page stays
            // there.
            Assert.Equal("GamePage 0.50 tab: GameTab", Line("page"));
            Do("swipe Carousel -600 0");
            Run(1);
            Assert.Equal("LeaderboardPage 1.00 tab: LeaderboardTab", Line("page"));
            Do("swipe Carousel -600 0");
            Run(1);
            Assert.Equal("LeaderboardPage 1.00 tab: LeaderboardTab", Line("page"));
            Do("tap ShopTab");
            Run(1);
            Assert.Equal("ShopPage 0.00 tab: ShopTab", Line("page"));
        }

        [Fact]
        public void CarouselWaitsWhileBallsMerge()
        {
            Start();
            // Throw, swipe and tap are sent together. While balls merge, the carousel stays on the
            // game page.
            Do("throw " + Aim(90), "swipe Carousel -600 0", "tap ShopTab");
            Assert.True(BallSortingController.Merging);
            Run(0.5f);
            Assert.Equal("GamePage 0.50 tab: GameTab", Line("page"));
            Until(() => !BallSortingController.Merging);
            Run(1);
            Do("tap ShopTab");
            Run(1);
            Assert.Equal("ShopPage 0.00 tab: ShopTab", Line("page"));
        }

        [Fact]
        public void ShopOffHidesItsPageAndTab()
        {
            Start(prepare: () => GameConfig.Instance.ShopEnabled = false);
            Assert.False(Shows("ShopPage"));
            Assert.False(Shows("ShopTab"));
            // With the shop page hidden, game is first at 0.00, so a right swipe has nowhere to
            // go.
            Assert.Equal("GamePage 0.00 tab: GameTab", Line("page"));
            Do("swipe Carousel 600 0");
            Run(1);
            Assert.Equal("GamePage 0.00 tab: GameTab", Line("page"));
            Do("swipe Carousel -600 0");
            Run(1);
            Assert.Equal("LeaderboardPage 1.00 tab: LeaderboardTab", Line("page"));
        }

        [Fact]
        public void PopupIsHeldWhileBallsMerge()
        {
            // A score of 100 makes this throw raise the level, and that requests the level-up
            // popup while the merge runs.
            Start(prepare: () => PlayerData.Score = 100);
            Do("throw " + Aim(90));
            Until(() => PlayerData.PlayerLevel == 2);
            Assert.True(BallSortingController.Merging);
            Run(0.1f);
            Assert.Null(Popup);
            Until(() => Popup == "LevelUpPopup");
            Assert.False(BallSortingController.Merging);
        }

        [Fact]
        public void PopupIsHeldOnAPanelWhoseListDoesNotAllowIt()
        {
            Start();
            // Gives MainMenuPanel a list naming only LevelUpPopup. Settings is then held in the
            // queue on that panel and opens once the panel changes to DefeatPanel.
            SceneBuilder.Set(Nav.Popup, "_panelBlackListDictionary", new PopupManager.PanelBlackListDictionary
            {
                { "MainMenuPanel", new PopupManager.ListContainer("LevelUpPopup") }
            });
            Do("tap SettingsButton");
            Run(1);
            Assert.Null(Popup);
            Assert.False(Nav.Popup.IsQueueStackEmpty);
            Nav.Panel.ChangePanel("DefeatPanel");
            Until(() => Popup == "SettingsPopup");
        }

        [Fact]
        public void NoDuplicateListDropsASecondRequestOfTheSamePopup()
        {
            Start();
            // With settings on the no-duplicate list, a second request for it is dropped rather
            // than queued.
            SceneBuilder.Set(Nav.Popup, "_noDuplicateList", new PopupManager.ListContainer("SettingsPopup"));
            OpenSettings();
            Do("tap SettingsButton");
            Assert.True(Nav.Popup.IsQueueStackEmpty);
        }

        [Fact]
        public void ContentIsLookedUpInTheSelectedVariationWithoutAnError()
        {
            Start();
            // The log captured while opening settings must not contain the fallback message.
            Assert.DoesNotContain("Fallback to Default", Logged(OpenSettings));
        }

        [Fact]
        public void PopupBackgroundKeepsItsColourAfterAPopupWithoutOneOrOneThatCouldNotOpen()
        {
            Start();
            var colour = Nav.Popup.BackgroundImage.color;
            Do("tap LeaderboardButton");
            // With no internet, the leaderboard button shows an overlay and no popup opens.
            Until(() => Shows("NoInternetOverlay/CloseButton") && Popup == null);
            Do("tap NoInternetOverlay/CloseButton");
            // This popup has no background image. Settings is requested while it is shown and
            // opens after it closes, and the background must end with the colour it had at the
            // start.
            Nav.Popup.Register(new PopupParams("InformationPopup", showBackgroundImage: false));
            Until(() => Popup == "InformationPopup");
            Do("tap SettingsButton");
            Nav.Popup.Close();
            Until(() => Popup == "SettingsPopup");
            Assert.Equal(colour, Nav.Popup.BackgroundImage.color);
        }

        [Fact]
        public void TabsOpenOnTheFirstWhenTheSetInitialTabIsPastThem()
        {
            Start();
            var popup = Nav.Popup.GetPopupView("LeaderboardPopup");
            var tabs = (TabControl)SceneBuilder.Get(popup, "_tabControl");
            // Index 2 is past the two tabs built below, which are indices 0 and 1, so the first
            // tab must open.
            SceneBuilder.Set(tabs, "_initialTabIndex", 2);
            popup.gameObject.SetActive(true);
            var boards = tabs.Initialize(2, (LeaderboardElement)SceneBuilder.Get(popup, "_leaderboardElementPrefab"));
            Assert.True(boards[0].gameObject.activeSelf);
            Assert.False(boards[1].gameObject.activeSelf);
        }

        [Fact]
        public void ToggleGroupIndexesItsListAfterARemoval()
        {
            // Builds its own minimal scene with three toggles instead of the game scene.
            EngineHost.Reset();
            var toggles = new Toggle[3];
            PanToggleGroup group = null;
            EngineHost.LoadScene(() =>
            {
                group = new GameObject("Group").AddComponent<PanToggleGroup>();
                for (var i = 0; i < 3; i++)
                {
                    toggles[i] = new GameObject("Toggle" + i).AddComponent<Toggle>();
                    toggles[i].transform.SetParent(group.transform, false);
                }
                group.ToggleList = toggles.ToList();
            });
            var changes = new List<int>();
            group.OnChange += (toggle, index) => changes.Add(index);
            // After removing toggle 0, the old toggle 2 sits at index 1, so turning it on reports
            // 1. SelectToggle(0) then turns on the old toggle 1 and reports 0.
            group.RemoveToggle(0);
            toggles[2].isOn = true;
            group.SelectToggle(0);
            Assert.True(toggles[1].isOn);
            Assert.Equal(1, changes.First());
            Assert.Equal(0, changes.Last());
        }
    }
}
