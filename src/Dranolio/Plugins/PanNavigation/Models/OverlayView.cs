/*
 * Opens and closes an overlay with a scale-up animation, or instantly when the stored parameters
 * turn animation off. OpenOverlay stores the parameters and opens the base content. It hides the
 * close button and shows it again only after OnOpened has run, so the button can't be pressed
 * while the overlay is animating. Closing reads the same stored parameters and shrinks the view
 * before base Close and OnClosed run. A close-button click goes through Nav.Overlay instead of
 * closing the view directly.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dranolio.Plugins.PanNavigation.Models
{
    public class OverlayView : ContentBase
    {
        public Button CloseButton;
        [SerializeField]
        private List<GameObject> _closeButtonElements;

        /// <summary>
        /// Set by OpenOverlay and read by Close, so Close must not run before an overlay has been
        /// opened.
        /// </summary>
        protected OverlayParams OverlayParams;

        public void OpenOverlay(OverlayParams overlayParams)
        {
            OverlayParams = overlayParams;
            Open(overlayParams);
            SetCloseButtonVisibility(false);
            // Reset first because an animated close leaves the scale at 0.3. Without this, a later
            // non-animated open would show the view at 0.3 size.
            transform.localScale = Vector3.one;
            if (overlayParams.AnimationEnabled)
            {
                // Starts at 0.3 scale and grows to full size over 0.3 seconds with an overshooting
                // ease. The tween's own time scale is pinned to 1.
                transform.localScale = Vector3.one * 0.3f;
                transform
                   .DOScale(Vector3.one, 0.3f)
                   .SetEase(Ease.OutBack)
                   .OnComplete(() =>
                   {
                       OnOpened();
                       SetCloseButtonVisibility(true);
                   }).timeScale = 1;
            }
            else
            {
                OnOpened();
                SetCloseButtonVisibility(true);
            }
        }

        protected virtual void Open(OverlayParams overlayParams)
        {
            base.Open(overlayParams);
        }

        public void CloseOverlay()
        {
            Close();
        }

        protected override void Close()
        {
            SetCloseButtonVisibility(false);
            if (OverlayParams.AnimationEnabled)
            {
                transform
                    .DOScale(0.3f, 0.2f)
                    .SetEase(Ease.InBack)
                    .OnComplete(() =>
                    {
                        base.Close();
                        OnClosed();
                    }).timeScale = 1;
            }
            else
            {
                base.Close();
                OnClosed();
            }
        }

        public virtual void CloseButtonClicked()
        {
            // Ignores clicks while the button is hidden, which covers the opening and closing
            // animations.
            if (CloseButton == null || !CloseButton.gameObject.activeSelf)
                return;

            Nav.Overlay.Close();
        }

        /// <summary>
        /// The flag means visible. Each show adds the click listener and each hide removes it.
        /// OpenOverlay always hides before it shows, so only one listener stays registered. Without
        /// a CloseButton, the extra elements are left untouched too.
        /// </summary>
        protected virtual void SetCloseButtonVisibility(bool willBeOpened)
        {
            if (CloseButton != null)
            {
                if (willBeOpened)
                {
                    foreach (var element in _closeButtonElements)
                    {
                        element.SetActive(true);
                    }
                    CloseButton.gameObject.SetActive(true);
                    CloseButton.onClick.AddListener(CloseButtonClicked);
                }
                else
                {
                    foreach (var element in _closeButtonElements)
                    {
                        element.SetActive(false);
                    }
                    CloseButton.gameObject.SetActive(false);
                    CloseButton.onClick.RemoveListener(CloseButtonClicked);
                }
            }
        }
    }
}
