/*
 * Drives a popup element that shows the player's leaderboard standing and animates their row from
 * the previous rank to the new one. Set copies the supplied params into local indices and a
 * private entry list and subscribes to leaderboard expiry; Animate must follow it. Animate first
 * puts the player back at the old index and builds the scroller, then after a fixed update picks
 * an animation by whether the old row has a live cell. Either routine moves the player's row while
 * neighbouring rows slide one step the other way, pulses its scale, then reorders the data to the
 * new standing and re-enables scrolling. OnDisable flushes the final state and stops the coroutine
 * if the popup closes mid-animation.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Variations.HR.Controllers;
using Dranolio.Controllers;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanNavigation.Models;
using Dranolio.Plugins.PanNotifier;
using Dranolio.Plugins.PanNotifier.Models;
using Dranolio.Plugins.PanRemoteConfig;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Game.Scripts.UI.Abstract;
using Game.Scripts.Utility;
using RocketCoroutine;
using RocketLog;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using TimeSpan = System.TimeSpan;

#endregion

namespace LeaderboardSystem.Views.Elements
{
    public class LeaderboardProgressElement : MonoBehaviour
    {
        /// <summary>
        /// Scroll list that owns the row cells; rows are looked up by index through GetCellAtIndex,
        /// which can return null for rows that have no cell.
        /// </summary>
        [SerializeField] protected LeaderboardScrollWrapper Scroller;

        protected LeaderboardParams Data;

        /// <summary>
        /// Cell template handed to the scroller for building rows.
        /// </summary>
        [SerializeField] private LeaderboardPlayerCellElement _cellElement;

        /// <summary>
        /// Extra row used by the far animation when the player's old row has no cell; its height
        /// plus the scroller spacing also sets the step each neighbouring row moves in MoveCells.
        /// </summary>
        [SerializeField] private LeaderboardPlayerCellElement _dummyPlayerCelElement;

        /// <summary>
        /// Start points for the extra row: the lower one when the player climbs, the upper one when
        /// they drop.
        /// </summary>
        [SerializeField] private Transform _dummyCellDefaultPositionUp;
        [SerializeField] private Transform _dummyCellDefaultPositionDown;

        [SerializeField] private Text _remainingTimeText;

        /// <summary>
        /// Seconds waited before either animation begins.
        /// </summary>
        [SerializeField] protected float Delay;

        /// <summary>
        /// Scale the player's row grows to after moving, before returning to its original scale;
        /// ScaleDuration and ScaleEase apply to both steps.
        /// </summary>
        [SerializeField] protected Vector3 ScaleAmount;
        [SerializeField] protected float ScaleDuration;
        [SerializeField] protected Ease ScaleEase;
        /// <summary>
        /// Shared by the player's tween and every neighbour's slide, so they finish together.
        /// </summary>
        [SerializeField] protected float MovementDuration;
        [SerializeField] protected Ease MovementEase;

        /// <summary>
        /// Set assigns the two private routines here; they are protected, so a subclass can replace
        /// them after Set and Animate will call the replacement.
        /// </summary>
        protected ScrollAnimation CloseDistanceAnimation;
        protected ScrollAnimation FarDistanceAnimation;

        /// <summary>
        /// Start as data indices from the params; Animate then shifts them past the boundary ranks
        /// before they are used for cell lookups.
        /// </summary>
        private int _playerNewIndex;
        private int _playerPreviousIndex;

        /// <summary>
        /// Boundary ranks from the params; relegation is -1 in the first league, which turns off
        /// the relegation shifts in Animate.
        /// </summary>
        private int _relegationRank;
        private int _promotionRank;

        private TimeSpan _remainingTimeSpan;
        /// <summary>
        /// Private copy of the entries that SwapPlayerRank and SwapPromotionAreas reorder; stays
        /// null when Set finds no entry data.
        /// </summary>
        private List<LeaderboardEntryModel> LeaderboardData;

        private string _remainingTime;
        private bool _initialized;

        /// <summary>
        /// Key under which CoroutineController runs the animation, so OnDisable can find and stop
        /// it.
        /// </summary>
        private string _animationCoroutineKey = "AnimationCoroutine";

        /// <summary>
        /// Must be called before Animate. With no entry data it closes the popup and returns before
        /// subscribing, leaving LeaderboardData null so Animate and OnDisable skip their data work.
        /// </summary>
        public void Set(LeaderboardParams data)
        {
            // Default routines; Animate calls whichever routine these fields hold at that moment.
            CloseDistanceAnimation = CloseDistanceAnimationRoutine;
            FarDistanceAnimation = FarDistanceAnimationRoutine;

            Data = data;
            if (Data.LeaderboardEntryData == null)
            {
                Log.Debug("<color=yellow>Params.LeaderboardData.LeaderboardEntryData is null.</color>");
                OnOkayButtonClicked();
                return;
            }

            _playerNewIndex = Data.PlayerIndex;
            // Ranks are 1-based, so a previous rank of 12 gives index 11.
            _playerPreviousIndex = Data.PlayerPreviousRank - 1;
            _promotionRank = Data.PromotionRank;
            // League level 1 has no relegation, so -1 is stored and the relegation checks guarded
            // by -1 are skipped.
            _relegationRank = Data.LeagueLevel == 1 ? -1 : Data.RelegationRank;
            // A new list, so the reordering below leaves the caller's sequence in its order; the
            // entry objects are shared, so their PlayerRank values are still rewritten.
            LeaderboardData = new List<LeaderboardEntryModel>(Data.LeaderboardEntryData);
            
            Log.Debug($"<color=yellow>Player new index: {_playerNewIndex}\n</color>"
                         + $"<color=yellow>Player previous index: {_playerPreviousIndex}\n</color>");

            // Closes the popup when the leaderboard expires; the handler is removed in OnDisable.
            LeaderboardControllerHR.LeaderboardExpired += OnLeaderboardExpired;
        }

        /// <summary>
        /// Runs when the popup closes, including mid-animation: pushes the current entries to the
        /// scroller, restores its scrolling, clears it, stops the animation coroutine and drops the
        /// expiry handler.
        /// </summary>
        private void OnDisable()
        {
            if (LeaderboardData != null) Scroller.SetDataAfterAnimation(LeaderboardData, _playerNewIndex);
            Scroller.InitPlayerCellClone();
            Scroller.Enable(true);
            Scroller.ClearAll();

            if (CoroutineController.IsCoroutineRunning(_animationCoroutineKey))
            {
                CoroutineController.StopCoroutine(_animationCoroutineKey);
            }

            LeaderboardControllerHR.LeaderboardExpired -= OnLeaderboardExpired;
        }

        /// <summary>
        /// Refreshes the countdown every frame from the expiry time and the server clock, using the
        /// coarsest unit that is non-zero.
        /// </summary>
        protected virtual void Update()
        {
            if (_remainingTimeText != null && _remainingTime != "")
            {
                _remainingTimeSpan = Data.ExpireDateTime.Subtract(GameController.Instance.ServerTimeNow);
                // Past a day only days and hours are shown; 1 day 5 hours 30 minutes shows 1 and
                // 5.
                if (_remainingTimeSpan.Days > 0)
                {
                    _remainingTimeText.text =
                        $@"剩余: {_remainingTimeSpan.Days} 天 {_remainingTimeSpan.Hours} 小时";
                    return;
                }

                if (_remainingTimeSpan.Hours > 0)
                {
                    _remainingTimeText.text = $@"剩余: " + _remainingTime +
                                              $" {_remainingTimeSpan.Hours:D2}:{_remainingTimeSpan.Minutes:D2}:{_remainingTimeSpan.Seconds:D2}";
                    return;
                }

                if (_remainingTimeSpan.Minutes > 0)
                {
                    _remainingTimeText.text = $@"剩余: " + _remainingTime +
                                              $" {_remainingTimeSpan.Minutes:D2}:{_remainingTimeSpan.Seconds:D2}";
                    return;
                }

                // Under a minute the same mm:ss layout is used, with minutes reading 00.
                if (_remainingTimeSpan.TotalSeconds > 0)
                {
                    _remainingTimeText.text = $@"剩余: " + _remainingTime +
                                              $" {_remainingTimeSpan.Minutes:D2}:{_remainingTimeSpan.Seconds:D2}";
                    return;
                }

                // Expired or zero time shows 00:00 instead of negative parts.
                _remainingTimeText.text = $@"剩余: " + _remainingTime + $" {0:D2}:{0:D2}";
            }
        }

        /// <summary>
        /// Does nothing unless Set found entry data; otherwise shows the old standing, builds the
        /// scroller, converts both indices and starts one of the two animations.
        /// </summary>
        public void Animate()
        {
            if (Data.LeaderboardEntryData == null) return;
            // Moves the player's entry from its new index back to the previous one so the list
            // opens at the old standing; FinishAnimation later moves it forward again.
            SwapPlayerRank(_playerNewIndex, _playerPreviousIndex);
            Scroller.SetCellViewElement(_cellElement);
            Scroller.Initialize(_cellElement, LeaderboardData, _playerNewIndex,
                true, _promotionRank, _relegationRank,
                false, false, false);


            // Each index grows by one for every boundary it reaches, checked in turn, so a shift
            // past promotion can carry it onto relegation: with promotion 3 and relegation 10,
            // index 9 becomes 10 and then 11, while index 2 stays 2.
            if (_promotionRank != -1 && _playerNewIndex >= _promotionRank) _playerNewIndex += 1;
            if (_relegationRank != -1 && _playerNewIndex >= _relegationRank) _playerNewIndex += 1;

            // Same shifts for the previous index; with those ranks, 11 becomes 12 and then 13.
            if (_promotionRank != -1 && _playerPreviousIndex >= _promotionRank) _playerPreviousIndex += 1;
            if (_relegationRank != -1 && _playerPreviousIndex >= _relegationRank) _playerPreviousIndex += 1;

            // Deferred until after a fixed update, then reloads around the new index and disables
            // the scroller while the animation runs.
            CoroutineController.DoAfterFixedUpdate(() =>
            {
                Scroller.ReloadData(_playerNewIndex);
                Scroller.Enable(false);

                // If the previous row has a cell, that real cell is moved; otherwise the extra row
                // enters from the edge.
                CoroutineController.StartCoroutine(
                    Scroller.GetCellAtIndex<LeaderboardPlayerCellElement>(_playerPreviousIndex) != null ?
                        CloseDistanceAnimation(OnAnimationComplete) : FarDistanceAnimation(OnAnimationComplete),
                    _animationCoroutineKey
                );
            }, null, true);
        }

        /// <summary>
        /// Signature shared by both routines; each takes the callback run once the rows are
        /// reordered.
        /// </summary>
        protected delegate IEnumerator ScrollAnimation(Action animationCompleteCallback);

        /// <summary>
        /// After Delay, moves the player's existing cell onto the position of the new-index cell,
        /// then pulses it up to ScaleAmount and back; FinishAnimation runs only after the second
        /// scale tween ends.
        /// </summary>
        private IEnumerator CloseDistanceAnimationRoutine(Action animationCompleteCallback)
        {
            yield return new WaitForSeconds(Delay);

            var playerCell = Scroller.GetCellAtIndex<LeaderboardPlayerCellElement>(_playerPreviousIndex);
            // Requires a cell at the new index; ReloadData was given that index in Animate.
            var playerEndPosition = Scroller.GetCellAtIndex<LeaderboardPlayerCellElement>(_playerNewIndex).transform
                .position;
            // +1 when the player climbs (previous index larger), -1 when they drop; previous 13
            // and new 6 give +1.
            var playerMoveDirection = Mathf.RoundToInt(Mathf.Sign(_playerPreviousIndex - _playerNewIndex));
            // Captured before any tween so the pulse returns to the original scale.
            var defaultScale = playerCell.transform.localScale;

            // Reverses the earlier swap so the data shows the new standing, adjusts entries around
            // the boundaries, then hands the list to the scroller and re-enables it before
            // signalling completion.
            void FinishAnimation()
            {
                SwapPlayerRank(_playerPreviousIndex, _playerNewIndex);
                SwapPromotionAreas(_playerNewIndex, _playerPreviousIndex);

                Scroller.SetDataAfterAnimation(LeaderboardData, _playerNewIndex);
                Scroller.InitPlayerCellClone();
                Scroller.Enable(true);
                animationCompleteCallback();
            }

            void ScaleToNormalComplete()
            {
                ScaleCell(playerCell, defaultScale, FinishAnimation);
            }
            
            void MoveComplete()
            {
                ScaleCell(playerCell, ScaleAmount, ScaleToNormalComplete);
            }

            // Chain: move, then scale up, then scale back, then finish.
            MoveCells(playerMoveDirection, playerCell, playerEndPosition, _playerPreviousIndex, MoveComplete);
        }

        /// <summary>
        /// Used when the old row has no cell: fills the extra row with the player's entry, places
        /// it at the lower edge when climbing or the upper edge when dropping, then runs the same
        /// move, pulse and finish chain on it.
        /// </summary>
        private IEnumerator FarDistanceAnimationRoutine(Action animationCompleteCallback)
        {
            _dummyPlayerCelElement.SetData(Scroller, LeaderboardData[_playerPreviousIndex],
                _playerPreviousIndex);
            yield return new WaitForSeconds(Delay);

            var playerEndPosition = Scroller.GetCellAtIndex<LeaderboardPlayerCellElement>(_playerNewIndex).transform
                .position;
            var playerMoveDirection = Mathf.RoundToInt(Mathf.Sign(_playerPreviousIndex - _playerNewIndex));

            _dummyPlayerCelElement.transform.position = playerMoveDirection > 0
                ? _dummyCellDefaultPositionDown.position
                : _dummyCellDefaultPositionUp.position;
            _dummyPlayerCelElement.gameObject.SetActive(true);

            var defaultScale = _dummyPlayerCelElement.transform.localScale;

            void FinishAnimation()
            {
                // Hides the extra row before the data is reordered and the scroller re-enabled.
                if (_dummyPlayerCelElement.gameObject.activeSelf)
                {
                    _dummyPlayerCelElement.gameObject.SetActive(false);
                }

                SwapPlayerRank(_playerPreviousIndex, _playerNewIndex);
                SwapPromotionAreas(_playerNewIndex, _playerPreviousIndex);

                Scroller.SetDataAfterAnimation(LeaderboardData, _playerNewIndex);
                Scroller.InitPlayerCellClone();
                Scroller.Enable(true);
                animationCompleteCallback();
            }

            void ScaleToNormalComplete()
            {
                ScaleCell(_dummyPlayerCelElement, defaultScale, FinishAnimation);
            }
            
            void MoveComplete()
            {
                ScaleCell(_dummyPlayerCelElement, ScaleAmount, ScaleToNormalComplete);
            }

            MoveCells(
                playerMoveDirection,
                _dummyPlayerCelElement,
                playerEndPosition,
                _playerPreviousIndex,
                MoveComplete
            );
        }

        protected RocLog Log = new RocLog(nameof(LeaderboardProgressElement), DebugLevels.Debug);

        /// <summary>
        /// Any expiry closes the popup, whichever leaderboard the event carries.
        /// </summary>
        private void OnLeaderboardExpired(Leaderboard leaderboard)
        {
            OnOkayButtonClicked();
        }

        /// <summary>
        /// Moves one entry from oldIndex to newIndex and renumbers ranks consecutively from the
        /// rank the first entry held before the move; A B C D E ranked 1-5, moving index 4 to 1,
        /// gives A E B C D ranked 1-5.
        /// </summary>
        private void SwapPlayerRank(int oldIndex, int newIndex)
        {
            Debug.LogError($"Old INdex: {oldIndex}. New Index: {newIndex}. Total player count: {LeaderboardData.Count}");
            // Read before the removal, so moving the entry at index 0 keeps the same starting
            // rank.
            var firstCellRank = LeaderboardData[0].PlayerRank;
            var data = LeaderboardData[oldIndex];

            LeaderboardData.RemoveAt(oldIndex);

            // After the removal the list is one shorter, so an index at or past its end appends.
            if (newIndex >= LeaderboardData.Count)
            {
                LeaderboardData.Add(data);
            }
            else
            {
                LeaderboardData.Insert(newIndex, data);
            }

            var count = 0;
            for (var i = 0; i < LeaderboardData.Count; i++)
            {
                // Null entries get no rank and don't use up a number.
                if (LeaderboardData[i] == null) continue;
                LeaderboardData[i].PlayerRank = firstCellRank + (uint) count;
                count++;
            }
        }

        /// <summary>
        /// Overridable reaction to a load failure; opens the no-internet overlay.
        /// </summary>
        protected virtual void OnFailedToLoadData()
        {
            Nav.Overlay.Open(new OverlayParams(ContentTypes.NoInternetOverlay, false, true, true));
        }

        /// <summary>
        /// Hook called when FinishAnimation ends; here it only logs.
        /// </summary>
        protected virtual void OnAnimationComplete()
        {
            Log.Debug($"Leaderboard Progress Popup animation completed");
        }

        /// <summary>
        /// Tweens the player's cell to its end position and slides each live cell between the new
        /// and previous index one row the other way, or two rows where it lands on a boundary rank;
        /// onComplete is tied to the player's tween only.
        /// </summary>
        private void MoveCells(int direction, LeaderboardPlayerCellElement playerCell, Vector3 playerCellEndPosition,
            int playerPreviousIndex, Action onComplete)
        {
            // One row step is the extra row's height plus spacing, negated when the player climbs
            // so neighbours move down (lower anchored y).
            var offset = new Vector2(0, _dummyPlayerCelElement.RectTransform.rect.height + Scroller.Spacing);
            if (direction > 0) offset *= -1;

            playerCell.transform.DOMove(playerCellEndPosition, MovementDuration).OnComplete(onComplete.Invoke);

            var movingCells = GetMovingCells(playerPreviousIndex, direction);

            foreach (var cell in movingCells)
            {
                // The index the cell holds after shifting one step toward the previous index.
                var cellIndex = cell.dataIndex + direction;

                Vector2 cellEndPos;

                // Landing on a promotion or relegation rank doubles the step; with promotion 3, a
                // cell going from 2 to 3 travels two rows.
                if (cellIndex == _promotionRank || cellIndex == _relegationRank)
                    cellEndPos = cell.RectTransform.anchoredPosition + 2 * offset;
                else
                    cellEndPos = cell.RectTransform.anchoredPosition + offset;

                cell.RectTransform.DOAnchorPos(cellEndPos, MovementDuration);
            }

            // Collects live cells from the new index toward the previous one, excluding the
            // previous index itself; rows without a cell are skipped.
            List<LeaderboardPlayerCellElement> GetMovingCells(int index, int dir)
            {
                var cells = new List<LeaderboardPlayerCellElement>();

                var i = _playerNewIndex;

                // Ends because dir steps from the new index toward the previous one; equal indices
                // give an empty list.
                while (i != _playerPreviousIndex)
                {
                    var cell = Scroller.GetCellAtIndex<LeaderboardPlayerCellElement>(i);

                    if (cell == null)
                    {
                        i += dir;
                        continue;
                    }

                    cells.Add(cell);
                    i += dir;
                }

                return cells;
            }
        }

        /// <summary>
        /// Scales with the configured duration and ease, then runs onComplete.
        /// </summary>
        private void ScaleCell(LeaderboardPlayerCellElement cell, Vector3 endScale, Action onComplete)
        {
            cell.transform.DOScale(endScale, ScaleDuration).SetEase(ScaleEase).OnComplete(onComplete.Invoke);
        }

        /// <summary>
        /// When the move crossed a boundary rank, shifts the entry beside that boundary across it
        /// by one slot; with promotion 3, old 5 and new 1, the entry at index 2 moves to index 3,
        /// and crossing the other way moves the entry at rank+1 to rank.
        /// </summary>
        private void SwapPromotionAreas(int oldIndex, int newIndex)
        {
            if (oldIndex > _promotionRank && newIndex < _promotionRank)
            {
                var data = LeaderboardData[_promotionRank - 1];
                LeaderboardData.RemoveAt(_promotionRank - 1);
                LeaderboardData.Insert(_promotionRank, data);
            }

            // Never fires when relegation is -1, as newIndex would have to be below -1.
            if (oldIndex > _relegationRank && newIndex < _relegationRank)
            {
                var data = LeaderboardData[_relegationRank - 1];
                LeaderboardData.RemoveAt(_relegationRank - 1);
                LeaderboardData.Insert(_relegationRank, data);
            }

            if (oldIndex < _promotionRank && newIndex > _promotionRank)
            {
                var data = LeaderboardData[_promotionRank + 1];
                LeaderboardData.RemoveAt(_promotionRank + 1);
                LeaderboardData.Insert(_promotionRank, data);
            }

            if (oldIndex < _relegationRank && newIndex > _relegationRank)
            {
                var data = LeaderboardData[_relegationRank + 1];
                LeaderboardData.RemoveAt(_relegationRank + 1);
                LeaderboardData.Insert(_relegationRank, data);
            }
        }

        /// <summary>
        /// Closes the popup; Set and the expiry handler also use it, and subclasses may override
        /// it.
        /// </summary>
        public virtual void OnOkayButtonClicked()
        {
            Nav.Popup.Close();
        }
    }
}
