// Stand-in for DOTween (DG.Tweening.Core): ease curves (the usual In/Out/InOut families) over t in 0..1.
using System;

namespace DG.Tweening.Core
{
    internal static class EaseManager
    {
        /// <summary>
        /// This overshoot is fixed; DOTween lets SetEase pass another overshoot value.
        /// </summary>
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            // Unset always becomes OutQuad here, whereas DOTween uses DOTween.defaultEaseType,
            // which can be changed and starts as OutQuad.
            if (ease == Ease.Unset)
            {
                ease = Ease.OutQuad;
            }

            if (ease == Ease.Linear)
            {
                return t;
            }

            var family = ((int) ease - (int) Ease.InSine) / 3;
            switch (((int) ease - (int) Ease.InSine) % 3)
            {
                case 0:
                    return In(family, t);
                case 1:
                    return 1 - In(family, 1 - t);
                default:
                    return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        private static float In(int family, float t)
        {
            switch (family)
            {
                case 0:
                    return 1 - (float) Math.Cos(t * Math.PI / 2);
                case 1:
                    return t * t;
                case 2:
                    return t * t * t;
                case 3:
                    return t * t * t * t;
                case 4:
                    return t * t * t * t * t;
                case 5:
                    return t <= 0 ? 0 : (float) Math.Pow(2, 10 * t - 10);
                case 6:
                    return 1 - (float) Math.Sqrt(Math.Max(0, 1 - t * t));
                case 7:
                    return t <= 0 ? 0 : t >= 1 ? 1 : -(float) (Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * 2 * Math.PI / 3));
                case 8:
                    return (BackOvershoot + 1) * t * t * t - BackOvershoot * t * t;
                default:
                    return 1 - OutBounce(1 - t);
            }
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1 / d)
            {
                return n * t * t;
            }

            if (t < 2 / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }

            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }

            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
