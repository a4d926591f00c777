// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Color _color = Color.white;

        public Color color
        {
            get => _color;
            set => _color = value;
        }
    }
}
