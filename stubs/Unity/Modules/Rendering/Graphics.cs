// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
namespace UnityEngine
{
    public static class Graphics
    {
        // No shaders run here: a material blit copies the material's main texture.
        public static void Blit(Texture source, RenderTexture dest)
        {
            (dest ?? RenderTexture.active)?.CopyScaled(source);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Blit(source ?? mat?.mainTexture, dest);
        }

        public static void DrawTexture(Rect screenRect, Texture texture)
        {
        }
    }
}
