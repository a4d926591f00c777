/*
 * Feeds leaderboard entries to an EnhancedScroller as its delegate, building rows from a cell
 * prefab. On league panels it inserts null placeholder entries at the promotion and relegation
 * ranks and draws them as zone divider cells. Initialize copies the data, shifts the player index
 * past any placeholders, works out the total content height and reloads the scroller near the
 * player. While snapping is on, Update pins a clone of the player's row to the top or bottom edge
 * when the real row scrolls out of view, and swaps the mask sprite to match. Enable freezes or
 * restores scrolling, detaching the visible cells from layout while frozen.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using LeaderboardSystem.Models.Request.Responses;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Views.Elements;
using Dranolio.Plugins.PanLeaderboard.Views.Elements;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LeaderboardSystem.Behaviours
{
    public class LeaderboardScrollWrapper : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public event Action<bool> Enabled;

        [SerializeField] private EnhancedScroller _enhancedScroller;
        [SerializeField] private ScrollRect _scrollRect;
        /// <summary>
        /// Minimum absolute scroll speed at which IsScrolling reports true, so slow drift still
        /// counts as not scrolling.
        /// </summary>
        [SerializeField] private float _linearVelocityThresholdForClickEvent;

        [SerializeField] private LeaderboardZoneCellElement _rankZoneCellViewPrefab;
        [SerializeField] private LeaderboardCellElementBase _cellPrefab;
        [SerializeField] private RectTransform _rectTransform;
        
        [SerializeField] private Sprite _defaultMaskSprite;
        [SerializeField] private Sprite _snapMaskSprite;
        [SerializeField] private Sprite _snapMaskSpriteReverse;
        [SerializeField] private Image _maskImage;
        
        /// <summary>
        /// Index into _data after placeholder insertion, so it can be up to two higher than the
        /// player's position in the caller's list.
        /// </summary>
        private int _playerIndex;
        private int _promotionRank;
        private int _relegationRank;
        /// <summary>
        /// When true, OnEnable focuses the player again each time the object is enabled.
        /// </summary>
        private bool _animateInternal;
        /// <summary>
        /// Set by the first deferred focus; after that, focusing reloads at once.
        /// </summary>
        private bool _enhancedScrollerCellsLoaded = false;
        private List<LeaderboardEntryModel> _data;

        /// <summary>
        /// World positions where the clone is pinned. Their y is computed once, when the clone is
        /// first created; HandlePlayerCloneCell updates only x.
        /// </summary>
        private Vector3 _topCellPosition;
        private Vector3 _bottomCellPosition;

        private bool _isLeaguePanel = false;

        /// <summary>
        /// Cells detached from layout by Enable(false); Enable(true) restores only these.
        /// </summary>
        private List<LeaderboardCellElementBase> _cellsIgnoringLayout = new List<LeaderboardCellElementBase>();

        public LeaderboardCellElementBase LeaderboardCellViewPrefab => _cellPrefab;
        public RectTransform RectTransform => _rectTransform;

        /// <summary>
        /// Content height used by IndexToPercentage, so it must be recomputed whenever _data
        /// changes length.
        /// </summary>
        private float _totalHeight;

        private bool _snappingEnabled;
        public bool SnappingEnabled
        {
            get => _snappingEnabled;
            // Turning snapping off also hides the clone. Turning it on doesn't show it, because
            // Update decides its visibility.
            private set
            {
                _snappingEnabled = value;
                if (_playerCellClone && !_snappingEnabled)
                {
                    _playerCellClone.gameObject.SetActive(false);
                }
            }
        }

        public bool IsScrolling =>
            _enhancedScroller.IsScrolling &&
            Mathf.Abs(_enhancedScroller.LinearVelocity) > _linearVelocityThresholdForClickEvent;

        /// <summary>
        /// Null when the scroller has no view at the player's index, when that view isn't a player
        /// row, or when the row there isn't flagged IsPlayer.
        /// </summary>
        public LeaderboardPlayerCellElement PlayerCellView
        {
            get
            {
                var cell = _enhancedScroller.GetCellViewAtDataIndex(_playerIndex) as LeaderboardPlayerCellElement;

                if (cell != null && !cell.IsPlayer)
                {
                    return null;
                }

                return cell;
            }
        }

        public float Spacing => _enhancedScroller.spacing;

        /// <summary>
        /// Seconds to wait after Initialize before Update starts placing the clone.
        /// </summary>
        private float _handleCloneDelay;

        #region MonoBehaviour

        private void Awake()
        {
        }

        private void Start()
        {
            _enhancedScroller.Delegate = this;
        }

        private void Update()
        {
            // The countdown delays clone handling until the freshly reloaded cells have settled.
            if (SnappingEnabled)
            {
                if (_handleCloneDelay > 0)
                {
                    _handleCloneDelay -= Time.deltaTime;
                    return;
                }

                HandlePlayerCloneCell();
            }
        }

        private void OnEnable()
        {
            // Re-focuses only when data exists and animateInternal was requested.
            if (_data is not null && _animateInternal)
            {
                FocusPlayerAfterInitialized();
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Every row, zone dividers included, uses the prefab's height; the total height and
        /// IndexToPercentage depend on this single size.
        /// </summary>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return GetCellViewSize();
        }

        public float GetCellViewSize()
        {
            return _cellPrefab.GetComponent<RectTransform>().rect.height;
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _data.Count;
        }
        
        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // These are exactly the indices where Initialize inserted the null entries, so divider
            // rows never read _data.
            if ((dataIndex == _promotionRank || dataIndex == _relegationRank) && _isLeaguePanel)
            {
                var zoneElement = _enhancedScroller.GetCellView(_rankZoneCellViewPrefab) as LeaderboardZoneCellElement;
                var isPromotion = dataIndex == _promotionRank;
                zoneElement.SetData(isPromotion);
                return zoneElement;
            }

            var cellView = _enhancedScroller.GetCellView(_cellPrefab) as LeaderboardPlayerCellElement;
            
            cellView.SetData(this, _data[dataIndex], dataIndex);

            return cellView;
        }

        /// <summary>
        /// Example: 10 entries, promotionRank 3, relegationRank 7, playerIndex 5. A null is
        /// inserted at 3 and the player moves to 6. The list now has 11 entries, so a null is
        /// inserted at 7, and the player stays at 6. A rank of -1, or one not below the list's
        /// count, inserts nothing.
        /// </summary>
        public void Initialize(LeaderboardCellElementBase cellPrefab, List<LeaderboardEntryModel> data, int playerIndex,
            bool isLeaguePanel, int promotionRank, int relegationRank, bool snappingEnable = false, bool animateInternal = true, bool useNewList = true)
        {
            _cellPrefab = cellPrefab;
            _isLeaguePanel = isLeaguePanel;
            _promotionRank = promotionRank;
            _relegationRank = relegationRank;

            // By default the list is copied, so placeholder insertion leaves the caller's list
            // untouched; with useNewList false, the caller's list gets the nulls.
            _data = useNewList ? new List<LeaderboardEntryModel>(data) : data;
            
            if (isLeaguePanel)
            {
                if (_promotionRank != -1 && _data.Count > _promotionRank)
                {
                    _data.Insert(_promotionRank, null);

                    if (playerIndex >= _promotionRank)
                    {
                        playerIndex += 1;
                    }
                }

                if (_relegationRank != -1 && _data.Count > _relegationRank)
                {
                    _data.Insert(_relegationRank, null);

                    if (playerIndex >= _relegationRank)
                    {
                        playerIndex += 1;
                    }
                }
            }

            _playerIndex = playerIndex;
            SnappingEnabled = snappingEnable;
            _animateInternal = animateInternal;

            // calculate total height
            var totalSpacing = Spacing * (_data.Count - 1);
            var totalCellSize = GetCellViewSize() * _data.Count;
            _totalHeight = totalSpacing + totalCellSize;
            _enhancedScroller.ReloadData(IndexToPercentage(_playerIndex));
            _handleCloneDelay = 0.3f;
        }

        /// <summary>
        /// Replaces the prefab used for later rows; the height cached in _totalHeight isn't
        /// recomputed here.
        /// </summary>
        public void SetCellViewElement(LeaderboardPlayerCellElement cellViewElement)
        {
            _cellPrefab = cellViewElement;
        }

        public void ClearAll()
        {
            _enhancedScroller.ClearAll();
        }

        /// <summary>
        /// The index refers to _data, placeholder slots included.
        /// </summary>
        public void ReloadData(int index = 0)
        {
            _enhancedScroller.ReloadData(IndexToPercentage(index));
        }

        /// <summary>
        /// The first call waits for a fixed update before reloading at the player, so the
        /// scroller's cells exist first; later calls reload immediately.
        /// </summary>
        public void FocusPlayerAfterInitialized()
        {
            if (_data is null)
            {
                return;
            }

            if (_enhancedScrollerCellsLoaded == false)
            {
                // wait for the cells to be loaded before focus the player
                CoroutineController.DoAfterFixedUpdate(() =>
                {
                    _enhancedScrollerCellsLoaded = true;
                    _enhancedScroller.ReloadData(IndexToPercentage(_playerIndex));
                }, null, newCoroutine:true);
                return;
            }

            _enhancedScroller.ReloadData(IndexToPercentage(_playerIndex));
        }

        /// <summary>
        /// Takes the list as given, with no copy and no placeholder insertion, then recomputes the
        /// height and the position from the new index.
        /// </summary>
        public void SetDataAfterAnimation(List<LeaderboardEntryModel> data, int index)
        {
            _data = data;
            _playerIndex = index;
            _totalHeight = Spacing * (_data.Count - 1) + GetCellViewSize() * _data.Count;
            _enhancedScroller.ReloadData(IndexToPercentage(index));
        }

        [SerializeField] private LeaderboardCellElementBase _playerCellClone;

        /// <summary>
        /// Finds the entry whose PlayerId matches the current player, skipping null slots; the last
        /// match wins. The clone is created under the same parent only on the first call, bound to
        /// that entry and _playerIndex, and starts hidden.
        /// </summary>
        public void InitPlayerCellClone()
        {
            if (_data is null)
            {
                return;
            }

            LeaderboardEntryModel playerCellData = null;
            foreach (var model in _data)
            {
                if(model is null)
                    continue;
                
                if (model.PlayerId == GameController.Instance.PlayerId)
                {
                    playerCellData = model;
                }
            }
            
            if (_playerCellClone == null)
            {
                _playerCellClone = Instantiate(_cellPrefab, transform.parent);

                Vector3[] worldCorners = new Vector3[4];
                _rectTransform.GetWorldCorners(worldCorners);

                Vector3[] cellCorners = new Vector3[4];
                _playerCellClone.RectTransform.GetWorldCorners(cellCorners);

                // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right. The pins
                // sit at the rect's horizontal middle, at its top and bottom edges, moved inward
                // by half a cell height. For example, a rect from y 0 to 1000 with a 100-high cell
                // gives pins at 950 and 50.
                var leftTop = new Vector3((worldCorners[3].x + worldCorners[0].x) / 2, worldCorners[1].y,
                    worldCorners[0].z);
                var leftBottom = new Vector3((worldCorners[3].x + worldCorners[0].x) / 2, worldCorners[0].y,
                    worldCorners[0].z);
                var size = new Vector3(0, (cellCorners[1].y - cellCorners[0].y) / 2, 0);

                _topCellPosition = leftTop - size;
                _bottomCellPosition = leftBottom + size;
            }
            

            (_playerCellClone as LeaderboardPlayerCellElement).SetData(this, playerCellData, _playerIndex);
            _playerCellClone.gameObject.SetActive(false);
        }

        public void Snap()
        {
            _enhancedScroller.Snap();
        }

        /// <summary>
        /// Disabling is deferred by one fixed update, while enabling happens at once. In both cases
        /// SnappingEnabled follows one fixed update after the change.
        /// </summary>
        public void Enable(bool enable)
        {
            void SetScrollRegionEnabled()
            {
                if (!enable)
                {
                    // Only the visible cell views are detached, and each keeps its world position
                    // after ignoreLayout is set, so frozen rows don't jump.
                    for (int index = _enhancedScroller.StartCellViewIndex; index <= _enhancedScroller.EndCellViewIndex; ++index)
                    {
                        // Get view.
                        var cellViewBehaviour = GetCellAtIndex<LeaderboardCellElementBase>(index);

                        if (cellViewBehaviour != null)
                        {
                            // Get position.
                            Vector3 position = cellViewBehaviour.transform.position;

                            // Add this to our to revert list.
                            _cellsIgnoringLayout.Add(cellViewBehaviour);

                            // Update ignore layout.
                            cellViewBehaviour.LayoutElement.ignoreLayout = true;

                            // Force to maintain position.
                            cellViewBehaviour.transform.position = position;
                        }
                    }
                }
                else
                {
                    // Reset ignore layout pref to false for those we have affected only!
                    foreach (var cellViewBehaviour in _cellsIgnoringLayout)
                    {
                        // Reset ignore layout.
                        cellViewBehaviour.LayoutElement.ignoreLayout = false;
                    }

                    // Clear our to reset list.
                    _cellsIgnoringLayout.Clear();
                }

                _scrollRect.enabled = enable;

                _enhancedScroller.enabled = enable;
                // Snapping switches a fixed update later, so clone handling doesn't run against a
                // scroller that is still changing state.
                CoroutineController.DoAfterFixedUpdate(() => { SnappingEnabled = enable; }, null, true);

                Enabled?.Invoke(enable);
            }

            // Enabling?
            if (enable)
            {
                SetScrollRegionEnabled();
            }
            else
            {
                CoroutineController.DoAfterFixedUpdate(() =>
                {
                    SetScrollRegionEnabled();
                }, null, true);
            }
        }


        /// <summary>
        /// Gets cell view at index.
        /// </summary>
        /// <typeparam name="T">Type.</typeparam>
        /// <param name="index">Index.</param>
        /// <returns>Cell view at index. Returns null if none found.</returns>
        public T GetCellAtIndex<T>(int index) where T : EnhancedScrollerCellView
        {
            // Get our cell...
            return _enhancedScroller.GetCellViewAtDataIndex(index) as T;
        }
        #endregion

        #region Private

        /// <summary>
        /// Indices below 6 scroll fully to one end (0) and indices above Count - 6 to the other end
        /// (1). Otherwise the result is the bottom edge of the row as a fraction of _totalHeight.
        /// Example: 20 rows of 100, spacing 10 and a total of 2090: index 10 gives (1100 + 100) /
        /// 2090 ≈ 0.574.
        /// </summary>
        private float IndexToPercentage(int index)
        {
            var extraCellInOneSide = 6;

            var end = (index + 1) * GetCellViewSize();
            var start = index * Spacing;

            if (index < extraCellInOneSide)
            {
                return 0;
            }
            else if (index > _data.Count - extraCellInOneSide)
            {
                return 1;
            }

            return (end + start) / _totalHeight;
        }


        /// <summary>
        /// Forward a row's drag events to the scroller's ScrollRect so dragging on a cell still
        /// scrolls the list.
        /// </summary>
        public void OnCellViewDrag(PointerEventData eventData)
        {
            _enhancedScroller.ScrollRect.OnDrag(eventData);
        }

        public void OnCellViewBeginDrag(PointerEventData eventData)
        {
            _enhancedScroller.ScrollRect.OnBeginDrag(eventData);
        }

        public void OnCellViewEndDrag(PointerEventData eventData)
        {
            _enhancedScroller.ScrollRect.OnEndDrag(eventData);
        }

        /// <summary>
        /// Pins follow the wrapper horizontally every frame. Above the top pin, the clone shows at
        /// the top; below the bottom pin, it shows at the bottom; otherwise it is hidden and the
        /// default mask returns. With no visible player row nothing changes, so the clone keeps its
        /// last state.
        /// </summary>
        private void HandlePlayerCloneCell()
        {
            _topCellPosition.x = _rectTransform.transform.position.x;
            _bottomCellPosition.x = _rectTransform.transform.position.x;

            if (PlayerCellView && _playerCellClone)
            {
                if (PlayerCellView.transform.position.y > _topCellPosition.y)
                {
                    _playerCellClone.transform.position = _topCellPosition;
                    _playerCellClone.gameObject.SetActive(true);
                    _maskImage.sprite = _snapMaskSprite;
                }

                else if (PlayerCellView.RectTransform.position.y < _bottomCellPosition.y)
                {
                    _playerCellClone.transform.position = _bottomCellPosition;
                    _maskImage.sprite = _snapMaskSpriteReverse;
                    _playerCellClone.gameObject.SetActive(true);
                }
                else
                {
                    _playerCellClone.gameObject.SetActive(false);
                    _maskImage.sprite = _defaultMaskSprite;
                }
            }
        }
        #endregion

        #region Editor

        /// <summary>
        /// Fills missing references from components on this object when values are edited in the
        /// inspector.
        /// </summary>
        private void OnValidate()
        {
            if (!_rectTransform)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            if (!_scrollRect)
            {
                _scrollRect = GetComponent<ScrollRect>();
            }
        }

        #endregion
    }
}
