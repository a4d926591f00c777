/*
 * Shows the player's current score multiplier and, while a timed multiplier runs, its remaining
 * time. Multiplier changes come from a PlayerData event. The multiplier controller's start and end
 * events toggle the timer panel, and Update then polls the controller's timer each frame while it
 * is active. Start pushes the current multiplier once, after data has loaded and a fixed update
 * has passed, so the label is right before any change event arrives.
 */
using System;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using RocketCoroutine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Elements
{
    public class ScoreMultiplierElement : MonoBehaviour
    {
        [SerializeField] private Text _timerText;
        [SerializeField] private Text _multiplierText;
        private bool _isTimerActive = false;
        private void Start()
        {
            SingletonBehaviour<GameController>.Instance.DoAfterDataLoaded(
                () => CoroutineController.DoAfterFixedUpdate(() =>
                {
                    OnCurrentMultiplierChanged(PlayerData.CurrentMultiplier);
                }, null, true));
        }

        private void OnEnable()
        {
            PlayerData.CurrentMultiplierChanged += OnCurrentMultiplierChanged;
            MultiplierController.OnMultiplierStarted += TimerChanged;
            MultiplierController.OnMultiplierEnded += TimerChanged;
        }

        private void OnDisable()
        {
            PlayerData.CurrentMultiplierChanged -= OnCurrentMultiplierChanged;
            MultiplierController.OnMultiplierStarted -= TimerChanged;
            MultiplierController.OnMultiplierEnded -= TimerChanged;
        }

        private void Update()
        {
            if (!_isTimerActive) return;

            UpdateTimerText(SingletonBehaviour<MultiplierController>.Instance.timer);
        }

        public void UpdateTimerText(TimeSpan remaining)
        {
            // Only the minutes and seconds parts are shown, so a span of 1 h 2 min 5 s reads
            // 02:05.
            _timerText.text = $"{remaining.Minutes:00}:{remaining.Seconds:00}";
        }

        private void ToggleTimerDisplay(bool activate)
        {
            _timerText.gameObject.transform.parent.gameObject.SetActive(activate);
        }

        private void OnCurrentMultiplierChanged(int multiplier)
        {
            _multiplierText.text = $"X{multiplier}";
            // The label's parent is shown only for multipliers above 1, so X2 is visible and X1 is
            // hidden.
            if (multiplier > 1)
            {
                _multiplierText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                _multiplierText.transform.parent.gameObject.SetActive(false);
            }
        }

        private void TimerChanged()
        {
            _isTimerActive = SingletonBehaviour<MultiplierController>.Instance.IsTimerActive;
            ToggleTimerDisplay(_isTimerActive);
        }
    }
}
