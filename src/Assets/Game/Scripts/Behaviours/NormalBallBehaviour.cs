/*
 * A ball that only reports its type as Normal and keeps everything else from BallBehaviour.
 */
using Game.Scripts.Behaviours;
using Game.Scripts.Enums;

namespace Assets.Game.Scripts.Behaviours
{
    public class NormalBallBehaviour : BallBehaviour
    {
        public override EBallType ballType => EBallType.Normal;
    }
}
