/*
 * Opens and closes a full-screen panel with one of three transitions: none, a vertical slide, or a
 * crossfade that uses a cover image from the parameters. OpenPanel and ClosePanel first build a
 * one-shot delegate from the stored transition type, and closing also from NextTransitionType.
 * They then invoke it, and it ends by calling OnOpened or Close and setting itself back to null. A
 * crossfade has two steps: one makes the cover opaque, the other makes it transparent and hides
 * it. This split lets consecutive panels share one cover.
 */
using DG.Tweening;
using RocketLog;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dranolio.Plugins.PanNavigation.Models
{
    public class PanelView : ContentBase
    {
        private readonly RocLog _log = new RocLog(nameof(PanelView), DebugLevels.Info);

        protected PanelParams Parameters
        {
            get
            {
                return _panelParams;
            }
        }

        /// <summary>
        /// Transition of the panel expected to open next. It is set from outside and read only when
        /// the closing transition is built.
        /// </summary>
        [HideInInspector] public PanelTransitionType NextTransitionType;

        private Action _openingTransition;
        private Action _closingTransition;
        private PanelParams _panelParams;

        public void OpenPanel(PanelParams panelParams)
        {
            // Stored for the later ClosePanel, ChangeTransition and GetParameters calls, which all
            // need an earlier OpenPanel.
            _panelParams = panelParams;
            Open(_panelParams);

            SetOpeningTransitions(_panelParams.TransitionType, OnOpened);
            _openingTransition();
        }

        protected virtual void Open(PanelParams panelParams)
        {
            base.Open(panelParams);
        }

        public void ClosePanel()
        {
            SetClosingTransitions(_panelParams.TransitionType, Close);
            _closingTransition();
        }

        public void ChangeTransition(PanelTransitionType transitionType)
        {
            // Changes the stored parameters, so it changes which closing transition the next
            // ClosePanel builds.
            _panelParams.TransitionType = transitionType;
        }

        public PanelParams GetParameters()
        {
            // Returns a copy so callers can't change the stored transition type. TransitionImage
            // is still the same object.
            return _panelParams.CreateShallowCopy();
        }

        private void SetOpeningTransitions(PanelTransitionType transitionType, Action onOpened)
        {
            switch (transitionType)
            {
                case PanelTransitionType.Slide:
                    _openingTransition += () =>
                    {
                        SlideInTransition(onOpened);
                    };
                    break;
                case PanelTransitionType.Crossfade:
                    _openingTransition += () =>
                    {
                        // If the cover is not showing, it is first made opaque and then faded
                        // away. If an earlier panel left it active, only the fade-away runs before
                        // the panel counts as opened.
                        if (_panelParams.TransitionImage.gameObject.activeSelf == false)
                        {
                            FadeOutTransition(() =>
                            {
                                FadeInTransition(onOpened);
                            });
                        }
                        else
                        {
                            FadeInTransition(onOpened);

                        }
                    };
                    break;
                default:
                    _openingTransition += () =>
                    {
                        _log.Debug("None Transition");
                        Nav.Popup.ShouldOpenPopup = true;
                        onOpened();
                    };
                    break;
            }

            // The lambdas above capture the onOpened variable itself, so they call this combined
            // delegate when they run. It runs OnOpened, then sets ShouldOpenPopup and clears
            // _openingTransition.
            onOpened += () =>
            {
                Nav.Popup.ShouldOpenPopup = true;
                _openingTransition = null;
                _log.Debug("Cleanup OpeningTransition");
            };
        }

        private void SetClosingTransitions(PanelTransitionType transitionType, Action onClosed)
        {
            switch (transitionType)
            {
                // Closing depends on both transitions. From Slide, a crossfade next covers the
                // screen, and anything else slides the panel up out of view.
                case PanelTransitionType.Slide:
                    switch (NextTransitionType)
                    {
                        case PanelTransitionType.Crossfade:
                            _closingTransition += () =>
                            {
                                FadeOutTransition(onClosed);
                            };
                            break;
                        default:
                            _closingTransition += () =>
                            {
                                SlideOutTransition(onClosed);
                            };
                            break;
                    }
                    break;

                case PanelTransitionType.Crossfade:
                    switch (NextTransitionType)
                    {
                        // From Crossfade into None or Slide, the cover is raised, the panel
                        // closes, and the cover is lowered again, because the next panel won't
                        // clear it.
                        case PanelTransitionType.None:
                        case PanelTransitionType.Slide:
                            _closingTransition += () =>
                            {
                                FadeOutTransition(() =>
                                {
                                    onClosed();
                                    FadeInTransition(null);
                                });
                            };
                            break;
                        // Into another crossfade the cover stays opaque and active. The next
                        // panel's opening then finds it active and only fades it away.
                        default:
                            _closingTransition += () =>
                            {
                                FadeOutTransition(onClosed);
                            };
                            break;
                    }
                    break;
                // From None, only a crossfade next covers the screen. Otherwise Close runs at
                // once.
                default:
                    switch (NextTransitionType)
                    {
                        case PanelTransitionType.Crossfade:
                            _closingTransition += () =>
                            {
                                FadeOutTransition(onClosed);
                            };
                            break;
                        default:
                            _closingTransition += () =>
                            {
                                _log.Debug("None Transition");
                                onClosed();
                            };
                            break;
                    }
                    break;
            }

            // Same captured-variable pattern as in opening: the closing steps call Close and then
            // clear _closingTransition.
            onClosed += () =>
            {
                _log.Debug("Cleanup ClosingTransition");
                _closingTransition = null;
            };
        }



        /// <summary>
        /// Fades the cover's alpha to 0 over 0.3 seconds, then deactivates it and runs onComplete
        /// if one is given. SetUpdate(true) keeps the tween running independently of
        /// Time.timeScale.
        /// </summary>
        private void FadeInTransition(Action onComplete)
        {
            _log.Debug("Fade In Transition");
            var crossfadeBackgroundImage = _panelParams.TransitionImage;
            DOTween.ToAlpha(() => crossfadeBackgroundImage.color, c => crossfadeBackgroundImage.color = c, 0, 0.3f)
                .SetUpdate(true)
                .SetEase(Ease.InBack)
                .OnComplete(() =>
                {
                    crossfadeBackgroundImage.gameObject.SetActive(false);

                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
        }


        /// <summary>
        /// Sets alpha to 0 and activates the cover before tweening it to fully opaque, so the fade
        /// always starts from transparent.
        /// </summary>
        private void FadeOutTransition(Action onComplete)
        {
            _log.Debug("Fade Out Transition");
            var crossfadeBackgroundImage = _panelParams.TransitionImage;
            var transparentColor = crossfadeBackgroundImage.color;
            transparentColor.a = 0;
            crossfadeBackgroundImage.color = transparentColor;
            crossfadeBackgroundImage.gameObject.SetActive(true);

            DOTween.ToAlpha(() => crossfadeBackgroundImage.color, c => crossfadeBackgroundImage.color = c, 1, 0.3f)
                .SetUpdate(true)
                .SetEase(Ease.InBack)
                .OnComplete(() =>
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                });
        }

        /// <summary>
        /// Places the panel 1200 units up and moves it to 0 over 0.7 seconds. onStart runs when the
        /// tween starts, so the panel counts as opened while it is still sliding in.
        /// </summary>
        private void SlideInTransition(Action onStart)
        {
            _log.Debug("Slide In Transition");
            transform.localPosition = new Vector3(0, 1200, 0);
            transform
                .DOLocalMoveY(0, 0.7f)
                .SetUpdate(true)
                .SetEase(Ease.OutExpo)
                .OnStart(() =>
                {
                    onStart();
                });
        }

        /// <summary>
        /// The panel moves up to 1200, but onComplete and the rotation reset run when the tween
        /// starts, not when it ends.
        /// </summary>
        private void SlideOutTransition(Action onComplete)
        {
            _log.Debug("Slide Out Transition");
            transform
                .DOLocalMoveY(1200, 0.7f)
                .SetUpdate(true)
                .SetEase(Ease.OutExpo)
                .OnStart(() =>
                {
                    onComplete();
                    transform.localEulerAngles = Vector3.zero;
                });
        }
    }
}
