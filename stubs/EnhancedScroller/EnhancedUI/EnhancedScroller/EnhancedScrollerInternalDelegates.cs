// EnhancedScroller (EnhancedUI.EnhancedScroller; the vendor's own file, as the project holds it): the scroller's event delegates.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// Fires when a cell view has potentially changed visibility.
    /// </summary>
    /// <param name="cellView">The cell view instance that has either entered or left the scroller's visible area</param>
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);

    /// <summary>
    /// Fires when the scroller is ready to recycle the view that is currently active
    /// </summary>
    /// <param name="cellView">The cell view that is going to be recycled</param>
    public delegate void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView);


    /// <summary>
    /// Fires when a new cell view has been created to display a cell.
    /// </summary>
    /// <param name="scroller">The scroller that created the cell</param>
    /// <param name="cellView">The newly created cell view</param>
    public delegate void CellViewInstantiated(EnhancedScroller scroller, EnhancedScrollerCellView cellView);

    /// <summary>
    /// Fires when an existing cell view is reused when scrolling.
    /// </summary>
    /// <param name="scroller">The scroller that is using the cell view</param>
    /// <param name="cellView">The cell view that is being re-used</param>
    public delegate void CellViewReused(EnhancedScroller scroller, EnhancedScrollerCellView cellView);

    /// <summary>
    /// Fires when the scroller updates scrolling with the scroll position.
    /// </summary>
    /// <param name="scroller">The scroller that is scrolling</param>
    /// <param name="val">The 2D axially locked value from the scroller</param>
    /// <param name="scrollPosition">The 1D scroll position of the pane</param>
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

    /// <summary>
    /// Fires when tweening changes state
    /// </summary>
    /// <param name="scroller">The scroller doing the tweening</param>
    /// <param name="tweening">Whether or not the scroller is tweening</param>
    public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);

    /// <summary>
    /// Fires when scrolling state changes from user drag
    /// </summary>
    /// <param name="scroller">The scroller being dragged</param>
    /// <param name="scrolling">Whether or not the scroller is being dragged by the user</param>
    public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);

    /// <summary>
    /// Fires when the scroller snaps to a new cell position
    /// </summary>
    /// <param name="scroller">The scroller that changed</param>
    /// <param name="cellIndex">The index of the cell in the buffer that changed</param>
    /// <param name="dataIndex">The index of the data that changed</param>
    /// <param name="cellView">The cell view in the buffer that changed</param>
    public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex, EnhancedScrollerCellView cellView);
}
