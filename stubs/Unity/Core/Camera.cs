// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
namespace UnityEngine
{
    // A plain projection over the whole screen; the camera looks along its transform's forward (+z).
    public sealed class Camera : Behaviour
    {
        private float _aspect = -1f;

        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>
        /// Setting a target texture changes nothing here: the screen conversions below keep using
        /// Screen.width and Screen.height, whereas Unity maps screen points to the target texture's
        /// pixel size.
        /// </summary>
        public RenderTexture targetTexture { get; set; }

        public float aspect
        {
            get => _aspect > 0f ? _aspect : (float)Screen.width / Screen.height;
            set => _aspect = value;
        }

        private Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (halfH == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / (halfH * aspect) * 0.5f + 0.5f, local.y / halfH * 0.5f + 0.5f, local.z);
        }

        private Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3((position.x - 0.5f) * 2f * halfH * aspect, (position.y - 0.5f) * 2f * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);

        private Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            var direction = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, direction);
        }
    }
}
