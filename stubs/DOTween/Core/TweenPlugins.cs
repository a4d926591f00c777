// Stand-in for DOTween (DG.Tweening.Core): the value types the tweens drive.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenPlugins
    {
        public static readonly TweenPlugin<float> Float = new TweenPlugin<float>(
            (a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => Math.Abs(b - a));

        public static readonly TweenPlugin<int> Int = new TweenPlugin<int>(
            (a, b, t) => (int) Math.Round(a + (b - a) * (double) t), (a, b) => a + b, (a, b) => Math.Abs(b - a));

        public static readonly TweenPlugin<Vector2> Vector2 = new TweenPlugin<Vector2>(
            (a, b, t) => new UnityEngine.Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t),
            (a, b) => new UnityEngine.Vector2(a.x + b.x, a.y + b.y),
            (a, b) => (float) Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y)));

        public static readonly TweenPlugin<Vector3> Vector3 = new TweenPlugin<Vector3>(
            (a, b, t) => new UnityEngine.Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t),
            (a, b) => new UnityEngine.Vector3(a.x + b.x, a.y + b.y, a.z + b.z),
            (a, b) => (float) Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z)));

        public static readonly TweenPlugin<Color> Color = new TweenPlugin<Color>(
            (a, b, t) => new UnityEngine.Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
            (a, b) => new UnityEngine.Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
            (a, b) => (float) Math.Sqrt((b.r - a.r) * (b.r - a.r) + (b.g - a.g) * (b.g - a.g) + (b.b - a.b) * (b.b - a.b) + (b.a - a.a) * (b.a - a.a)));
    }
}
