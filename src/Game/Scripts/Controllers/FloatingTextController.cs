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

        private void ShowShufflingText(int obj = 0)
        {
            GameObject comboText = Instantiate(_shufflingTextPrefab, _comboTextParent);
            comboText.GetComponent<ShufflingFloatingText>().Setup("打乱");
        }

        private void ShowMultiplyText()
        {
            GameObject multiplyText = Instantiate(_multiplyTextPrefab, _comboTextParent);
            multiplyText.GetComponent<MultiplierFloatingText>().Setup("双倍收益");
        }

        private void ShowComboText(int comboNumber = 0)
        {
            GameObject comboText = Instantiate(_comboTextPrefab, _comboTextParent);
            comboText.GetComponent<ComboFloatingText>().Setup($"  {comboNumber} 连击");
        }

        private void ShowPointsText(MergeData mergeData)
        {
            int starCount = Singleton<GameConfig>.Instance.MaxStarParticleCount;
            var minMaxPowerPair = GameController.Instance.GetCurrentPowerBounds();

            Vector3 pointVector = mainCamera.WorldToScreenPoint(mergeData.MergePoint);

            int perStarPoints = (int) (double) mergeData.PointsGained + 1 - minMaxPowerPair.minValue;
            perStarPoints = perStarPoints <= starCount ? perStarPoints : starCount;
            for (int i = 0; i < perStarPoints; i++)
            {
                GameObject star = _floatingStarPrefab.Spawn(_floatingStarParent);
                FloatingStar fs = star.GetComponent<FloatingStar>();
                fs.transform.position = pointVector;
                fs.Setup(_starTarget.transform, mainCamera);
            }
        }
    }
}
