// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Rectangle kept as position and signed size.
    /// </summary>
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        private float _x;
        private float _y;
        private float _width;
        private float _height;

        public Rect(float x, float y, float width, float height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public float x { get => _x; set => _x = value; }
        public float y { get => _y; set => _y = value; }
        public float width { get => _width; set => _width = value; }
        public float height { get => _height; set => _height = value; }
        public Vector2 size { get => new Vector2(_width, _height); set { _width = value.x; _height = value.y; } }
        public Vector2 min => new Vector2(xMin, yMin);
        /// <summary>
        /// A negative width flips the ends here: Rect(10, 0, -4, 0) gives xMin 6 and xMax 10, while
        /// Unity's xMin returns x and xMax x + width.
        /// </summary>
        public float xMin => Math.Min(_x, _x + _width);
        public float yMin => Math.Min(_y, _y + _height);
        public float xMax => Math.Max(_x, _x + _width);
        public float yMax => Math.Max(_y, _y + _height);

        public static bool operator ==(Rect a, Rect b) => a._x == b._x && a._y == b._y && a._width == b._width && a._height == b._height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);

        public bool Equals(Rect other) => this == other;
        public override bool Equals(object other) => other is Rect r && this == r;
        public override int GetHashCode() => _x.GetHashCode() ^ (_width.GetHashCode() << 2) ^ (_y.GetHashCode() >> 2) ^ (_height.GetHashCode() >> 1);
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height);
    }
}
