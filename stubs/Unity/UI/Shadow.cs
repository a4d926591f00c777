// Stand-in for Unity UI (UnityEngine.UI): a drop-shadow effect on a graphic; holds its colour, draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Shadow : UIBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get => m_EffectColor;
            set => m_EffectColor = value;
        }
    }
}
