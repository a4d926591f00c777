/*
 * Runs the throwing tutorial only while PlayerData marks it active: it shows the tutorial hand,
 * and on the first ball thrown it hides the hand and clears the flag, so later Awakes skip the
 * tutorial.
 */
using Assets.Game.Scripts.Behaviours;
using Game.Scripts.Behaviours;
using Game.Scripts.Models;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public class TutorialController : MonoBehaviour
    {
        [SerializeField] private TutorialHandBehaviour _hand;

        private void Awake()
        {
            if (PlayerData.IsTutorial)
            {
                ThrowingBallBehaviour.BallThrown += OnBallThrown;
                _hand.OnTutorialStart();
            }
        }

        private void OnBallThrown(BallBehaviour ball, float angle)
        {
            _hand.OnTutorialFinish();
            PlayerData.IsTutorial = false;
        }

        private void OnDestroy()
        {
            // This also runs when the tutorial never subscribed, which C# events allow without
            // error.
            ThrowingBallBehaviour.BallThrown -= OnBallThrown;
        }
    }
}
