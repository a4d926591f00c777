// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
        }

        public Color32[] GetPixels32()
        {
            Color[] pixels = Pixels;
            var result = new Color32[pixels.Length];
            for (int i = 0; i < pixels.Length; i++)
                result[i] = pixels[i];
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            Color[] pixels = Pixels;
            for (int i = 0; i < colors.Length && i < pixels.Length; i++)
                pixels[i] = colors[i];
        }

        /// <summary>
        /// Does nothing, since pixels live only in memory here; writes through SetPixels32 reach
        /// Blit and other readers without it, unlike Unity, which needs Apply to upload them.
        /// </summary>
        public void Apply()
        {
        }

        // Copies the rectangle of RenderTexture.active (the screen is blank) to destX/destY.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture active = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx >= 0 && ty >= 0 && tx < width && ty < height)
                        Pixels[ty * width + tx] = active != null ? active.PixelClamped((int)source.x + x, (int)source.y + y) : Color.clear;
                }
            }
        }
    }
}
