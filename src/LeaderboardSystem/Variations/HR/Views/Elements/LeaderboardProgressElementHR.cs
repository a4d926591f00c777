/*
 * Progress element that, after running the base completion handling, calls Nav.Popup.Close once
 * _closingDelay has passed (1 by default).
 */
using LeaderboardSystem.Views.Elements;
using Dranolio.Plugins.PanNavigation;
using RocketCoroutine;
using RocketUtils;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Views.Elements
{
    public class LeaderboardProgressElementHR : LeaderboardProgressElement
    {
        [SerializeField] private float _closingDelay = 1f;

        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            CoroutineController.DoAfterGivenTime(_closingDelay, () => { Nav.Popup.Close(); });
        }
    }
}
