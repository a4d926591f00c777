/*
 * Abstract base for behaviours that paint a texture from an initial to a final state on worker
 * threads and report fill progress. SetMainTexture builds the painted FinalTexture and caches its
 * pixels. SetProgressTexture then builds a downscaled progress mask from it, and subclasses
 * implement Paint and FillTexture on top of these pixel arrays. Each worker thread is described by
 * a PaintThreadData with a first-in-first-out job list. SetActiveThreadCount keeps a shared,
 * locked count of active workers, and KillThreads only flags threads to stop.
 */
using System.Collections.Generic;
using System.Threading;
using RalriNex.Packages.TexturePainter.Extensions;
using UnityEngine;

namespace RalriNex.Packages.TexturePainter.Behaviours
{
    public abstract class PaintBaseBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Divisor for the progress texture's size: 3 turns a 1024 x 1024 final texture into 341 x
        /// 341, and 0 would make SetProgressTexture throw on division.
        /// </summary>
        [SerializeField] protected int ProgressCompression = 3;
        public Texture2D InitialTexture;
        public Texture2D FinalTexture;
        public Texture2D ProgressTexture;

        protected Color32 White = new(255, 255, 255, 255);
        protected Color32 Blue = new(0, 0, 255, 255);
        protected Color32 Clear = new(0, 0, 0, 0);
        protected Color32 ClearWhite = new(255, 255, 255, 0);

        public bool _multipleRendererMode;
        public Renderer Renderer;

        public int _materialIndex;
        public Renderer[] Renderers;

        [SerializeField] private bool _autoSetTextures;
        [SerializeField] protected bool FillingTransparent;
        [SerializeField] protected bool DrawProgress;
        [SerializeField] protected bool DrawFinal;

        protected int ColoredPixelCount;
        protected Color32[] InitialPixels;
        protected int InitialTextureWidth;
        protected Color32[] FinalPixels;
        protected int FinalTextureWidth;
        protected Color32[] ProgressPixels;
        protected int ProgressTextureWidth;
        protected float _progress;

        [SerializeField] protected float[] JobThreadPriorities;
        protected int ThreadCount;
        protected PaintThreadData[] PaintThreads;
        protected PaintThreadData PaintMainThread;
        protected int _activeThreadCount;
        /// <summary>
        /// Auto-reset and initially signalled, so the first wait passes at once and each later Set
        /// releases one waiting thread.
        /// </summary>
        protected EventWaitHandle ThreadActivationHandle = new(true, EventResetMode.AutoReset);
        private object _lockObject = new();

        public bool IsTarget;
        protected bool Filled;
        protected bool IsPaintUpdateNecessary;

        public bool MaterialIndexValidator() => !_multipleRendererMode && Renderer != null;

        public abstract void Paint(Vector2 textureCoord);
        public abstract void FillTexture();

        public virtual float Progress => _progress;

        /// <summary>
        /// activateCoef 1 marks the given threads active, and any other value marks them inactive.
        /// The count changes only for threads whose flag actually flips, so repeating a call is
        /// harmless. Two inactive threads with 1 make the count 2, a second call with 1 leaves it
        /// at 2, and -1 brings it back to 0.
        /// </summary>
        protected void SetActiveThreadCount(int activateCoef, params PaintThreadData[] paintThreads)
        {
            lock (_lockObject)
            {
                bool activate = activateCoef == 1;
                foreach (var paintThread in paintThreads)
                {
                    if (paintThread.IsActive != activate)
                    {
                        paintThread.IsActive = activate;
                        _activeThreadCount += activateCoef;

                        // When the last active thread goes inactive, its TextureLastPoint is
                        // synced to TexturePoint.
                        if (_activeThreadCount == 0)
                        {
                            paintThread.TextureLastPoint = paintThread.TexturePoint;
                        }
                    }
                }
            }
        }

        protected bool PaintOnProgress => PaintThreads != null && _activeThreadCount > 0;

        protected virtual void Awake() { }

