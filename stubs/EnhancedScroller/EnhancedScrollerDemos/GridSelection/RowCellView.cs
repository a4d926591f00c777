// Stand-in for EnhancedScroller's grid-selection demo: the row view its SelectedDelegate names.
using UnityEngine;

namespace EnhancedScrollerDemos.GridSelection
{
    public class RowCellView : MonoBehaviour
    {
    }
}
