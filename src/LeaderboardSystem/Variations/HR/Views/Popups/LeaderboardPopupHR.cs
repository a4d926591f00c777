/*
 * HR leaderboard popup with no behaviour beyond the base LeaderboardPopup.
 */
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Views.Popups;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Views.Popups
{
    public class LeaderboardPopupHR : LeaderboardPopup
    {
    }
}
