// Stand-in for Unity UI (UnityEngine.UI): shows a texture; holds it, draws nothing.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get => m_Texture;
            set => m_Texture = value;
        }
    }
}
