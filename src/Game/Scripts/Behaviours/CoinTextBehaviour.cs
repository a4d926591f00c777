/*
 * Displays the player's coin count and animates it toward each new amount, and hides itself after
 * data loads if the shop is disabled. While enabled, it listens for coin changes and new levels,
 * and reads the stored amount from PlayerData only after loading has finished.
 */
using Game.Scripts.Models;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using RalriNex.Extensions;
using RalriNex.Packages.LevelSystem;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Behaviours
{
    public class CoinTextBehaviour : MonoBehaviour
    {
        [SerializeField] private Text _coinText;

        private int _currentCoinAmount;

        private void Start()
        {
            SingletonBehaviour<GameController>.Instance.DoAfterDataLoaded(DecideToClose);
        }

        private void DecideToClose()
        {
            if (Singleton<GameConfig>.Instance.ShopEnabled)
                return;
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            PlayerData.CoinAmountChanged += UpdateCoin;
            LevelBehaviour.Instantiated += OnLevelStarted;
            
            SingletonBehaviour<GameController>.Instance.DoAfterDataLoaded(() =>
            {
                UpdateCoin(PlayerData.CoinAmount);
            });
        }

        private void OnDisable()
        {
            PlayerData.CoinAmountChanged -= UpdateCoin;
            LevelBehaviour.Instantiated -= OnLevelStarted;
        }

        private void OnLevelStarted(LevelBaseBehaviour level)
        {
            // Each new level re-reads the coin amount rather than waiting for a change event.
            SingletonBehaviour<GameController>.Instance.DoAfterDataLoaded(() =>
            {
                UpdateCoin(PlayerData.CoinAmount);
            });
        }

        public void UpdateCoin(int? newValue)
        {
            // The count starts from the last completed amount, so a call made during a running
            // tween also starts from that older value; a null value does nothing.
            var coinCounter = _currentCoinAmount;
            if (newValue != null)
                DOTween.To(
                        () => coinCounter,
                        (i) => coinCounter = i,
                        (int) newValue,
                        1)
                    .OnUpdate(() =>
                    {
                        // Each tween step over one second rewrites the text through KiloFormat.
                        _coinText.text = coinCounter.KiloFormat();
                    })
                    .OnComplete(() =>
                    {
                        // On completion, the saved amount is read again from PlayerData rather
                        // than taken from newValue.
                        _currentCoinAmount = PlayerData.CoinAmount;
                    });
        }
    }
}
