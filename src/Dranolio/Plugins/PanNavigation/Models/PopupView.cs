/*
 * Opens a popup with a caller-supplied animation or with a scale-up from 0.3. It closes with a
 * shrinking animation, or at once through ClosePopupNow. As with the overlay, the close button is
 * hidden during transitions and shown only after OnOpened. Clicks on it are routed through
 * Nav.Popup.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dranolio.Plugins.PanNavigation.Models
{
    public abstract class PopupView : ContentBase
    {
        public Button CloseButton;

        [SerializeField]
        private List<GameObject> _closeButtonElements;

        /// <summary>
        /// Clears the inherited CloseCallback.
        /// </summary>
        public void CleanCloseCallback()
        {
            CloseCallback = null;
        }

        public virtual bool OpenPopup(PopupParams popupParams)
        {
            Open(popupParams);
            SetCloseButtonVisibility(false);

            // A custom animation must call the given callback, or OnOpened never runs and the
            // close button stays hidden. The scale is not reset on this path, so after an animated
            // close it stays at 0.3 unless the animation sets it.
            if (popupParams.CustomOpeningAnimation != null)
            {
                popupParams.CustomOpeningAnimation(gameObject, () =>
                {
                    OnOpened();
                    SetCloseButtonVisibility(true);
                });
            }
            else
            {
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
            return true;
        }

        protected virtual void Open(PopupParams popupParams)
        {
            base.Open(popupParams);
        }

        public virtual void ClosePopup()
        {
            Close();

        }

        /// <summary>
        /// Skips the shrink tween and runs base Close and OnClosed immediately.
        /// </summary>
        public virtual void ClosePopupNow()
        {
            SetCloseButtonVisibility(false);

            base.Close();
            OnClosed();
        }


        /// <summary>
        /// Shrinks to 0.3 over 0.2 seconds before closing, with the tween's time scale pinned to 1.
        /// </summary>
        protected override void Close()
        {
            SetCloseButtonVisibility(false);
            transform
                .DOScale(0.3f, 0.2f)
                .SetEase(Ease.InBack)
                .OnComplete(() =>
                {
                    base.Close();
                    OnClosed();
                }).timeScale = 1;
        }

        public virtual void CloseButtonClicked()
        {
            if (CloseButton == null || !CloseButton.gameObject.activeSelf)
                return;

            Nav.Popup.Close();
        }

        /// <summary>
        /// Adds the click listener on show and removes it on hide. OpenPopup hides before it shows,
        /// so only one listener stays registered.
        /// </summary>
        protected void SetCloseButtonVisibility(bool willBeOpened)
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
