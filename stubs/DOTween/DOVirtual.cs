// Stand-in for DOTween (DG.Tweening): tween maths without a tween.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage);
        }
    }
}
