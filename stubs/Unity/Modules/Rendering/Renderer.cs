// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
namespace UnityEngine
{
    /// <summary>
    /// The enabled value is a plain stored flag. The first read of materials or material replaces
    /// each non-null shared material with a copy named with " (Instance)". Setting any material
    /// array clears that state, so the next read copies again.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private Material[] _shared = new Material[0];
        [SerializeField] private bool _enabled = true;
        private bool _instanced;

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public Material sharedMaterial
        {
            get => _shared.Length > 0 ? _shared[0] : null;
            set => sharedMaterials = new[] { value };
        }

        public Material[] sharedMaterials
        {
            get => (Material[])_shared.Clone();
            set
            {
                _shared = value != null ? (Material[])value.Clone() : new Material[0];
                _instanced = false;
            }
        }

        // As Unity: the first read gives this renderer its own copies of its shared materials.
        public Material material
        {
            get => materials.Length > 0 ? _shared[0] : null;
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    for (int i = 0; i < _shared.Length; i++)
                    {
                        if (_shared[i] != null)
                            _shared[i] = new Material(_shared[i]) { name = _shared[i].name + " (Instance)" };
                    }
                    _instanced = true;
                }
                return (Material[])_shared.Clone();
            }
            set => sharedMaterials = value;
        }
    }
}
