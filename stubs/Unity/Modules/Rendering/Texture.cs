// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
namespace UnityEngine
{
    public class Texture : Object
    {
        private Color[] _pixels;

        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        internal Color[] Pixels
        {
            get
            {
                if (_pixels == null || _pixels.Length != width * height)
                    _pixels = new Color[width * height];
                return _pixels;
            }
        }

        internal Color PixelClamped(int x, int y) =>
            Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        // Copies source scaled to this texture's size (nearest pixel); a null source clears.
        internal void CopyScaled(Texture source)
        {
            Color[] pixels = Pixels;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    pixels[y * width + x] = source == null || source.width == 0 || source.height == 0
                        ? Color.clear
                        : source.PixelClamped(x * source.width / width, y * source.height / height);
                }
            }
        }
    }
}
