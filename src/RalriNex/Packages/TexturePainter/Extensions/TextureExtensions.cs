/*
 * Static GPU helpers that render an input texture, with or without a shader material, into a
 * temporary ARGB32 linear render texture sized to the target. They then copy the result back into
 * a CPU-side Texture2D with ReadPixels and Apply. Every helper saves RenderTexture.active first
 * and restores it afterwards, so the caller's render target is left as it was. RevealPaint instead
 * draws a brush-sized patch, cut from a reveal texture, straight onto a canvas render texture at a
 * UV point. GetReadableCopy goes the other way and turns a render texture into a new Texture2D.
 */
using UnityEngine;

namespace RalriNex.Packages.TexturePainter.Extensions
{
    public static class TextureExtensions
    {
        /// <summary>
        /// Each material is shared by every call of its helper, and each call overwrites the
        /// material's properties before rendering.
        /// </summary>
        private static Material _combinerMaterial = new Material(Shader.Find("Hidden/TextureCombiner"));
        private static Material _reverserMaterial = new Material(Shader.Find("Hidden/TextureReverser"));
        private static Material _replacerMaterial = new Material(Shader.Find("Hidden/TextureColorReplacer"));
        private static Material _revealAreaPicker = new Material(Shader.Find("Hidden/RevealAreaPicker"));

