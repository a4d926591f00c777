/*
 * A level object that announces itself through static events: Instantiated is raised with the
 * level after a fixed update following Awake, and Destroyed is raised when the level is destroyed.
 * It also exposes its ball sorting controller.
 */
using System;
using RocketCoroutine;
using DG.Tweening;
using RalriNex.Packages.LevelSystem;
using UnityEngine;
using UnityEngine.UI;
using Game.Scripts.Controllers;

namespace Game.Scripts.Behaviours
{
    public class LevelBehaviour : LevelBaseBehaviour
    {
        public static event Action<LevelBehaviour> Instantiated;
        public static event Action Destroyed;

        [SerializeField] private BallSortingController _ballSortingController;
        public BallSortingController BallSortingController => _ballSortingController;

        protected virtual void Awake()
        {
            // Listeners receive the level one fixed update after Awake rather than during it.
            CoroutineController.DoAfterFixedUpdate(() => Instantiated?.Invoke(this), null, true);
        }

        protected void OnDestroy()
        {
            Destroyed?.Invoke();
        }
    }
}
