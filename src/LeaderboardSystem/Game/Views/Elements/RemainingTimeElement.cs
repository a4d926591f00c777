/*
 * Shows a countdown to an expiry date, recomputed every frame against the game's server clock,
 * with an optional Chinese "remaining" prefix built on enable. With a day or more left it shows
 * days and hours; with an hour or more left, HH:MM:SS; otherwise MM:SS.
 */
using System;
using Game.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace LeaderboardSystem.Game.Views.Elements
{
    public class RemainingTimeElement : MonoBehaviour
    {
        [SerializeField]
        private Text _text;
        
        [SerializeField]
        private bool _showRemainingText;
        
        private DateTime _expireDate;

        private string _remainingTimeText;
        
        public void Initialize(DateTime expireDate)
        {
            // If the object was inactive, activating it runs OnEnable, which rebuilds the prefix.
            _expireDate = expireDate;
            gameObject.SetActive(true);
        }

        private void OnEnable()
        {
            _remainingTimeText = "";
            if (_showRemainingText)
            {
                _remainingTimeText = "剩余: ";
            }
        }

        private void OnDisable()
        {
            _remainingTimeText = "";
        }

        private void Update()
        {
            var timeSpan = _expireDate.Subtract(GameController.Instance.ServerTimeNow);
            
            // Example: 1 day and 3 hours left gives "1 天 3 小时".
            if (timeSpan.Days > 0)
            {
                _text.text = _remainingTimeText + string.Format("{0} 天 {1} 小时", timeSpan.Days, timeSpan.Hours);
            }
            else if (timeSpan.Hours > 0)
            {
                _text.text = _remainingTimeText + string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else if (timeSpan.Minutes > 0)
            {
                _text.text = _remainingTimeText + string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
            }
            else
            {
                // Under a minute, minutes is 0, so this shows 00:SS, the same format as the branch
                // above.
                _text.text = _remainingTimeText + string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
            }

        }
    }
}
