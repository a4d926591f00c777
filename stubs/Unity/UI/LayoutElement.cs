// Stand-in for Unity UI (UnityEngine.UI): layout sizes for a layout group; held, not laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinWidth = -1f;
        [SerializeField] private float m_MinHeight = -1f;

        public virtual bool ignoreLayout
        {
            get => m_IgnoreLayout;
            set => m_IgnoreLayout = value;
        }

        public virtual float minWidth
        {
            get => m_MinWidth;
            set => m_MinWidth = value;
        }

        public virtual float minHeight
        {
            get => m_MinHeight;
            set => m_MinHeight = value;
        }
    }
}
