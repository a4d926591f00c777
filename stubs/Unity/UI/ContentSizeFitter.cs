// Stand-in for Unity UI (UnityEngine.UI): sizes its rect to the preferred size of the layout group on the same object
// (only HorizontalLayoutGroup's width here, applied in its layout pass).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        [SerializeField] private FitMode m_HorizontalFit = FitMode.Unconstrained;

        public FitMode horizontalFit
        {
            get => m_HorizontalFit;
            set => m_HorizontalFit = value;
        }
    }
}
