/*
 * Plain bundle of what a leaderboard view needs: league level, both states, mode, expiry, entries,
 * the player's index and previous rank, and the zone ranks.
 */
using System;
using System.Collections.Generic;
using LeaderboardSystem.Enums;
using LeaderboardSystem.Models.DTO;

namespace LeaderboardSystem.Models.UI
{
    [Serializable]
    public class LeaderboardParams
    {
        public uint LeagueLevel;
        public RankingState RankingState;
        public LeaderboardState State;
        public int Mode;
        public DateTime ExpireDateTime;
        public List<LeaderboardEntryModel> LeaderboardEntryData;
        public int PlayerIndex;
        public int PlayerPreviousRank;
        public int PromotionRank;
        public int RelegationRank;
    }
}
