/*
 * Demo async popup that accepts every request, finishes loading its content after a single
 * 0.1-second real-time wait, and clears its success flag each time it opens.
 */
using System.Collections;
using Dranolio.Plugins.PanNavigation.Models;
using UnityEngine;

namespace Dranolio.Plugins.PanNavigation.Demo
{
    public class MyAsyncPopup : AsyncPopupView
    {
        private bool _isInitialized;
        /// <summary>
        /// Returning true means OpenPopup never rejects this popup for unmet conditions.
        /// </summary>
        protected override bool CheckRequiredConditions(AsyncPopupParams asyncPopupParams)  => true;

        protected override IEnumerator InitializeContent()
        {
            _isInitialized = false;
            while (!_isInitialized)
            {
                // Real-time wait, so loading still finishes while Time.timeScale is 0.
                yield return new WaitForSecondsRealtime(0.1f);
                // The demo's content is ready after one wait.
                _isInitialized = true;
            }
        }

        protected override void Open(PopupParams popupParams)
        {
            base.Open(PopupParams);
            IsSuccess = false;
        }

        protected override void Close()
        {
            base.Close();
        }
    }
    
}
