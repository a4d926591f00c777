// Stand-in for Unity UI (UnityEngine.UI): a drawable UI element; holds its colour, draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }
}
