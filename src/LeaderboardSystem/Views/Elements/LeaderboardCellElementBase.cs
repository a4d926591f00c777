/*
 * Base view for a leaderboard scroller cell. It exposes serialized background, rect transform and
 * layout element references to subclasses and holds a scroller wrapper reference that subclasses
 * assign. If that reference is set when the object is destroyed, it unsubscribes OnScrollerEnable
 * from the wrapper's Enabled event.
 */
using EnhancedUI.EnhancedScroller;
using LeaderboardSystem.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace LeaderboardSystem.Views.Elements
{
    public class LeaderboardCellElementBase : EnhancedScrollerCellView
    {
        [Header("Base")]
        [SerializeField] private Image _background;
        [SerializeField] private RectTransform _rectTransform;
        [SerializeField] private LayoutElement _layoutElement;

        protected LeaderboardScrollWrapper ScrollerElement;

        protected Image Background => _background;
        public LayoutElement LayoutElement => _layoutElement;

        public RectTransform RectTransform => _rectTransform;

        protected virtual void OnEnable()
        {
          
        }

        protected virtual void OnDestroy()
        {
            if (ScrollerElement != null)
            {
                ScrollerElement.Enabled -= OnScrollerEnable;
            }
        }

        /// <summary>
        /// No-op hook for subclasses that subscribe it to the wrapper's Enabled event; it receives
        /// the flag passed by that event.
        /// </summary>
        protected virtual void OnScrollerEnable(bool enable) { }
    }
}
