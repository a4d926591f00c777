/*
 * One medal in the strip. It shows its icon, is blackened while the player's rank is below it, and
 * shows a hint only when it is exactly the next rank. Set must run before UpdateValues or Animate
 * give meaningful results.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Rank = Assets.Game.Scripts.Enums.Rank;


namespace Game.Scripts.UI.Elements
{
    public class MedalElement : MonoBehaviour
    {
        #region Fields

        [SerializeField] private Image _icon;
        [SerializeField] private Transform _blackenContainer;
        [SerializeField] private Transform _hintContainer;
        [SerializeField] private TextMeshProUGUI _hintText;

        private bool _isNext;
        private Rank _rank;
        private MedalData _data;

        #endregion

        #region Implementation
        
        public void Set(Rank rank)
        {
            _rank = rank;
            _hintContainer.gameObject.SetActive(false);
            _data = SingletonBehaviour<MedalController>.Instance.GetMedalDataByRank(rank);
            _icon.sprite = _data.Icon;
            UpdateValues();
            // After the first replacement the token is gone, so later Set calls keep the first
            // inserted text.
            _hintText.text = _hintText.text.Replace("{PlaceHolder}", _data.PlaceHolderText);
        }

        public void Animate(bool state)
        {
            if (!_isNext) return;
            
            _hintContainer.gameObject.SetActive(state);
        }

        public void UpdateValues()
        {
            _blackenContainer.gameObject.SetActive(PlayerData.Rank < _rank);
            // For example, player rank 2 and medal rank 3 differ by 1, so this medal is next.
            // Medal rank 4 differs by 2 and is not.
            _isNext = (int) _rank - (int) PlayerData.Rank == 1;
        }
        #endregion
    }
}
