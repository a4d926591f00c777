/*
 * Shows the player's level in two labels, a centred one and a side one, and only one of them is
 * visible at a time. Level-up events rewrite both texts. The start of a multiplier switches to the
 * side label, and its end switches back. Start fills in the first level once data has loaded and a
 * fixed update has passed.
 */
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using RocketCoroutine;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.Scripts.Behaviours
{
    public class LevelTextBehaviour : MonoBehaviour
    {
        [SerializeField] private Text _sideLevelText;
        [SerializeField] private Text _centerText;

        private void OnEnable()
        {
            LevelBarBehaviour.LevelBarFilled += ChangeLevelText;
            MultiplierController.OnMultiplierStarted += OnMultiplierStarted;
            MultiplierController.OnMultiplierEnded += OnMultiplierEnded;
        }

        void Start()
        {
            GameController.Instance.DoAfterDataLoaded(delegate
                {
                    CoroutineController.DoAfterFixedUpdate(delegate
                    {
                        ChangeLevelText(PlayerData.PlayerLevel);
                        // If a multiplier is already running, visibility is left as it is, and the
                        // multiplier's end event reveals the centre label later.
                        if (!MultiplierController.Instance.IsTimerActive)
                            ToggleCenterText(true);
                    }, null, true);
                }
            );
        }

        private void OnDisable()
        {
            LevelBarBehaviour.LevelBarFilled -= ChangeLevelText;
            MultiplierController.OnMultiplierStarted -= OnMultiplierStarted;
            MultiplierController.OnMultiplierEnded -= OnMultiplierEnded;
        }

        private void ToggleCenterText(bool active)
        {
            // Toggles the parent objects rather than the Text components, so each label's whole
            // container shows or hides together.
            _centerText.transform.parent.gameObject.SetActive(active);
            _sideLevelText.transform.parent.gameObject.SetActive(!active);
        }

        private void ChangeLevelText(int currentLevelLabel)
        {
            // Both labels always get the same text, so whichever one is visible shows the current
            // level.
            _sideLevelText.text = $"等级 {currentLevelLabel}";
            _centerText.text = $"等级 {currentLevelLabel}";
        }

        private void OnMultiplierEnded()
        {
            ToggleCenterText(true);
        }

        private void OnMultiplierStarted()
        {
            ToggleCenterText(false);
        }
    }
}
