// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
namespace UnityEngine
{
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            RenderTexture target = RenderTexture.active;
            if (clearColor && target != null)
                System.Array.Fill(target.Pixels, backgroundColor);
        }

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
        }
    }
}
