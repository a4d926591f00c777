/*
 * Popup parameters carrying the leaderboards to show; the constructor fixes the content type as
 * the leaderboard popup and queues it in navigation.
 */
using JetBrains.Annotations;
using LeaderboardSystem.Models.UI;
using Dranolio.Plugins.PanNavigation.Models;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Models.UI
{
    public class LeaderboardPopupParamsHR : PopupParams
    {
        [NotNull] public LeaderboardParams[] LeaderboardsData;

        public LeaderboardPopupParamsHR() : base(ContentTypes.LeaderboardPopup, NavigationType.Queue)
        {
        }
    }
}
