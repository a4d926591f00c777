// Stand-in for Unity UI (UnityEngine.UI): a sprite image; holds sprite, type and fill, draws nothing.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_PreserveAspect;

        public Sprite sprite
        {
            get => m_Sprite;
            // Unity's Image also marks the graphic for redraw when a different sprite is set; this
            // stub only stores it.
            set => m_Sprite = value;
        }

        public Type type
        {
            get => m_Type;
            set => m_Type = value;
        }

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        public bool preserveAspect
        {
            get => m_PreserveAspect;
            set => m_PreserveAspect = value;
        }
    }
}
