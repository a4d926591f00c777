// EnhancedScroller (EnhancedUI.EnhancedScroller; the vendor's own file, as the project holds it): the interface that feeds a scroller its cells.
namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// All of the delegates for interacting with the scroller are defined here
    /// </summary>
    public interface IEnhancedScrollerDelegate
    {
        /// <summary>
        /// This tells the scroller how many cells should be created for the 
        /// data provided to it. This may be a different number than you wish
        /// to display depending on the layout of the cells, the direction of the 
        /// scroller, and the snapping behavior of the scroller.
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell data</param>
        /// <returns>The total number of cells that will be created</returns>
        int GetNumberOfCells(EnhancedScroller scroller);

        /// <summary>
        /// This asks for the cell size of the data at the given index. This size
        /// depends on the layout of the scrolling cells: GridLayoutGroup uses the
        /// cell size; VerticalLayoutGroup uses the cell height; HorizontalLayoutGroup
        /// uses the cell width.
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell data</param>
        /// <param name="dataIndex">The index of the data</param>
        /// <returns>The cell size of the data</returns>
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        /// <summary>
        /// This asks for the cell view at the given index. It's the virtualization
        /// that makes the scroller such a high performance class. Rather than creating 
        /// all of the views that will be used, it only creates the number that will be seen, and then 
        /// reuses those in a buffer to show the cells that will be displayed. This call is where you
        /// can create the new cell views, set their contextual data, and even give them a unique name in the 
        /// hierarchy if necessary.
        /// </summary>
        /// <param name="scroller">The scroller requesting the cell</param>
        /// <param name="dataIndex">The index of the data to display</param>
        /// <param name="cellIndex">The index in the total number of created cells</param>
        /// <returns>The cell view as an EnhancedScrollerCellView</returns>
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }
}
