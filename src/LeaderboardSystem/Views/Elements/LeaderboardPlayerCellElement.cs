/*
 * Fills one scroller row from a LeaderboardEntryModel. SetData stores the entry, links the cell to
 * the scroller wrapper and subscribes to its Enabled event the first time, and then calls
 * HandleView. HandleView writes the name, rank, formatted score and player-or-others background.
 * Layout rebuilds are queued through CoroutineController to run after a fixed update, and a click
 * opens the profile overlay for the stored entry unless the scroller is mid-scroll.
 */
using Game.Scripts.Controllers;
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Views.Popups;
using Fentator.FloatingPoint;
using Dranolio.Plugins.PanNavigation.Models;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.UI;

namespace LeaderboardSystem.Views.Elements
{
    public class LeaderboardPlayerCellElement : LeaderboardCellElementBase
    {
        [Header("Player Cell")]
        [SerializeField] private Text _rankText;
        [SerializeField] private Text _scoreText;
        [SerializeField] private Text _nameText;
        [SerializeField] private Sprite _backgroundSpritePlayer;
        [SerializeField] private Sprite _backgroundSpriteOthers;

        public bool IsPlayer { get; protected set; }

        protected LeaderboardEntryModel Data { get; private set; }

        public virtual void SetData(LeaderboardScrollWrapper scrollerController, LeaderboardEntryModel data, int index)
        {
            Data = data;

            try
            {
                // The entry counts as the current player when its id equals GameController's
                // PlayerId; this drives the background choice.
                bool isPlayer = data.PlayerId == GameController.Instance.PlayerId;

                // Subscribes only while no wrapper is stored, so a cell that is reused for other
                // entries does not add the handler again; the base OnDestroy removes it.
                if (!ScrollerElement)
                {
                    ScrollerElement = scrollerController;

                    ScrollerElement.Enabled += OnScrollerEnable;
                }

                IsPlayer = isPlayer;

                HandleView(index, isPlayer);
            }
            catch (System.Exception e)
            {
                // Exceptions from the id lookup or the view update are logged rather than thrown;
                // Data is already replaced, but IsPlayer and the texts may keep values from the
                // previous entry.
                Debug.Log($"<color=yellow>Leaderboard entry data null. Index = {index}</color>");
                Debug.LogError(e.Message, this);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Marks the score text for layout rebuild after the next fixed update instead of
            // immediately on enable.
            CoroutineController.DoAfterFixedUpdate(() => { LayoutRebuilder.MarkLayoutForRebuild(_scoreText.rectTransform); }, null);
        }

        public virtual void OnClick()
        {
            if (!ScrollerElement.IsScrolling)
                Dranolio.Plugins.PanNavigation.Nav.Overlay.Open(new LeaderboardProfileInfoOverlayParams(Data));
        }

        protected virtual void HandleView(int index, bool isPlayer)
        {
            _nameText.text = Data.PlayerName;
            _rankText.text = $"{Data.PlayerRank}.";
            // Large scores get a smaller font: 99999 uses size 25, while 100000 and above use 20.
            _scoreText.fontSize = Data.PlayerScore >= 100000 ? 20 : 25;
            _scoreText.text = ((ScientificFloat)Data.PlayerScore).Beautify(2);
            // Reads the IsPlayer property rather than the isPlayer parameter; when called from
            // SetData, both hold the same value.
            Background.sprite = IsPlayer ? _backgroundSpritePlayer : _backgroundSpriteOthers;

            CoroutineController.DoAfterFixedUpdate(() =>
            {
                try
                {
                    // Forces an immediate rebuild of the score text's parent; any exception, such
                    // as a missing RectTransform, is swallowed.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(_scoreText.transform.parent.GetComponent<RectTransform>());
                }
                catch { }

            }, null);
        }
    }
}
