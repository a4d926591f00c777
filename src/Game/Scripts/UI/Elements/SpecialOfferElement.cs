/*
 * Shows the special offer countdown while the shop's offer timer is running. It subscribes to the
 * shop controller's timer state event only after game data has loaded. It unsubscribes on disable
 * and on destroy if the shop controller still exists. Each LateUpdate copies the controller's
 * formatted time string into the label.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using TMPro;
using UnityEngine;

namespace Game.Scripts.UI.Elements
{
    public class SpecialOfferElement : MonoBehaviour
    {
        [SerializeField] private TMP_Text _timerText;
        private bool _timerActive = true;
        private void OnEnable()
        {
            SingletonBehaviour<GameController>.Instance.DoAfterDataLoaded(() =>
            {
                SingletonBehaviour<ShopController>.Instance.OnSpecialOfferTimerStateChanged += OnTimerStateChanged;
            });
        }

        private void OnDisable()
        {
            if(SingletonBehaviour<ShopController>.Instance)
                SingletonBehaviour<ShopController>.Instance.OnSpecialOfferTimerStateChanged -= OnTimerStateChanged;
        }

        private void OnDestroy()
        {
            if(SingletonBehaviour<ShopController>.Instance)
                SingletonBehaviour<ShopController>.Instance.OnSpecialOfferTimerStateChanged -= OnTimerStateChanged;
        }

        private void OnTimerStateChanged(Enums.TimerState state)
        {
            var isActive = state == Enums.TimerState.Running; 
            _timerActive = isActive;
            _timerText.transform.parent.gameObject.SetActive(isActive);
        }

        private void LateUpdate()
        {
            if (!_timerActive) return;
            // The mspace tag makes TextMeshPro draw every character at a fixed width, so the text
            // does not jitter as the digits change.
            _timerText.text = "<mspace=11>"+ SingletonBehaviour<ShopController>.Instance.specialOfferTimeDiffAsString;
        }
    }
}
