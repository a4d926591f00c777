/*
 * Display model for one HR leaderboard row, adding level, reward amount, country flag and profile
 * icon to the base entry.
 */
using System;
using LeaderboardSystem.Models.UI;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Models
{
    [Serializable]
    public class LeaderboardEntryModelHR : LeaderboardEntryModel
    {
        public int PlayerLevel;
        public int RankReward;
        public Sprite FlagSprite;
        public Sprite ProfilePicture;
    }
}
