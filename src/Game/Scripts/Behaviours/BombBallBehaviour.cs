/*
 * A bomb ball that, on reaching its target, hides both itself and the target instead of merging,
 * and spawns particles chosen by the target's Number. Its Number is a plain auto-property, so
 * setting it changes no label or color.
 */
using System;
using Game.Scripts.Enums;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Game.Scripts.Behaviours
{
    public class BombBallBehaviour : BallBehaviour
    {
        private BallBehaviour _targetBall;
        public override EBallType ballType => EBallType.Bomb;
        public override int Number { get; set; }

        public override void MergeTo(BallBehaviour target, Action<BallBehaviour> onComplete = null)
        {
            Move(target.transform.position, () =>
            {
                // The target is stored before Explode so the particle choice uses the target's
                // number.
                _targetBall = target;
                Explode();
                target.Explode();
                onComplete?.Invoke(target);
            });
        }

        public override void Explode()
        {
            transform.DOKill();
            // Without a stored target, as when Explode is called directly, the first particle
            // prefab is used; DOKill stops tweens still running on this transform.
            var index = _targetBall ? _targetBall.Number - 1 : 0;
            var particle = Instantiate(_ballParticles[index % _ballParticles.Count]);
            particle.transform.position = transform.position + new Vector3(0, 1, 0);
            gameObject.SetActive(false);
        }
    }
}
