/*
 * Animates the bottom tab buttons so they follow a carousel slider. A manual drag blends the
 * current button with its neighbour in the drag direction. Snapping to a page or opening one runs
 * a coroutine that finishes the blend, then activates only the opening button and hides the screen
 * blocker shown during the transition. Each new drag or page change stops the running coroutine
 * first, so only one transition runs at a time. Opening a page also sends analytics reports.
 */
using System.Collections;
using System.Linq;
using Game.Scripts.UI.Slider;
using Game.Scripts.Utility.Interpolation;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.Views.Elements
{
    public class BottomTabButtonsElement : MonoBehaviour
    {
        [SerializeField]
        private NewCarouselSlider _slider;
        [SerializeField]
        private InterpolationAnimator[] _buttons;
        [SerializeField]
        private GameObject _screenBlocker;

        private Coroutine _routine;
        /// <summary>
        /// Index into _buttons of the page whose button is active.
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// The neighbour last blended by a drag. It is faded out during a snap if the slider
        /// settles on a different page.
        /// </summary>
        private int _manualScrollPage;
        private bool _snappingToPage;
        
        private void Awake()
        {
            _slider.ManualScroll += OnManualScroll;
            _slider.SnappingToPage += SliderOnSnappingToPage;
            _slider.OpeningPage += SliderOnOpeningPage;
        }

        public void InitializeButtons(int initialPage)
        {
            _currentPage = initialPage;
            
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].SetActive(i == _currentPage);
            }
        }

        private void OnDestroy()
        {
            if (_slider)
            {
                _slider.ManualScroll -= OnManualScroll;
                _slider.SnappingToPage -= SliderOnSnappingToPage;
                _slider.OpeningPage -= SliderOnOpeningPage;
            }
        }

        private void OnManualScroll(float t)
        {
            if (_routine != null)
            {
                StopCoroutine(_routine);
            }

            _snappingToPage = false;
            
            // Example: t = 0.3 animates the current button to 0.7 and the next one to 0.3, and t =
            // -0.3 does the same toward the previous page. At either end of the array no neighbour
            // is touched.
            _buttons[_currentPage].Animate(1 - Mathf.Abs(t));

            if (t > 0f && _currentPage < _buttons.Length - 1)
            {
                _buttons[_currentPage + 1].Animate(t);
                _manualScrollPage = _currentPage + 1;
                return;
            }

            if (t < 0f && _currentPage > 0)
            {
                _buttons[_currentPage - 1].Animate(-t);
                _manualScrollPage = _currentPage - 1;
            }
        }

        private void SliderOnSnappingToPage(int page)
        {
            var closing = _buttons[_currentPage];
            _currentPage = page;
            var opening = _buttons[_currentPage];
            _screenBlocker.SetActive(true);

            _snappingToPage = true;
            // Starting from the target button's current progress lets a snap continue a drag
            // instead of restarting it.
            var progress = _buttons[_currentPage].T;
            
            if (_routine != null)
            {
                StopCoroutine(_routine);
            }

            _routine = StartCoroutine(AnimateOpenPageButtons(closing, opening, progress));
        }

        private void SliderOnOpeningPage(int page)
        {
            var closing = _buttons[_currentPage];
            _currentPage = page;
            var opening = _buttons[_currentPage];
            _screenBlocker.SetActive(true);

            // Label for the click report, chosen by page: 0, 1, or any other.
            var tabName = page switch
            {
                0 => "商城",
                1 => "开始",
                _ => "商店",
            };
            if (page == 0 && HourlyRewardElement.IsShowingAd())
            {
                ReportManager.ReportRewardAdButtonShow();
            }
            ReportManager.ReportButtonClick("底部button",page+"",tabName,1);
            
            if (_routine != null)
            {
                StopCoroutine(_routine);
            }

            _routine = StartCoroutine(AnimateOpenPageButtons(closing, opening));
        }

        private IEnumerator AnimateOpenPageButtons(InterpolationAnimator closing, InterpolationAnimator opening, float progress = 0f)
        {
            var t = progress;
            // True when the drag blended toward a page other than the one being snapped to, so
            // that button is faded out along with the transition.
            var resetManualScrollTarget = _manualScrollPage != _currentPage && _snappingToPage;
            
            if (progress <= 0.999f)
            {
                // Scales the duration so the remaining part always takes 0.25 seconds: progress
                // 0.5 gives a duration of 0.5, and covering the remaining 0.5 takes 0.25 seconds.
                // Progress above 0.999 skips the loop and avoids a near-zero divisor.
                var duration = 0.25f / (1f - progress);
                while (t < 1)
                {
                    if (resetManualScrollTarget)
                    {
                        _buttons[_manualScrollPage].Animate(1f - t);
                    }
                    closing.Animate(1 - t);
                    opening.Animate(t);
                    
                    yield return null;
                    t += Time.deltaTime / duration;
                }
            }

            // Final values are set exactly, because the loop can end with t past 1.
            if (resetManualScrollTarget)
            {
                _buttons[_manualScrollPage].Animate(0f);
            }
            closing.Animate(0f);
            opening.Animate(1f);

            foreach (var button in _buttons)
            {
                button.SetActive(button == opening);
            }
            _screenBlocker.SetActive(false);

            _snappingToPage = false;
            _routine = null;
        }

        public void CloseButton(Button button)
        {
            button.gameObject.SetActive(false);

            // Removes the button's animator from the array. Later buttons shift down one index, so
            // page numbers then map onto the remaining buttons.
            _buttons = _buttons.Where(animator => animator != button.GetComponent<InterpolationAnimator>()).ToArray();

        }
    }
}
