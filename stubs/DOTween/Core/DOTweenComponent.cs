// Stand-in for DOTween (DG.Tweening.Core): the hidden behaviour whose frame messages advance the tweens.
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            // No global time scale multiplies these deltas, unlike DOTween's DOTween.timeScale.
            TweenManager.Update(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void LateUpdate()
        {
            TweenManager.Update(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void FixedUpdate()
        {
            TweenManager.Update(UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
        }

        private void OnDestroy()
        {
            TweenManager.Clear(this);
        }
    }
}
