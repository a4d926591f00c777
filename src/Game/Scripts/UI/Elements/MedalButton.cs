/*
 * A button showing the player's current medal, covered by a blackening overlay while the rank is
 * not above zero. A click shrinks and hides it, then raises Clicked with a callback that re-shows
 * and regrows it, so the listener decides when the button returns. It refreshes on every
 * MedalController rank change.
 */
using System;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game.Scripts.UI.Elements
{
    public class MedalButton : MonoBehaviour
    {
        #region Fields
        
        public event Action<Action> Clicked;
        
        [SerializeField] private Image _medal;
        [SerializeField] private Transform _blackenContainer;

        #endregion

        #region Messages
        private void Awake()
        {
            // Added in Awake and removed in OnDestroy, so the event keeps no reference to a
            // destroyed button.
            MedalController.RankChanged += OnRankChanged;
            SetElement();
        }

        private void OnDestroy()
        {
            MedalController.RankChanged -= OnRankChanged;
        }

        #endregion

        #region Implementation

        private void SetElement()
        {
            // Without a rank above zero, the icon is left untouched and only the overlay is shown.
            if (PlayerData.Rank > 0)
            {
                var data = SingletonBehaviour<MedalController>.Instance.GetMedalDataByRank(PlayerData.Rank);
                _medal.sprite = data.Icon;
                _blackenContainer.gameObject.SetActive(false);
            }
            else
            {
                _blackenContainer.gameObject.SetActive(true);
            }
        }

        private void OnRankChanged()
        {
            SetElement();
        }

        #endregion

        public void OnClick()
        {
            transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InSine).OnComplete(() =>
            {
                // The button stays hidden until a listener invokes OnContainerClosed. If no one
                // subscribes to Clicked, it never comes back.
                gameObject.SetActive(false);
                Clicked?.Invoke(OnContainerClosed);
            });
        }

        private void OnContainerClosed()
        {
            gameObject.SetActive(true);
            transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutSine);
        }
    }
}
