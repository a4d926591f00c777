// Stand-in for DOTween's UI module (DG.Tweening): shortcuts on RectTransform, UI graphics and ScrollRect.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>
        /// These position and size shortcuts take no snapping flag, unlike DOTween's, which can
        /// round the tweened values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.On(target, new TweenerCore<Vector2>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, TweenPlugins.Vector2));
        }

        public static TweenerCore<float> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.On(target, new TweenerCore<float>(() => target.anchoredPosition.y, y =>
            {
                var position = target.anchoredPosition;
                position.y = y;
                target.anchoredPosition = position;
            }, endValue, duration, TweenPlugins.Float));
        }

        public static TweenerCore<Vector2> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.On(target, new TweenerCore<Vector2>(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, TweenPlugins.Vector2));
        }

        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
        {
            return ShortcutExtensions.On(target, new TweenerCore<Color>(() => target.color, c => target.color = c, endValue, duration, TweenPlugins.Color));
        }

        public static TweenerCore<float> DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.On(target, DOTween.ToAlpha(() => target.color, c => target.color = c, endValue, duration));
        }

        public static TweenerCore<float> DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = System.Math.Clamp(endValue, 0f, 1f);
            return ShortcutExtensions.On(target, new TweenerCore<float>(() => target.fillAmount, f => target.fillAmount = f, endValue, duration, TweenPlugins.Float));
        }

        public static TweenerCore<float> DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration)
        {
            return ShortcutExtensions.On(target, new TweenerCore<float>(() => target.horizontalNormalizedPosition, f => target.horizontalNormalizedPosition = f, endValue, duration, TweenPlugins.Float));
        }
    }
}
