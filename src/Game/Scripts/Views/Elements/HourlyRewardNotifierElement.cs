/*
 * Shows or hides an icon to match the hourly reward's claimable state. The icon starts hidden,
 * then follows each HourlyRewardStateChanged broadcast until the object is destroyed.
 */
using UnityEngine;

namespace Game.Scripts.Views.Elements
{
    public class HourlyRewardNotifierElement : MonoBehaviour
    {
        [SerializeField] private GameObject _icon;

        private void Awake()
        {
            HourlyRewardElement.HourlyRewardStateChanged += OnRewardStateChanged;
            OnRewardStateChanged(false);
        }

        private void OnDestroy()
        {
            HourlyRewardElement.HourlyRewardStateChanged -= OnRewardStateChanged;
        }

        private void OnRewardStateChanged(bool hasReward)
        {
            _icon.SetActive(hasReward);
        }
    }
}
