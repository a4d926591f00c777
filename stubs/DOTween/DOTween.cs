// Stand-in for DOTween (DG.Tweening): generic tweens and control by target.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(getter, setter, endValue, duration, TweenPlugins.Int);
        }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, TweenPlugins.Float);
        }

        /// <summary>
        /// Here the alpha is tweened through a float tweener, whereas DOTween's ToAlpha returns a
        /// Color tweener that changes only the alpha.
        /// </summary>
        public static TweenerCore<float> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(() => getter().a, a =>
            {
                var color = getter();
                color.a = a;
                setter(color);
            }, endValue, duration, TweenPlugins.Float);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            var tweens = TweenManager.FindByTarget(targetOrId);
            foreach (var tween in tweens)
            {
                tween.Kill(complete);
            }

            return tweens.Count;
        }

        public static bool IsTweening(object targetOrId)
        {
            foreach (var tween in TweenManager.FindByTarget(targetOrId))
            {
                if (!tween.IsComplete)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
