/*
 * Drives one leaderboard tab's content. Initialize stores the params and checks IsAvailable. When
 * available, it shows the scroller, header and remaining-time element, then passes the entries,
 * player index, league flag and promotion/relegation indices to the scroller wrapper. Otherwise it
 * clears the scroller and shows the try-again text instead. OnTabOpened and InitPlayerCellClone
 * only forward to the wrapper, and GetCell supplies the cell template, which subclasses can
 * override.
 */
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Enums;
using LeaderboardSystem.Game.Views.Elements;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Games.BlockBlast.Controllers;
using LeaderboardSystem.Funny.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace LeaderboardSystem.Views.Elements
{
    public class LeaderboardElement : MonoBehaviour
    {
        [SerializeField] protected Text _tryAgainText;
        [SerializeField] protected LeaderboardScrollWrapper _scrollerController;
        [SerializeField] protected RemainingTimeElement _remainingTimeElement;
        [SerializeField] protected GameObject _topTextContainer;
        [SerializeField] protected LeaderboardCellElementBase Cell;

        protected LeaderboardParams Data { get; set; }

        public LeaderboardScrollWrapper Scroller => _scrollerController;

        public Text TryAgainText => _tryAgainText;

        public GameObject TopTextContainer => _topTextContainer;

        /// <summary>
        /// Available only when data exists, the board is Live and ranking has been initialized; any
        /// other state makes Initialize take the try-again branch and makes OnTabOpened do nothing.
        /// </summary>
        public bool IsAvailable => Data != null && Data.State == LeaderboardState.Live && Data.RankingState != RankingState.NotInitialized;

        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        /// <summary>
        /// Hides the timer whenever the tab is disabled; Initialize reactivates it only on the
        /// available branch.
        /// </summary>
        protected virtual void OnDisable()
        {
            if (_remainingTimeElement != null)
            {
                _remainingTimeElement.gameObject.SetActive(false);
            }
        }

        public virtual void Initialize(LeaderboardParams data)
        {
            Data = data;

            if (IsAvailable)
            {
                Scroller.gameObject.SetActive(true);
                TryAgainText.gameObject.SetActive(false);
                TopTextContainer.SetActive(true);

                if (_remainingTimeElement != null)
                {
                    _remainingTimeElement.gameObject.SetActive(true);

                    _remainingTimeElement.Initialize(data.ExpireDateTime);
                }

                int promotionIndex = data.PromotionRank;
                // On league level 1 the relegation index is forced to -1, so the data's
                // RelegationRank is ignored there; for example level 1 with RelegationRank 20
                // still passes -1, while level 2 passes 20.
                int relegationIndex = data.LeagueLevel == 1 ? -1 : data.RelegationRank;

                // The league flag is true only when the integer Mode equals
                // LeaderboardMode.League.
                _scrollerController.Initialize(GetCell(), Data.LeaderboardEntryData, Data.PlayerIndex, Data.Mode == (int)LeaderboardMode.League,
                    promotionIndex, relegationIndex);
            }
            else
            {
                // Clears before hiding, so entries from an earlier Initialize with available data
                // do not stay in the scroller.
                Scroller.ClearAll();

                Scroller.gameObject.SetActive(false);
                TryAgainText.gameObject.SetActive(true);
                TopTextContainer.SetActive(false);

                if (_remainingTimeElement != null)
                {
                    _remainingTimeElement.gameObject.SetActive(false);
                }
            }
        }

        public void InitPlayerCellClone()
        {
            _scrollerController.InitPlayerCellClone();
        }

        public void OnTabOpened()
        {
            if (IsAvailable)
            {
                // Only called when available, because the unavailable branch of Initialize cleared
                // and hid the scroller.
                _scrollerController.FocusPlayerAfterInitialized();
            }
        }

        protected virtual LeaderboardCellElementBase GetCell()
        {
            return Cell;
        }
    }
}
