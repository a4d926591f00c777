/*
 * Leaderboard row that uses a dedicated league cell for league mode and the base cell for every
 * other mode.
 */
using Game.Scripts.Views.Elements;
using LeaderboardSystem.Enums;
using LeaderboardSystem.Views.Elements;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Views.Elements
{
    public class LeaderboardElementHR : LeaderboardElement
    {
        [SerializeField] protected LeaderboardPlayerCellElementHRRewardedLeague LeagueCell;

        protected override LeaderboardCellElementBase GetCell()
        {
            return Data.Mode == (int)LeaderboardMode.League ? LeagueCell : Cell;
        }
    }
}
