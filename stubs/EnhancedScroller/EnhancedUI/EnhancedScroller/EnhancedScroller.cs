// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): a plain vertical list; every cell the delegate
// gives is laid out top-down in a container that the ScrollRect scrolls, and views are recycled per identifier.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// Unlike the library's scroller, which keeps only the cell views in sight and recycles them as
    /// the list moves, ReloadData here asks the delegate for a view for every cell at once and
    /// places them all, so StartCellViewIndex and EndCellViewIndex cover the whole list rather than
    /// the visible range. Layout is vertical only, with no looping. Snap jumps straight to the
    /// nearest cell offset without a tween, where the library's snap moves the watched cell to a
    /// jump offset and can animate it.
    /// </summary>
    public class EnhancedScroller : MonoBehaviour
    {
        public float spacing;

        private readonly List<EnhancedScrollerCellView> _activeCellViews = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> _recycledCellViews = new List<EnhancedScrollerCellView>();
        private readonly List<float> _offsets = new List<float>();
        private ScrollRect _scrollRect;
        private RectTransform _container;
        private float _totalSize;

        public IEnhancedScrollerDelegate Delegate { get; set; }

        public ScrollRect ScrollRect => _scrollRect != null ? _scrollRect : (_scrollRect = GetComponent<ScrollRect>());

        public float LinearVelocity => ScrollRect != null ? ScrollRect.velocity.y : 0f;

        public bool IsScrolling => ScrollRect != null && ScrollRect.velocity != Vector2.zero;

        public int StartCellViewIndex { get; private set; }

        public int EndCellViewIndex { get; private set; } = -1;

        private RectTransform Viewport =>
            ScrollRect != null && ScrollRect.viewport != null ? ScrollRect.viewport : transform as RectTransform;

        private float MaxScroll => Mathf.Max(0f, _totalSize - (Viewport != null ? Viewport.rect.height : 0f));

        private RectTransform Container
        {
            get
            {
                if (_container == null)
                {
                    _container = (RectTransform)new GameObject("Container", typeof(RectTransform)).transform;
                    _container.SetParent(Viewport != null ? Viewport : transform, false);
                    _container.anchorMin = new Vector2(0f, 1f);
                    _container.anchorMax = Vector2.one;
                    _container.pivot = new Vector2(0.5f, 1f);
                    _container.sizeDelta = Vector2.zero;
                    _container.anchoredPosition = Vector2.zero;
                    if (ScrollRect != null)
                    {
                        ScrollRect.content = _container;
                    }
                }

                return _container;
            }
        }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            RecycleAll();
            _offsets.Clear();
            _totalSize = 0f;
            var count = Delegate != null ? Delegate.GetNumberOfCells(this) : 0;
            var sizes = new float[count];
            for (var i = 0; i < count; i++)
            {
                sizes[i] = Delegate.GetCellViewSize(this, i);
                _offsets.Add(_totalSize);
                _totalSize += sizes[i] + (i < count - 1 ? spacing : 0f);
            }

            Container.sizeDelta = new Vector2(0f, _totalSize);
            for (var i = 0; i < count; i++)
            {
                var view = Delegate.GetCellView(this, i, i);
                if (view == null)
                {
                    continue;
                }

                view.dataIndex = i;
                if (view.transform is RectTransform rt)
                {
                    rt.anchorMin = new Vector2(0f, 1f);
                    rt.anchorMax = Vector2.one;
                    rt.pivot = new Vector2(0.5f, 1f);
                    rt.sizeDelta = new Vector2(0f, sizes[i]);
                    rt.anchoredPosition = new Vector2(0f, -_offsets[i]);
                }
                else
                {
                    view.transform.localPosition = new Vector3(0f, -_offsets[i], 0f);
                }

                _activeCellViews.Add(view);
            }

            StartCellViewIndex = 0;
            EndCellViewIndex = _activeCellViews.Count - 1;
            Container.anchoredPosition = new Vector2(0f, Mathf.Clamp01(scrollPositionFactor) * MaxScroll);
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            var view = _recycledCellViews.Find(v =>
                v != null && v.cellIdentifier == cellPrefab.cellIdentifier && v.GetType() == cellPrefab.GetType());
            if (view != null)
            {
                _recycledCellViews.Remove(view);
            }
            else
            {
                view = Instantiate(cellPrefab, Container);
            }

            view.transform.SetAsLastSibling();
            view.gameObject.SetActive(true);
            return view;
        }

        public EnhancedScrollerCellView GetCellViewAtDataIndex(int dataIndex)
        {
            return _activeCellViews.Find(v => v != null && v.dataIndex == dataIndex);
        }

        public void ClearAll()
        {
            foreach (var view in _activeCellViews)
            {
                if (view != null)
                {
                    Destroy(view.gameObject);
                }
            }

            foreach (var view in _recycledCellViews)
            {
                if (view != null)
                {
                    Destroy(view.gameObject);
                }
            }

            _activeCellViews.Clear();
            _recycledCellViews.Clear();
            StartCellViewIndex = 0;
            EndCellViewIndex = -1;
        }

        public void Snap()
        {
            if (_offsets.Count == 0)
            {
                return;
            }

            var position = Container.anchoredPosition.y;
            var nearest = _offsets[0];
            foreach (var offset in _offsets)
            {
                if (Mathf.Abs(offset - position) < Mathf.Abs(nearest - position))
                {
                    nearest = offset;
                }
            }

            if (ScrollRect != null)
            {
                ScrollRect.StopMovement();
            }

            Container.anchoredPosition = new Vector2(Container.anchoredPosition.x, Mathf.Min(nearest, MaxScroll));
        }

        private void RecycleAll()
        {
            foreach (var view in _activeCellViews)
            {
                if (view == null)
                {
                    continue;
                }

                view.gameObject.SetActive(false);
                _recycledCellViews.Add(view);
            }

            _activeCellViews.Clear();
            StartCellViewIndex = 0;
            EndCellViewIndex = -1;
        }
    }
}
