// Stand-in for DOTween (DG.Tweening): coroutine yield instructions that wait on a tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            private readonly Tween _tween;

            public WaitForCompletion(Tween tween)
            {
                _tween = tween;
            }

            public override bool keepWaiting => _tween.Active && !_tween.IsComplete;
        }
    }
}
