// EnhancedScroller's cell-events demo (the vendor's own file, as the project holds it): a cell button's click with a number.
namespace EnhancedScrollerDemos.CellEvents
{
    /// <summary>
    /// A delegate used by the cells to send this message when the button has been clicked
    /// </summary>
    /// <param name="value">The integer passed from the cell view</param>
    public delegate void CellButtonIntegerClickedDelegate(int value);
}
