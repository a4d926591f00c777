/*
 * Spawns floating feedback in response to combo, points, multiplier and shuffle events: fixed
 * labels under the combo text parent, and pooled stars that start at a merge point's screen
 * position and are set up to fly toward the star target. Subscriptions are made in OnEnable and
 * removed in OnDisable, and ScoreController.Instance is dereferenced at both times, so it must
 * exist then.
 */
using Assets.Game.Scripts.Models;
using Game.Scripts.Models;
using Game.Scripts.UI.Elements;
using RalriNex.Packages.PanObjectPool;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public class FloatingTextController : MonoBehaviour
    {
        [SerializeField]
        private GameObject _comboTextPrefab;
        [SerializeField]
        private GameObject _floatingStarPrefab;
        [SerializeField]
        private GameObject _multiplyTextPrefab;
        [SerializeField]
        private GameObject _starTarget;
        [SerializeField]
        private GameObject _shufflingTextPrefab;

        [SerializeField]
        private Transform _comboTextParent;
        [SerializeField]
        private Transform _floatingStarParent;

        private Camera mainCamera => Camera.main;

        private void OnEnable()
        {
            ScoreController.OnComboMerge += ShowComboText;
            ScoreController.Instance.OnPointsGained += ShowPointsText;
            MultiplierController.OnMultiplierStarted += ShowMultiplyText;
            ShuffleController.OnShuffleStarted += ShowShufflingText;
        }

        private void OnDisable()
        {
            ScoreController.OnComboMerge -= ShowComboText;
            ScoreController.Instance.OnPointsGained -= ShowPointsText;
            MultiplierController.OnMultiplierStarted -= ShowMultiplyText;
            ShuffleController.OnShuffleStarted -= ShowShufflingText;
        }

        /// <summary>
        /// The shuffle amount is ignored; every shuffle shows the same label.
        /// </summary>
        private void ShowShufflingText(int shuffleAmount = 0)
        {
            GameObject shufflingText = Instantiate(_shufflingTextPrefab, _comboTextParent);
            shufflingText.GetComponent<ShufflingFloatingText>().Setup("打乱");
        }

        private void ShowMultiplyText()
        {
            GameObject multiplyText = Instantiate(_multiplyTextPrefab, _comboTextParent);
            multiplyText.GetComponent<MultiplierFloatingText>().Setup("双倍收益");
        }

        /// <summary>
        /// The combo count is written into the label text.
        /// </summary>
        private void ShowComboText(int comboNumber = 0)
        {
            GameObject comboText = Instantiate(_comboTextPrefab, _comboTextParent);
            comboText.GetComponent<ComboFloatingText>().Setup($"  {comboNumber} 连击");
        }

        /// <summary>
        /// Spawns one star per point above the current minimum power, capped by config.
        /// </summary>
        private void ShowPointsText(MergeData mergeData)
        {
            int starCount = Singleton<GameConfig>.Instance.MaxStarParticleCount;
            var minMaxPowerPair = GameController.Instance.GetCurrentPowerBounds();

            Vector3 pointVector = mainCamera.WorldToScreenPoint(mergeData.MergePoint);

            // Example: with minimum 2 and 5 points gained, 5 + 1 - 2 = 4 stars; with a cap of 3
            // only 3 spawn; at minimum - 1 points or fewer the count is zero or negative and none
            // spawn.
            int starAmount = (int) (double) mergeData.PointsGained + 1 - minMaxPowerPair.minValue;
            starAmount = starAmount <= starCount ? starAmount : starCount;
            for (int i = 0; i < starAmount; i++)
            {
                // Stars come from an object pool and are placed at the screen coordinates of the
                // merge point.
                GameObject star = _floatingStarPrefab.Spawn(_floatingStarParent);
                FloatingStar floatingStar = star.GetComponent<FloatingStar>();
                floatingStar.transform.position = pointVector;
                floatingStar.Setup(_starTarget.transform, mainCamera);
            }
        }
    }
}
