/*
 * Runs a horizontal page carousel on a ScrollRect with up to three pages; the shop and leaderboard
 * pages are removed when config disables them. Start sizes the content to the view. Once game data
 * is loaded, Initialize drops the disabled pages, sizes and reparents the rest, and opens the game
 * page after a fixed update. Drag calls arrive from a surface element: dragging reports a manual
 * scroll amount, and releasing picks a page from the scroll velocity and tweens to it, raising
 * SnappingToPage, OpeningPage and SnappedToPage along the way. Throwing a ball locks the slider
 * until merges finish and no overlay or popup is open.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Game.Scripts.Views.Elements;
using LeaderboardSystem.Game.Models;
using Dranolio.Plugins.PanNavigation;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Scripts.UI.Slider
{
    public class NewCarouselSlider : MonoBehaviour
    {
        public event Action<int> SnappingToPage;
        public event Action<int> OpeningPage;
        public event Action<int> SnappedToPage;
        public event Action<float> ManualScroll;
        public event Action<bool> ToggleButtons;

        public int InitialPage;
        [SerializeField] private CanvasScaler _scaler;
        [SerializeField] private RectTransform _viewRoot;
        [SerializeField] private RectTransform _contentRoot;
        [SerializeField] private RectTransform _pagesRoot;
        [SerializeField] private ScrollRect _scroller;

        [Space] [SerializeField] private List<RectTransform> _pages;
        [SerializeField] private RectTransform _shopPage;
        [SerializeField] private RectTransform _leaderboardPage;
        [SerializeField] private RectTransform _gamePage;

        [SerializeField] private BottomTabButtonsElement _bottomTabButtonsElement;
        [SerializeField] private Button _shopButton;
        [SerializeField] private Button _leaderboardButton;
        private Vector2 _size;
        private Vector2 _position;
        private int _pageIndex;
        private int _lastSwipeDirection;
        /// <summary>
        /// Normalized horizontal target of the current page: 0, 0.5 or 1.
        /// </summary>
        private float _currentFocus;
        private float _scaleFactor;
        private bool _firstTimeOpen = true;

        /// <summary>
        /// Compares indices in the current list, which shrinks when pages are disabled.
        /// </summary>
        public bool IsGamePageActive => _pages.IndexOf(_gamePage) == _pageIndex;
        public RectTransform GamePage => _gamePage;
        public bool DisableAnimations { get; set; }

        public bool PageOpenFinished;

        private void Awake()
        {
            ThrowingBallBehaviour.BallThrown += OnBallThrown;
            BallSortingController.AllMergesCompleted += OnBallSortComplete;
            BallSortingController.Initialized += OnBallSortComplete;
        }

        private void Start()
        {
            _scaleFactor = Screen.height / _scaler.referenceResolution.y;

            Vector3[] corners = new Vector3[4];

            _viewRoot.GetWorldCorners(corners);

            // Corners 0 and 2 are the bottom-left and top-right corners. Dividing by the ratio of
            // screen height to reference height converts the span to reference units; for example,
            // a screen height of 2160 with a reference height of 1080 gives a factor of 2 and
            // halves the span.
            _size = corners[2] / _scaleFactor - corners[0] / _scaleFactor;
            _position = (corners[2] + corners[0]) / 2;

            _contentRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _size.x);
            _contentRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _size.y);

            // Page setup depends on config loaded with the game data, so it waits until that data
            // is loaded.
            GameController.Instance.DoAfterDataLoaded(Initialize);
        }

        private void OnDestroy()
        {
            ThrowingBallBehaviour.BallThrown -= OnBallThrown;
            BallSortingController.AllMergesCompleted -= OnBallSortComplete;
            BallSortingController.Initialized -= OnBallSortComplete;
            ToggleManualScroll(false);
        }

        public bool IsActivePage(RectTransform page)
        {
            return _pages[_pageIndex] == page;
        }

        public void BeginDrag(PointerEventData eventData)
        {
            // While the component is disabled, after a ball throw, drag input is ignored. Killing
            // the snap tween lets the finger take over in the middle of the animation.
            if (!enabled) return;

            // kill snap tween if tweening
            if (DOTween.IsTweening(_scroller))
                DOTween.Kill(_scroller);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!enabled) return;

            // ManualScroll reports the offset from the focused page, scaled into -1..1. From the
            // middle page (focus 0.5), a position of 0.7 gives 0.4. From the first page only 0..1
            // passes, from the last page only -1..0, and with only the game page every value
            // clamps to 0.
            if (_currentFocus == 0.5f)
            {
                ManualScroll?.Invoke((_scroller.horizontalNormalizedPosition - _currentFocus) * 2);
            }
            else if (_currentFocus == 0)
            {
                if (!Singleton<GameConfig>.Instance.ShopEnabled && !Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                {
                    ManualScroll?.Invoke(Mathf.Clamp(_scroller.horizontalNormalizedPosition - _currentFocus, 0, 0));
                }
                else
                {
                    ManualScroll?.Invoke(Mathf.Clamp(_scroller.horizontalNormalizedPosition - _currentFocus, 0, 1f));
                }
            }
            else
            {
                if (!Singleton<GameConfig>.Instance.ShopEnabled && !Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                {
                    ManualScroll?.Invoke(Mathf.Clamp(_scroller.horizontalNormalizedPosition - _currentFocus, 0, 0f));
                }
                else
                {
                    ManualScroll?.Invoke(Mathf.Clamp(_scroller.horizontalNormalizedPosition - _currentFocus, -1f, 0f));
                }
            }
        }

        public void DragEnd(PointerEventData eventData)
        {
            if (!enabled) return;

            // A positive x velocity moves the content right and reveals the page to the left, so
            // the index decreases; a negative velocity increases it. Speeds within 100 either way
            // keep the index, and the slider snaps back to the current page.
            var velocity = _scroller.velocity.x;

            if (velocity > 100)
            {
                // snap to right
                if (!Singleton<GameConfig>.Instance.ShopEnabled && !Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                {
                    // The upper clamp is the last index among the pages that remain: 0 with only
                    // the game page, 1 with one extra page, 2 with both. For example, index 1 with
                    // both pages enabled and a velocity of 250 becomes 0, with focus 0.
                    _pageIndex = Mathf.Clamp(_pageIndex - 1, 0, 0);
                }
                else if (!Singleton<GameConfig>.Instance.ShopEnabled && Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                {
                    _pageIndex = Mathf.Clamp(_pageIndex - 1, 0, 1);
                }
                else if (Singleton<GameConfig>.Instance.ShopEnabled && !Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                {
                    _pageIndex = Mathf.Clamp(_pageIndex - 1, 0, 1);
                }
                else
                {
                    _pageIndex = Mathf.Clamp(_pageIndex - 1, 0, 2);
                }
            }
            else if (velocity < -100)
            {
                // snap to left
                if (!Singleton<GameConfig>.Instance.ShopEnabled && !Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                {
                    _pageIndex = Mathf.Clamp(_pageIndex + 1, 0, 0);
                }
                else if (!Singleton<GameConfig>.Instance.ShopEnabled && Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                {
                    _pageIndex = Mathf.Clamp(_pageIndex + 1, 0, 1);
                }
                else if (Singleton<GameConfig>.Instance.ShopEnabled && !Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled)
                {
                    _pageIndex = Mathf.Clamp(_pageIndex + 1, 0, 1);
                }
                else
                {
                    _pageIndex = Mathf.Clamp(_pageIndex + 1, 0, 2);
                }
            }

            _currentFocus = GetHorizontalScrollForPage(_pageIndex);
            SnappingToPage?.Invoke(_pageIndex);
            SnapTween();
        }

        public void OpenPage(RectTransform page)
        {
            var index = _pages.IndexOf(page);

            // The first call resets the scroller to the start, which matches the initial
            // _pageIndex of 0. So if the requested page is at index 0, the method returns below
            // without tweening.
            if (_firstTimeOpen)
            {
                _scroller.horizontalNormalizedPosition = 0;
                _firstTimeOpen = false;
            }

            if (_pageIndex == index)
            {
                // Already at this page
                return;
            }

            _pageIndex = index;

            _currentFocus = GetHorizontalScrollForPage(_pageIndex);

            // With animations off, the scroller jumps and SnappedToPage fires at once. Otherwise
            // OpeningPage fires now and SnappedToPage fires when the tween completes.
            if (DisableAnimations)
            {
                _scroller.horizontalNormalizedPosition = _currentFocus;
                SnappedToPage?.Invoke(_pageIndex);
            }
            else
            {
                OpeningPage?.Invoke(index);
                SnapTween();
            }
        }

        private void Initialize()
        {
            // Disabled pages are removed before sizing, so indices and scroll targets count only
            // the pages that remain.
            DecideToDisablePage(Singleton<GameConfig>.Instance.ShopEnabled, _shopPage, _shopButton);
            DecideToDisablePage(Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled, _leaderboardPage, _leaderboardButton);
            // Set sizes
            foreach (var page in _pages)
            {
                page.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _size.x);
                page.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _size.y);
                // Moving each page under the content root places it in the scrolled area, sized to
                // one full view.
                page.parent = _contentRoot;
            }

            // Open page after ScrollRect is all set, this is required otherwise OnDrag function of ScrollRect class will fire
            // after BeginDrag function is called. Since we are not rebinding and enabling the ScrollRect until this function
            // is finished, this is required.
            CoroutineController.DoAfterFixedUpdate(() =>
            {
                _scroller.enabled = true;
                OpenPage(_gamePage);

                // Swiping turns on only if config allows it. PageOpenFinished becomes true a
                // quarter second later.
                ToggleManualScroll(true);

                CoroutineController.DoAfterGivenTime(0.25f, () =>
                {
                    PageOpenFinished = true;
                });
            }, null, true);
        }

        private void SnapTween()
        {
            // The scroller is the tween's target, so killing by that target stops a running snap
            // before a new one starts.
            if (DOTween.IsTweening(_scroller))
                DOTween.Kill(_scroller);

            _scroller.DOHorizontalNormalizedPos(_currentFocus, 0.25f)
                .SetEase(Ease.OutSine).OnComplete(() => SnappedToPage?.Invoke(_pageIndex));
        }

        private float GetHorizontalScrollForPage(int page)
        {
            // With three pages the targets are 0, 0.5 and 1. With two pages, index 1 maps to 1.
            // Any other index gives 0.
            switch (page)
            {
                case 0:
                    return 0;
                case 1:
                    return Singleton<GameConfig>.Instance.ShopEnabled && Singleton<LeaderboardConfig>.Instance.LeaderboardEnabled ? 0.5f : 1f;
                case 2:
                    return 1f;
            }

            return 0;
        }

        private void DecideToDisablePage(bool pageEnabled, RectTransform page, Button button)
        {
            if (pageEnabled)
            {
                return;
            }

            DisablePage(page, button);
        }

        private void DisablePage(RectTransform page, Button button)
        {
            // Removing the page from _pages shifts the indices of the pages after it.
            _pages.Remove(page);
            page.gameObject.SetActive(false);
            _bottomTabButtonsElement.CloseButton(button);
        }

        /// <summary>
        /// Disabling the component makes BeginDrag, OnDrag and DragEnd return early.
        /// </summary>
        public void ToggleEnabled(bool decision)
        {
            enabled = decision;
        }

        private void OnBallThrown(BallBehaviour ball, float angle)
        {
            // Swiping, drag handling and the tab buttons stay locked while the thrown ball is in
            // play; OnBallSortComplete undoes all three.
            ToggleManualScroll(false);
            ToggleEnabled(false);
            ToggleButtons?.Invoke(false);
        }

        private void ToggleManualScroll(bool isOn)
        {
            // SwipeSliderEnabled in config overrides isOn: with it off, the scroller stays
            // disabled even when asked to turn on.
            _scroller.enabled = Singleton<GameConfig>.Instance.SwipeSliderEnabled && isOn;
        }

        private void OnBallSortComplete()
        {
            // Unlocking waits until no overlay and no popup is showing. The Initialized event also
            // leads here.
            CoroutineController.DoAfterCondition(() => Nav.Overlay.ActiveOverlayView == null && Nav.Popup.ActivePopupView == null, () =>
            {
                ToggleManualScroll(true);
                ToggleEnabled(true);
                ToggleButtons?.Invoke(true);
            });
        }
    }
}
