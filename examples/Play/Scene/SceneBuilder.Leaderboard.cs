// Unity's part for the game's scene: the leaderboard controller, the leaderboard popup with its tabs and rows, the
// rank-climb popup, the league reward popup and the player-info overlay.
using System.Linq;
using Assets.Game.Scripts.UI.Popups;
using Dranolio.PanTabControl;
using Dranolio.Plugins.PanLeaderboard.Views.Elements;
using Dranolio.Plugins.PanLeaderboard.Views.Overlays;
using Dranolio.Utility;
using EnhancedUI.EnhancedScroller;
using Game.Scripts.Models.Leaderboards;
using Game.Scripts.Views.Elements;
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Game.Controllers;
using LeaderboardSystem.Game.Models;
using LeaderboardSystem.Game.Views.Elements;
using LeaderboardSystem.Variations.HR.Models;
using LeaderboardSystem.Variations.HR.Views.Elements;
using LeaderboardSystem.Variations.HR.Views.Popups;
using LeaderboardSystem.Views.Elements;
using LeaderboardSystem.Views.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Play.Scene
{
    public static partial class SceneBuilder
    {
        // The leaderboard server's address (Play's --server); null: none.
        public static string ServerUrl { get; set; }

        private static void BuildLeaderboard()
        {
            // Copies the leaderboard server address into the shared config before the controller
            // is made. A null ServerUrl is copied as it is.
            LeaderboardConfig.Instance.ServerUrl = ServerUrl;
            // The controller gets a null parent, so it is a root object of the scene rather than
            // part of the UI canvas.
            var controller = Make<LeaderboardController>("Leaderboard", null);
            var icons = ScriptableObject.CreateInstance<PlayerIconContainer>();
            // Ten blank player icons named Icon0 through Icon9, in index order.
            icons.Icons = Enumerable.Range(0, 10).Select(i => Blank("Icon" + i)).ToArray();
            var flags = ScriptableObject.CreateInstance<CountryFlagsContainer>();
            flags.DefaultFlag = Blank();
            flags.Regions = new[] { "CN", "US", "JP", "KR", "DE", "FR", "GB", "BR", "RU", "IN", "TR" };
            // Flags is built from Regions in the same order, so Flags[i] belongs to Regions[i]:
            // for example, "US" at index 1 gets Flag US at index 1. Any region not in the list is
            // left to DefaultFlag.
            flags.Flags = flags.Regions.Select(region => Blank("Flag" + region)).ToArray();
            Set(controller, "_characterIconContainer", icons);
            Set(controller, "_countryFlagsContainer", flags);
            // MainMenu is set by BuildNavigation, so that method must run before this one.
            MainMenu.transform.Find("LeaderboardButton").GetComponent<Button>().onClick.AddListener(MainMenu.OnLeaderboardButtonClicked);

            // Both row templates sit under _prefabs rather than under a visible page. The board
            // takes them as Cell and LeagueCell, and the progress element also reuses leagueRow as
            // its cell.
            var row = Row<LeaderboardPlayerCellElementHR>("Row", _prefabs);
            var leagueRow = Row<LeaderboardPlayerCellElementHRRewardedLeague>("LeagueRow", _prefabs);
            var indicator = Make("RewardIndicator", leagueRow.transform);
            Set(leagueRow, "_rewardIndicator", indicator);
            Set(leagueRow, "_rewardText", Label("Reward", indicator.transform));
            // Rows that have no reward show the "-" label in place of the reward indicator.
            Set(leagueRow, "_notRewarded", Label("NoReward", leagueRow.transform, "-"));

            // One tab's page: the rows around the player, the countdown, or the "try again" text of an ended board.
            var board = Ui<LeaderboardElementHR>("Board", _prefabs);
            // List also places a hidden pinned row directly under board.transform, beside the list
            // and not inside it.
            Set(board, "_scrollerController", List(board.transform));
            Set(board, "_tryAgainText", Label("TryAgain", board.transform, "排行榜已结束，请稍后再试"));
            var countdown = Make<RemainingTimeElement>("Countdown", board.transform);
            Set(countdown, "_text", Label("Text", countdown.transform));
            // This turns on the countdown's remaining-time text.
            Set(countdown, "_showRemainingText", true);
            Set(board, "_remainingTimeElement", countdown);
            Set(board, "Cell", row);
            Set(board, "LeagueCell", leagueRow);

            // The popup is found by the object name that BuildNavigation's View gave it. If that
            // method has not run, Find returns null and GetComponent throws.
            var popup = _nav.transform.Find("LeaderboardPopup").GetComponent<LeaderboardPopupHR>();
            var tabs = Make<TabControl>("Tabs", popup.transform);
            var tab = Ui<TabItem>("Tab", _prefabs);
            // The tab template gets a Toggle and a LayoutElement of its own, next to the TabItem.
            tab.gameObject.AddComponent<Toggle>();
            tab.gameObject.AddComponent<LayoutElement>();
            var tabBar = Make<PanToggleGroup>("TabBar", tabs.transform);
            Set(tabs, "_tabContainer", tabBar.gameObject);
            // Tabs are added to the TabBar toggle group, and each tab's board page goes under the
            // separate Boards object.
            Set(tabs, "_panelContainer", Make("Boards", tabs.transform));
            Set(tabs, "_tabPrefab", tab);
            Set(popup, "_tabControl", tabs);
            Set(popup, "_leaderboardElementPrefab", board);

            var progress = Make<LeaderboardProgressElementHR>("Progress", _nav.transform.Find("LeaderboardProgressPopup"));
            Set(progress, "Scroller", List(progress.transform));
            Set(progress, "_cellElement", leagueRow);
            var dummy = Row<LeaderboardPlayerCellElementHRRewardedLeague>("MovingRow", progress.transform);
            // The moving row starts hidden. It is the one instance kept apart from the scroller's
            // cells.
            dummy.gameObject.SetActive(false);
            Set(progress, "_dummyPlayerCelElement", dummy);
            Set(progress, "Delay", 0.5f);
            // This is (1.1, 1.1, 1.1), which is ten percent larger on every axis.
            Set(progress, "ScaleAmount", Vector3.one * 1.1f);
            Set(progress, "ScaleDuration", 0.2f);
            Set(progress, "MovementDuration", 0.5f);
            Set(_nav.transform.Find("LeaderboardProgressPopup").GetComponent<LeaderboardProgressPopupHR>(), "_element", progress);

            var reward = _nav.transform.Find("LeagueRewardPopup").GetComponent<LeaderboardRewardPopup>();
            // The claim button's click calls the popup's own ConfirmAndClose.
            Set(reward, "_claimButton", MakeButton("ClaimButton", reward.transform, reward.ConfirmAndClose, "领取"));

            var info = _nav.transform.Find("PlayerInfoOverlay").GetComponent<LeaderboardProfileInfoOverlay>();
            var buttons = Make("Buttons", info.transform);
            Set(info, "_buttonContainer", buttons);
            // CloseButton is a public field and is assigned directly, while the button container
            // goes in through Set.
            info.CloseButton = MakeButton("CloseButton", buttons.transform, info.CloseButtonClicked);
        }

        // A UI object (with a RectTransform, so that the children the build adds get one too).
        private static T Ui<T>(string name, Transform parent) where T : Component
        {
            var go = Make(name, parent);
            // Each Ui object starts with a 1000 × 120 size, whatever component it then receives.
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(1000, 120);
            return Add<T>(go);
        }

        // A leaderboard row; tapping it opens the player's info.
        private static T Row<T>(string name, Transform parent) where T : LeaderboardPlayerCellElement
        {
            var row = Ui<T>(name, parent);
            // The row's own RectTransform, added by Ui, is passed to its serialized field.
            Set(row, "_rectTransform", row.GetComponent<RectTransform>());
            Set(row, "_rankText", Label("Rank", row.transform));
            Set(row, "_nameText", Label("Name", row.transform));
            Set(row, "_scoreText", Label("Score", row.transform));
            // The added Button sends every tap to the row's OnClick.
            row.gameObject.AddComponent<Button>().onClick.AddListener(row.OnClick);
            return row;
        }

        // The scrolled list of rows (the EnhancedScroller and its ScrollRect on one object), and the player's row that
        // stays pinned at the top or bottom edge when the player's own row is scrolled out of view.
        private static LeaderboardScrollWrapper List(Transform parent)
        {
            var list = Ui<LeaderboardScrollWrapper>("List", parent);
            Set(list, "_scrollRect", list.gameObject.AddComponent<ScrollRect>());
            Set(list, "_enhancedScroller", list.gameObject.AddComponent<EnhancedScroller>());
            Set(list, "_rectTransform", list.GetComponent<RectTransform>());
            // The zone row template goes under _prefabs, the same as the other row templates.
            Set(list, "_rankZoneCellViewPrefab", Ui<LeaderboardZoneCellElement>("ZoneRow", _prefabs));
            // The pinned row is made under parent rather than under the list. This keeps it out of
            // the scrolled content, and it starts hidden until it is needed.
            var pinned = Row<LeaderboardPlayerCellElementHRRewardedLeague>("PinnedRow", parent);
            pinned.gameObject.SetActive(false);
            Set(list, "_playerCellClone", pinned);
            return list;
        }
    }
}
