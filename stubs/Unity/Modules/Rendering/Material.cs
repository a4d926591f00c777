// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Material properties are kept in four name-keyed dictionaries, whatever the shader declares,
    /// and the shader is only held. Reading a name that was never set gives white, 0 or null. The
    /// copying constructor duplicates the dictionaries but shares the texture objects.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        public Shader shader { get; set; }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
            _vectors = new Dictionary<string, Vector4>(source._vectors);
            _textures = new Dictionary<string, Texture>(source._textures);
        }

        public Color GetColor(string name) => _colors.TryGetValue(name, out Color c) ? c : Color.white;

        public void SetColor(string name, Color value) => _colors[name] = value;

        public float GetFloat(string name) => _floats.TryGetValue(name, out float f) ? f : 0f;

        public void SetFloat(string name, float value) => _floats[name] = value;

        public void SetVector(string name, Vector4 value) => _vectors[name] = value;

        public Texture GetTexture(string name) => _textures.TryGetValue(name, out Texture t) ? t : null;

        public void SetTexture(string name, Texture value) => _textures[name] = value;
    }
}
