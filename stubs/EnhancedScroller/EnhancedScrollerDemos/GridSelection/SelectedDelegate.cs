// EnhancedScroller's grid-selection demo (the vendor's own file, as the project holds it): the selection delegates.
namespace EnhancedScrollerDemos.GridSelection
{
    /// <summary>
    /// Fires when a cell is selected
    /// </summary>
    /// <param name="rowCellView">The cell view that was selected</param>
    public delegate void SelectedDelegate(RowCellView rowCellView);

    /// <summary>
    /// Fires when the selection state is toggled
    /// </summary>
    /// <param name="val">The value of the selection state</param>
    public delegate void SelectedChangedDelegate(bool val);
}
