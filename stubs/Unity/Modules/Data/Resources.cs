// Stand-in for the Unity engine (UnityEngine Resources): loads files from <output>/Resources; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Looks for a file of the given name, with any extension, under a Resources folder beside the
    /// program. Unlike Unity, an image comes back as a blank 2×2 Texture2D or Sprite, not the
    /// file's pixels.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] _imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            if (_loaded.TryGetValue(key, out Object cached) && cached != null)
                return cached;
            Object result = Read(path, systemTypeInstance);
            if (result != null)
                _loaded[key] = result;
            return result;
        }

        private static Object Read(string path, Type type)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
                return null;
            string name = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(folder).Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).OrderBy(f => f))
            {
                bool image = _imageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
                Object asset = null;
                if (!image && type.IsAssignableFrom(typeof(TextAsset)))
                    asset = new TextAsset(File.ReadAllBytes(file));
                else if (image && type.IsAssignableFrom(typeof(Texture2D)))
                    asset = new Texture2D(2, 2);
                else if (image && type.IsAssignableFrom(typeof(Sprite)))
                    asset = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
                if (asset == null)
                    continue;
                asset.name = name;
                return asset;
            }
            return null;
        }
    }
}
