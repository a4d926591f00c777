/*
 * Popup parameters extended with a timeout and loading-overlay settings, which AsyncPopupView
 * reads while it loads content in the background; a wait of -1 means no timeout and the overlay
 * type falls back to ContentTypes.LoadingOverlay.
 */
using System;
using System.Collections;
using RocketUtils.Extensions;
using UnityEngine;

namespace Dranolio.Plugins.PanNavigation.Models
{
    public class AsyncPopupParams : PopupParams
    {
        /// <summary>
        /// Seconds before AsyncPopupView gives up and closes; -1 disables the limit, while any
        /// other negative value gives a deadline that has already passed, so the popup closes on
        /// the timer's first check.
        /// </summary>
        public int WaitTimeInSeconds;
        public bool ShowLoadingOverlay;
        public string LoadingOverlayContentType = ContentTypes.LoadingOverlay;

        public AsyncPopupParams(string contentType,
            int waitTimeInSeconds = -1,
            bool showLoadingOverlay = true,
            string loadingOverlayContentType = null,
            NavigationType navigationType = NavigationType.Queue,
            Action<GameObject, Action> customOpeningAnimation = null,
            bool forceShow = false) : base(contentType, 
            navigationType, 
            customOpeningAnimation, 
            forceShow)
        {
            // A null or empty argument keeps the default overlay type.
            if (!string.IsNullOrEmpty(loadingOverlayContentType))
                LoadingOverlayContentType = loadingOverlayContentType;

            ShowLoadingOverlay = showLoadingOverlay;
            WaitTimeInSeconds = waitTimeInSeconds;
        }

        /// <summary>
        /// Wraps plain PopupParams by passing on its content type, navigation type, opening
        /// animation and force-show flag, and always shows the default loading overlay.
        /// </summary>
        public AsyncPopupParams(PopupParams popupParams, int waitTimeInSeconds = -1) : base(popupParams.ContentType, 
            popupParams.NavigationType, 
            popupParams.CustomOpeningAnimation, 
            popupParams.ForceShow)
        {
            ShowLoadingOverlay = true;
            WaitTimeInSeconds = waitTimeInSeconds;
        }
    }
}
