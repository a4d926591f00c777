/*
 * A slide-out strip holding one MedalElement per entry in MedalController's MedalDictionary,
 * opened through the medal button's Clicked event. Show builds the elements on first use and
 * widens the container from zero to this object's width. It holds the strip open for one second,
 * narrows it back, and then calls the callback that restores the button. Each element's hint
 * toggles with every slide, and all elements refresh on a rank change.
 */
using System;
using DG.Tweening;
using RalriNex.Packages.PanExtension;
using RalriNex.Packages.PanExtension.UnityUiExtension;
using System.Collections.Generic;
using RocketCoroutine;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using UnityEngine;

namespace Game.Scripts.UI.Elements
{
    public class MedalContainer : MonoBehaviour
    {
        #region Fields

        [SerializeField] private RectTransform _container;
        [SerializeField] private MedalButton _medalButton;
        [SerializeField] private MedalElement _medalPrefab;
        private List<MedalElement> _medals = new List<MedalElement>();
        private RectTransform _rect;
        private float _width;
        private bool _isAnimating;
        private bool _isOpen;
        
        #endregion

        #region Messages
        private void Awake()
        {
            MedalController.RankChanged += OnRankChanged;
            _medalButton.Clicked += Show;
        }

        private void OnDestroy()
        {
            MedalController.RankChanged -= OnRankChanged;
            _medalButton.Clicked -= Show;
        }

        #endregion

        #region Implementation

        public void Show(Action onClosed)
        {
            // Ignored while a slide runs or the strip is open, so repeated calls cannot stack
            // animations.
            if (_isAnimating || _isOpen) return;

            if (_medals.Count == 0)
            {
                InstantiateMedals();
            }

            // The width is read once and cached as the open size, so later layout changes to this
            // rect are not picked up.
            if (_rect == null)
            {
                _rect = GetComponent<RectTransform>();
                _width = _rect.rect.width;
            }

            Animate(() =>
            {
                onClosed?.Invoke();
            });
        }

        private void Animate(Action onCompleteAnimating = null)
        {
            Move(true);

            void Move(bool isOpen)
            {
                _isAnimating = true;
                // Snaps the width to the start of the slide before tweening: 0 to _width when
                // opening, _width to 0 when closing. The height is kept.
                _container.sizeDelta = new Vector2(isOpen ? 0 : _width, _container.sizeDelta.y);
                _container.DOSizeDelta(new Vector2(isOpen ? _width : 0, _container.sizeDelta.y), 0.5f).OnComplete(() =>
                {
                    _isAnimating = false;
                    _isOpen = isOpen;

                    if (!_isOpen)
                    {
                        onCompleteAnimating?.Invoke();
                    }
                    else
                    {
                        // Opening always schedules a close one second later. onCompleteAnimating
                        // runs only after that close finishes.
                        CoroutineController.DoAfterGivenTime(1, () => Move(false));
                    }
                });
            
                // Hints switch at the start of each slide, not when it ends.
                foreach (var element in _medals)
                {
                    element.Animate(isOpen);
                }
            }
        }

        private void InstantiateMedals()
        {
            foreach (var medal in SingletonBehaviour<MedalController>.Instance.MedalDictionary)
            {
                var instantiated = Instantiate(_medalPrefab, _container);
                instantiated.Set(medal.Rank);

                if (!_medals.Contains(instantiated))
                {
                    _medals.Add(instantiated);
                }
            }
        }

        private void OnRankChanged()
        {
            foreach (var element in _medals)
            {
                element.UpdateValues();
            }
        }

        #endregion
    }
}