        /// <summary>
        /// Destroys FinalTexture even when it came in through SetMainTexture(texture), so this
        /// behaviour owns whatever texture it ends up with.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (FinalTexture != null) Destroy(FinalTexture);
        }

        public virtual void Activate()
        {
            IsTarget = true;
        }

        public virtual void Deactivate()
        {
            IsTarget = false;
            KillThreads();
        }

        public class PaintThreadData
        {
            public static float DeltaTime;
            public Thread Thread;
            public List<PaintThreadJob> Jobs = new();

            public bool IsActive;
            public bool IsTerminated;
            public Vector2 TexturePoint;
            public Vector2 TextureLastPoint;

            private object _lockObject = new();

            /// <summary>
            /// With add true, job is appended. With add false, the oldest job is removed, and once
            /// the list is empty onJobsFinished runs on the calling thread while the lock is still
            /// held. Removing from an empty list throws ArgumentOutOfRangeException.
            /// </summary>
            public void SetJobs(bool add, PaintThreadJob job = null, System.Action onJobsFinished = null)
            {
                lock (_lockObject)
                {
                    if (add) Jobs.Add(job);
                    else
                    {
                        Jobs.RemoveAt(0);
                        if (Jobs.Count == 0) onJobsFinished?.Invoke();
                    }
                }
            }
        }

        public class PaintThreadJob
        {
            public int RangeStart;
            public int RangeEnd;
            public int StartIndexY;
            public int StartIndexX;
        }

        /// <summary>
        /// A supplied texture only replaces FinalTexture; pixel caches, widths and renderer
        /// materials stay as they were.
        /// </summary>
        public void SetMainTexture(Texture2D texture = null)
        {
            if (texture != null)
            {
                FinalTexture = texture;
                return;
            }

            // Falls back to the renderer's material texture, and Renderer.material gives this
            // renderer its own material instance. In multi-renderer mode the first of Renderers is
            // used, but only when Renderer is also set.
            if (InitialTexture == null && Renderer != null)
                InitialTexture = !_multipleRendererMode ? (Texture2D)Renderer.material.mainTexture : (Texture2D)Renderers[0].material.mainTexture;

            // GetPixels32 needs a CPU-readable texture, so InitialTexture must have read/write
            // enabled.
            InitialPixels = InitialTexture.GetPixels32();
            InitialTextureWidth = InitialTexture.width;

            FinalTexture = new Texture2D(InitialTexture.width, InitialTexture.height, TextureFormat.ARGB32, false, false)
            {
                wrapMode = TextureWrapMode.Clamp,
                filterMode = FilterMode.Bilinear
            };

            if (FillingTransparent)
            {
                TextureExtensions.ReplaceWithColor(InitialTexture, ClearWhite, FinalTexture);
                FinalPixels = FinalTexture.GetPixels32();
            }
            else
            {
                TextureExtensions.ReplaceWithColor(InitialTexture, ClearWhite, FinalTexture);
                // The original pixels overwrite what ReplaceWithColor wrote, so in this branch
                // FinalTexture starts as a copy of InitialTexture.
                FinalPixels = InitialTexture.GetPixels32();
                FinalTexture.SetPixels32(FinalPixels);
                FinalTexture.Apply();
            }

            FinalTextureWidth = FinalTexture.width;

            if (!_multipleRendererMode)
            {
                if (Renderer != null) Renderer.materials[_materialIndex].mainTexture = FinalTexture;
            }
            else
            {
                if (Renderers != null) foreach (Renderer renderer in Renderers) renderer.materials[_materialIndex].mainTexture = FinalTexture;
            }
        }


        public void SetProgressTexture(Texture2D texture = null)
        {
            // Does nothing unless DrawProgress is set; otherwise FinalTexture must already exist,
            // so SetMainTexture has to run first.
            if (!DrawProgress) return;

            if (texture != null)
            {
                ProgressTexture = texture;
                CalculateColoredPixelCount();
                return;
            }

            ProgressTexture = new Texture2D(FinalTexture.width / ProgressCompression, FinalTexture.height / ProgressCompression, TextureFormat.ARGB32, false, false)
            {
                wrapMode = TextureWrapMode.Clamp
            };

            TextureExtensions.ReplaceWithColor(InitialTexture, Blue, ProgressTexture);

            CalculateColoredPixelCount();

            void CalculateColoredPixelCount()
            {
                ProgressPixels = ProgressTexture.GetPixels32();
                ProgressTextureWidth = ProgressTexture.width;
                ColoredPixelCount = 0;
                // ColoredPixelCount becomes the number of progress pixels with non-zero alpha,
                // recounted from zero on each call.
                foreach (var pix in ProgressPixels) if (pix.a > 0) ColoredPixelCount++;
            }
        }

        protected void KillThreads()
        {
            // Null entries are skipped, and each thread has to check IsTerminated itself to stop.
            if (PaintThreads != null)
                for (int i = 0; i < PaintThreads.Length; i++)
                    if (PaintThreads[i] != null) PaintThreads[i].IsTerminated = true;
        }
    }
}
