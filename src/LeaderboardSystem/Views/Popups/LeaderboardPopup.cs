/*
 * Popup that shows one tab per leaderboard. Opening is refused without an internet connection or
 * while the HR leaderboard controller is disabled. InitializeContent requests the leaderboard
 * data, keeps it sorted, and yields until the data arrives or a timeout closes the popup. Open
 * then builds or reuses one LeaderboardElement per entry, initializes each with the
 * LeaderboardParams at the same index and focuses the active tab. OnOpened creates player cell
 * clones. Close remembers the active tab for the next open, and the expiry subscription lives only
 * between Open and Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Game.Scripts.Models;
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Game.Models;
using LeaderboardSystem.Games.BlockBlast.Controllers;
using LeaderboardSystem.Games.BlockBlast.Models;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Variations.HR.Models;
using LeaderboardSystem.Variations.HR.Controllers;
using LeaderboardSystem.Views.Elements;
using Dranolio.Controllers;
using Dranolio.PanTabControl;
using Dranolio.Plugins.PanNavigation.Models;
using DranolioPlugins.Scripts.PanTabControl;
using RocketAd;
using RocketLog;
using RocketUtils;
using TMPro;
using UnityEngine;
using UnityEngine.UIElements;
using Nav = Dranolio.Plugins.PanNavigation.Nav;

namespace LeaderboardSystem.Views.Popups
{
    public class LeaderboardPopup : AsyncPopupView
    {
        [SerializeField] private TabControl _tabControl;
        [SerializeField] private LeaderboardElement _leaderboardElementPrefab;

        private List<LeaderboardParams> LeagueData;
        private List<LeaderboardElement> _leaderboardElements;
        private bool _initialized;
        private int _lastActiveTabIndex;
        private int _lastCount;

        private static readonly RocLog Log = new RocLog(nameof(LeaderboardPopup), DebugLevels.Debug);

        protected override bool CheckRequiredConditions(AsyncPopupParams asyncPopupParams)
        {
            // Both conditions are required; when either fails, the no-internet overlay is opened
            // and false is returned.
            var result = InternetConnectionController.HasConnection &&
                         LeaderboardControllerHR.Instance.IsEnabled;

            if (!result)
            {
                Nav.Overlay.Open(ContentTypes.NoInternetOverlay);
            }

            return result;
        }

        protected override IEnumerator InitializeContent()
        {
            var requestCompleted = false;

            LeaderboardControllerHR.Instance.GetLeaderboardData((succeed, data) =>
                {
                    if (succeed)
                    {
                        LeagueData = data;
                        // Sorts by Mode descending (y compared with x), so the highest Mode
                        // becomes tab 0; list index i later pairs with element i and tab item i.
                        LeagueData.Sort((x, y) => y.Mode.CompareTo(x.Mode));

                        // Only a successful response sets this flag; a failure closes the popup
                        // and opens the no-internet overlay instead.
                        requestCompleted = true;
                    }
                    else
                    {
                        Nav.Popup.CloseAndDo(() => { Nav.Overlay.Open(ContentTypes.NoInternetOverlay); });
                    }
                },
                true, LeaderboardDataHR.Instance.LeagueIds.Values.ToArray());

            // Uses unscaled delta time, so the timeout counts real seconds even when the time
            // scale is changed.
            float duration = 0f;
            while (!requestCompleted)
            {
                yield return null;
                duration += Time.unscaledDeltaTime;

                // The limit comes from LeaderboardConfig and is compared with the seconds
                // accumulated since the request was made.
                if (duration >= LeaderboardConfig.Instance.LeaderboardDataReceiveTimeout)
                {
                    Nav.Popup.CloseAndDo(() => { Nav.Overlay.Open(ContentTypes.NoInternetOverlay); });
                }
            }
        }

        protected override void Open(PopupParams popupParams)
        {
            base.Open(popupParams);

            Initialize(popupParams);

            // Must run before the loop below, because it creates or reuses _leaderboardElements,
            // which the loop indexes by LeagueData position.
            InitTabControl();

            // Lets Close read the active tab only after the tab control has been set up by an
            // Open.
            _initialized = true;

            for (int i = 0; i < LeagueData.Count; i++)
            {
                var leaderboardElement = _leaderboardElements[i];
                var leaderboardParams = LeagueData[i];

                leaderboardElement.Initialize(leaderboardParams);
            }

            gameObject.SetActive(true);

            // Focuses only the active tab, after the popup object is active and every element has
            // been initialized.
            _leaderboardElements[_tabControl.GetActiveTab()].OnTabOpened();

            OnOpening();

            RocAdController.Instance.ToggleBannerVisibility(false);

            IsSuccess = false;

            // Subscribed on each Open and removed in Close, so an expiry event closes the popup
            // only while it is open.
            PanLeaderboardController<LeaderboardControllerHR>.LeaderboardExpired += OnLeaderboardExpired;
        }

        protected override void Close()
        {
            if (_initialized)
            {
                // Stored so the next Open can restore the tab through the clamp in InitTabControl.
                _lastActiveTabIndex = _tabControl.GetActiveTab();
            }

            base.Close();

            PanLeaderboardController<LeaderboardControllerHR>.LeaderboardExpired -= OnLeaderboardExpired;
        }

        protected override void OnOpened()
        {
            base.OnOpened();

            foreach (var leaderboardElement in _leaderboardElements)
            {
                // Elements that are not available were cleared in Initialize, so they get no
                // player cell clone.
                if (leaderboardElement.IsAvailable)
                {
                    leaderboardElement.InitPlayerCellClone();
                }
            }
        }

        private void OnLeaderboardExpired(Leaderboard leaderboard)
        {
            Nav.Popup.Close();
        }

        private void InitTabControl()
        {
            // Elements are rebuilt only when the leaderboard count changes; for example, 2 then 2
            // reuses the elements, while 2 then 1 clears the list and tabs and creates one.
            if (_lastCount != LeagueData.Count)
            {
                if (_leaderboardElements != null && _leaderboardElements.Count > 0)
                {
                    _leaderboardElements.Clear();
                    _tabControl.Clear();
                }

                _leaderboardElements = _tabControl.Initialize<LeaderboardElement>(LeagueData.Count, _leaderboardElementPrefab);
                _lastCount = LeagueData.Count;
            }

            // Keeps a remembered tab within the current range; for example, index 1 with only one
            // leaderboard becomes 0.
            _lastActiveTabIndex = Mathf.Clamp(_lastActiveTabIndex, 0, LeagueData.Count - 1);
            _tabControl.SelectTab(_lastActiveTabIndex);

            if (_tabControl.GetTabItems() != null)
            {
                for (int i = 0; i < _tabControl.GetTabItems().Count; i++)
                {
                    // Labels tab item i from LeagueData[i].Mode, which relies on there being one
                    // tab item per leaderboard.
                    SetTabText(_tabControl.GetTabItems()[i], (LeaderboardSystem.Enums.LeaderboardMode)LeagueData[i].Mode);
                }
            }
        }

        private void SetTabText(TabItem tab, LeaderboardSystem.Enums.LeaderboardMode mode)
        {
            // Regional and League modes get fixed labels; any other mode leaves the tab text
            // unchanged and logs an error.
            switch (mode)
            {
                case LeaderboardSystem.Enums.LeaderboardMode.Regional:
                    tab.TabText.text = "总榜";
                    return;
                case LeaderboardSystem.Enums.LeaderboardMode.League:
                    tab.TabText.text = "联赛";
                    return;
            }

            Debug.LogError("INVALID TAB INDEX.");
        }
    }
}