        public static void Blit(Texture2D input, Texture2D output)
        {
            // The temporary target matches the output size, so Graphics.Blit scales the input to
            // fit and ReadPixels copies the whole frame; Linear skips sRGB conversion on write.
            RenderTexture tempRenderTexture = RenderTexture.GetTemporary(output.width, output.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
            RenderTexture prevRenderTexture = RenderTexture.active;

            RenderTexture.active = tempRenderTexture;
            // Clears colour and depth to transparent, because a pooled temporary texture may still
            // hold an earlier frame.
            GL.Clear(true, true, Color.clear);
            Graphics.Blit(input, tempRenderTexture);
            // ReadPixels reads from RenderTexture.active, which is why the temporary is made
            // active first; Apply then uploads the copied pixels to the GPU.
            output.ReadPixels(new Rect(0, 0, output.width, output.height), 0, 0);
            output.Apply();

            RenderTexture.ReleaseTemporary(tempRenderTexture);
            RenderTexture.active = prevRenderTexture;
        }

        public static void Combine(Texture2D in1, Texture2D in2, Texture2D output)
        {
            _combinerMaterial.SetTexture("_MainTex", in1);
            _combinerMaterial.SetTexture("_SecondaryTex", in2);

            RenderTexture tempRenderTexture = RenderTexture.GetTemporary(output.width, output.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
            RenderTexture prevRenderTexture = RenderTexture.active;

            RenderTexture.active = tempRenderTexture;
            GL.Clear(true, true, Color.clear);
            Graphics.Blit(null, tempRenderTexture, _combinerMaterial);
            output.ReadPixels(new Rect(0, 0, output.width, output.height), 0, 0);
            output.Apply();

            RenderTexture.ReleaseTemporary(tempRenderTexture);
            RenderTexture.active = prevRenderTexture;
            _combinerMaterial.mainTexture = null;
        }

        public static void Reverse(Texture2D inputTex, Texture2D output)
        {
            _reverserMaterial.SetTexture("_MainTex", inputTex);

            RenderTexture tempRenderTexture = RenderTexture.GetTemporary(output.width, output.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
            RenderTexture prevRenderTexture = RenderTexture.active;

            RenderTexture.active = tempRenderTexture;
            GL.Clear(true, true, Color.clear);
            Graphics.Blit(null, tempRenderTexture, _reverserMaterial);
            output.ReadPixels(new Rect(0, 0, output.width, output.height), 0, 0);
            output.Apply();

            RenderTexture.ReleaseTemporary(tempRenderTexture);
            RenderTexture.active = prevRenderTexture;
            _reverserMaterial.mainTexture = null;
        }

        public static void ReplaceWithColor(Texture2D inputTex, Color col, Texture2D output)
        {
            _replacerMaterial.SetTexture("_MainTex", inputTex);
            _replacerMaterial.SetColor("_Color", col);

            var tempRenderTexture = RenderTexture.GetTemporary(output.width, output.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
            RenderTexture prevRenderTexture = RenderTexture.active;

            RenderTexture.active = tempRenderTexture;
            GL.Clear(true, true, Color.clear);
            Graphics.Blit(null, tempRenderTexture, _replacerMaterial);
            output.ReadPixels(new Rect(0, 0, output.width, output.height), 0, 0);
            output.Apply();

            RenderTexture.ReleaseTemporary(tempRenderTexture);
            RenderTexture.active = prevRenderTexture;
            _replacerMaterial.mainTexture = null;
        }

        public static void RevealPaint(Vector2 textureCoord, Texture2D revealTexture, Texture2D brushTexture, RenderTexture canvasTexture)
        {
            Material mat = _revealAreaPicker;

            mat.SetTexture("_MainTex", brushTexture);
            mat.SetTexture("_RevealTex", revealTexture);

            // _ScaleDif is the brush size as a fraction of the reveal texture; a 64 px brush over
            // a 512 px reveal texture gives 0.125.
            mat.SetVector("_ScaleDif", new Vector4(brushTexture.width / (float)revealTexture.width, brushTexture.height / (float)revealTexture.height, 0, 0));
            // _MapPoint moves the UV point back by half the brush, in canvas UV units, to the
            // brush's lower-left corner. With coord 0.5, a 64 px brush and a 1024 px canvas, x =
            // 0.5 - 32/1024 = 0.46875. The half width uses integer division, so a 65 px brush also
            // shifts by 32.
            mat.SetVector("_MapPoint", new Vector4(textureCoord.x - (brushTexture.width / 2) / (float)canvasTexture.width, textureCoord.y - (brushTexture.height / 2) / (float)canvasTexture.height, 0, 0));

            var revealAreaTexture = RenderTexture.GetTemporary(brushTexture.width, brushTexture.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
            Graphics.Blit(null, revealAreaTexture, mat);

            RenderTexture prev = RenderTexture.active;
            RenderTexture.active = canvasTexture;

            GL.PushMatrix();
            // A pixel matrix with bottom = height and top = 0 puts y = 0 at the top edge, so
            // DrawTexture rectangles below are in top-down pixels.
            GL.LoadPixelMatrix(0, canvasTexture.width, canvasTexture.height, 0);

            var px = new Vector2(Mathf.RoundToInt(textureCoord.x * canvasTexture.width), Mathf.RoundToInt(textureCoord.y * canvasTexture.height));
            // UV y runs bottom-up, hence height - px.y. Continuing the example, px = (512, 512),
            // and the rectangle starts at (480, 1024 - 512 - 32 = 480) with size 64 x 64, centred
            // on the point.
            Graphics.DrawTexture(new Rect(px.x - brushTexture.width / 2, canvasTexture.height - px.y - brushTexture.height / 2, brushTexture.width, brushTexture.height), revealAreaTexture);

            GL.PopMatrix();
            RenderTexture.active = prev;
            RenderTexture.ReleaseTemporary(revealAreaTexture);
            mat.mainTexture = null;
        }


        /// <summary>
        /// Returns a new non-mipmapped linear ARGB32 texture that the caller owns and must Destroy;
        /// the render texture itself is not changed.
        /// </summary>
        public static Texture2D GetReadableCopy(RenderTexture renderTex)
        {
            var tex = new Texture2D(renderTex.width, renderTex.height, TextureFormat.ARGB32, false, true);
            RenderTexture currentRT = RenderTexture.active;
            RenderTexture.active = renderTex;

            tex.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
            tex.Apply();

            RenderTexture.active = currentRT;
            return tex;
        }
    }
}
