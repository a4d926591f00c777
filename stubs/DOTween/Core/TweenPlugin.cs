// Stand-in for DOTween (DG.Tweening.Core): the maths of one value type (unclamped lerp, add for relative, distance for speed).
using System;

namespace DG.Tweening.Core
{
    internal sealed class TweenPlugin<T>
    {
        public readonly Func<T, T, float, T> Lerp;
        public readonly Func<T, T, T> Add;
        public readonly Func<T, T, float> Distance;

        public TweenPlugin(Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, float> distance)
        {
            Lerp = lerp;
            Add = add;
            Distance = distance;
        }
    }
}
