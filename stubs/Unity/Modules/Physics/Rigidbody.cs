// Stand-in for the Unity engine (UnityEngine physics module): holds values, simulates nothing; see README.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] private float _mass = 1f;
        [SerializeField] private bool _isKinematic;
        [SerializeField] private bool _useGravity = true;
        [SerializeField] private RigidbodyConstraints _constraints;
        private Vector3 _velocity;

        public bool isKinematic
        {
            get => _isKinematic;
            set => _isKinematic = value;
        }

        public bool useGravity
        {
            get => _useGravity;
            set => _useGravity = value;
        }

        public RigidbodyConstraints constraints
        {
            get => _constraints;
            set => _constraints = value;
        }

        public Vector3 velocity
        {
            get => _velocity;
            set => _velocity = value;
        }

        public float maxAngularVelocity { get; set; } = 7f;

        /// <summary>
        /// Keeps no sleeping state, unlike Unity, where a body put to sleep stays asleep until
        /// something wakes it; this only zeroes the stored velocity.
        /// </summary>
        public void Sleep()
        {
            _velocity = Vector3.zero;
        }

        // Impulses and velocity changes act at once; continuous forces as over one fixed step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (_isKinematic)
                return;
            bool massless = mode == ForceMode.VelocityChange || mode == ForceMode.Acceleration;
            bool continuous = mode == ForceMode.Force || mode == ForceMode.Acceleration;
            _velocity += force * ((massless ? 1f : 1f / _mass) * (continuous ? Time.fixedDeltaTime : 1f));
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 offset = transform.position - from;
            float distance = Vector3.Distance(transform.position, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
                return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(offset.normalized * (explosionForce * falloff), mode);
        }
    }
}
