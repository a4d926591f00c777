/*
 * Styles a leaderboard tab toggle and broadcasts its state. When on, it shows the active
 * background with opaque 40-point text; when off, it hides the background and uses
 * half-transparent 35-point text. It then raises Clicked with itself and the state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Views.Elements
{
    public class LeaderboardToggleElement : MonoBehaviour
    {
        public static event Action<LeaderboardToggleElement, bool> Clicked;

        [SerializeField] private GameObject _activeBackGround;
        [SerializeField] private Text _activeText;
        [SerializeField] private Toggle _toggle;
        
        private Color _currentColorCache = Color.white;

        private void Start()
        {
            // Only the alpha of this cached colour is changed later, so the text keeps its
            // inspector colour.
            _currentColorCache = _activeText.color;
        }

        public void ToggleClicked()
        {
            _activeBackGround.SetActive(_toggle.isOn);

            if (_toggle.isOn)
            {
                _currentColorCache.a = 1f;
                _activeText.color = _currentColorCache;
                _activeText.fontSize = 40;
            }
            else
            {
                _currentColorCache.a = .5f;
                _activeText.color = _currentColorCache;
                _activeText.fontSize = 35;
            }
            
            Clicked?.Invoke(this, _toggle.isOn);
        }
    }
}
