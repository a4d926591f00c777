// Stand-in for DOTween (DG.Tweening): chained settings and callbacks of a tween.
namespace DG.Tweening
{
    /// <summary>
    /// SetId, SetAutoKill and SetTarget are not offered here, unlike in DOTween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.Ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.Loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.LoopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.IsRelative = isRelative;
            return t;
        }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.IsSpeedBased = isSpeedBased;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.IsIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            t.UpdateType = updateType;
            t.IsIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnStartCallback = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnUpdateCallback = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnCompleteCallback = action;
            return t;
        }

        // Called each time a loop ends, the last one too (before OnComplete).
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnStepCompleteCallback = action;
            return t;
        }
    }
}
