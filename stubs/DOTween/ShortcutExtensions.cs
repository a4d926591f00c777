// Stand-in for DOTween (DG.Tweening): tween shortcuts on Transform and Material; the component or material is the target.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOMove, DOLocalMove and DOLocalMoveY take no snapping flag here, unlike DOTween's
        /// versions, which can round values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, new TweenerCore<Vector3>(() => target.position, v => target.position = v, endValue, duration, TweenPlugins.Vector3));
        }

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, new TweenerCore<Vector3>(() => target.localPosition, v => target.localPosition = v, endValue, duration, TweenPlugins.Vector3));
        }

        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return On(target, new TweenerCore<float>(() => target.localPosition.y, y =>
            {
                var position = target.localPosition;
                position.y = y;
                target.localPosition = position;
            }, endValue, duration, TweenPlugins.Float));
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, new TweenerCore<Vector3>(() => target.localScale, v => target.localScale = v, endValue, duration, TweenPlugins.Vector3));
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tween = On(target, new TweenerCore<Vector3>(() => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, TweenPlugins.Vector3));
            if (mode == RotateMode.Fast)
            {
                tween.FixEndValue = (start, end) => new Vector3(Shortest(start.x, end.x), Shortest(start.y, end.y), Shortest(start.z, end.z));
            }

            return tween;
        }

        public static TweenerCore<Color> DOColor(this Material target, Color endValue, float duration)
        {
            return On(target, new TweenerCore<Color>(() => target.color, c => target.color = c, endValue, duration, TweenPlugins.Color));
        }

        public static TweenerCore<float> DOFloat(this Material target, float endValue, string property, float duration)
        {
            return On(target, new TweenerCore<float>(() => target.GetFloat(property), f => target.SetFloat(property, f), endValue, duration, TweenPlugins.Float));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        internal static TweenerCore<T> On<T>(object target, TweenerCore<T> tween)
        {
            tween.Target = target;
            return tween;
        }

        private static float Shortest(float start, float end)
        {
            var delta = (end - start) % 360;
            if (delta > 180)
            {
                delta -= 360;
            }
            else if (delta < -180)
            {
                delta += 360;
            }

            return start + delta;
        }
    }
}
