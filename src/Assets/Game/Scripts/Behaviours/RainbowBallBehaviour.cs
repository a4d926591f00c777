/*
 * A rainbow ball that can merge into any target. It moves onto the target, bursts with a particle
 * chosen by the target's number, takes that number and hides itself.
 */
using DG.Tweening;
using Game.Scripts.Behaviours;
using Game.Scripts.Enums;
using UnityEngine;

namespace Assets.Game.Scripts.Behaviours
{
    public class RainbowBallBehaviour : BallBehaviour
    {
        private BallBehaviour _targetBall;
        public override EBallType ballType => EBallType.Rainbow;

        public override int Number { get; set; }


        public override void Explode()
        {
            transform.DOKill();
            // The particle index follows the target's number, wrapped by the list size. For
            // example, number 5 with 4 particles gives 4 % 4 = 0. Without a target, the first
            // particle is used.
            var index = _targetBall ? _targetBall.Number - 1 : 0;
            var particle = Instantiate(_ballParticles[index % _ballParticles.Count]);
            particle.transform.position = transform.position + new Vector3(0, 1, 0);
            gameObject.SetActive(false);
        }

        public override void MergeTo(BallBehaviour target, System.Action<BallBehaviour> onComplete = null)
        {
            Move(target.transform.position, () =>
            {
                // _targetBall must be set before Explode so that the burst uses the target's
                // particle.
                _targetBall = target;
                Explode();
                Number = target.Number;
                target.AfterMerge();
                onComplete?.Invoke(this);
            });
        }
    }
}
