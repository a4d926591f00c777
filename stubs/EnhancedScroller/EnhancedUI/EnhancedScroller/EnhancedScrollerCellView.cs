// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): the base of the cells a scroller lays out.
using System;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;

        [NonSerialized] public int dataIndex;

        public virtual void RefreshCellView()
        {
        }
    }
}
