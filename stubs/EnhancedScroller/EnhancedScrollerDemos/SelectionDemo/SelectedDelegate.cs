// EnhancedScroller's selection demo (the vendor's own file, as the project holds it): the selection delegates.
using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SelectionDemo
{
    /// <summary>
    /// Fires when a cell is selected
    /// </summary>
    /// <param name="cellView">The cell view that was selected</param>
    public delegate void SelectedDelegate(EnhancedScrollerCellView cellView);

    /// <summary>
    /// Fires when the selection state is toggled
    /// </summary>
    /// <param name="val">The value of the selection state</param>
    public delegate void SelectedChangedDelegate(bool val);
}
