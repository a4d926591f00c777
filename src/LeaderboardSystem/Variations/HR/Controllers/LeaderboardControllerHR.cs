/*
 * Builds HR leaderboard row models and rank rewards, and forwards score increases.
 * GetLeaderboardEntryParam turns each LeaderboardProfileHR into a LeaderboardEntryModelHR with a
 * region flag, an icon and a GetReward amount. IncreaseScore sends a delta for every league ID in
 * LeaderboardDataHR, then requests the league leaderboard again with OnIncreaseResultReceived as
 * the callback.
 */
using System.Collections.Generic;
using Game.Scripts.Models;
using Game.Scripts.Models.Leaderboards;
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Enums;
using LeaderboardSystem.Models;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Variations.HR.Models;
using LeaderboardSystem.Variations.HR.Models.UI;
using Dranolio.Controllers;
using RocketUtils;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Controllers
{
    public class LeaderboardControllerHR : PanLeaderboardController<LeaderboardControllerHR>
    {
        [SerializeField] private CountryFlagsContainer _countryFlagsContainer;

        [SerializeField] private PlayerIconContainer _characterIconContainer;
        
        public CountryFlagsContainer CountryFlags => _countryFlagsContainer;
        public PlayerIconContainer CharacterIcons => _characterIconContainer;

        /// <summary>
        /// Constant true, so IsEnabled reduces to base.IsEnabled.
        /// </summary>
        public bool LevelRequirementMet => true;

        public override bool IsEnabled => base.IsEnabled && LevelRequirementMet;

        private void Awake()
        {
        }

        protected override LeaderboardEntryModel GetLeaderboardEntryParam(Leaderboard leaderboard,
            LeaderboardProfile profile)
        {
            LeaderboardProfileHR profileHr = profile as LeaderboardProfileHR;

            Sprite icon;
            // Indices outside the icon array fall back to an icon seeded by player ID, so a given
            // player always gets the same fallback icon.
            if (profileHr.profilePicture < 0 || profileHr.profilePicture >= _characterIconContainer.Count)
            {
                icon = _characterIconContainer[_characterIconContainer.GetRandomIconIndex((int)profileHr.PlayerId)];
            }
            else
            {
                // For the local player, the locally stored picture is shown instead of the server
                // value.
                icon = profileHr.IsPlayer
                    ? _characterIconContainer[LeaderboardDataHR.Instance.ProfilePicture]
                    : _characterIconContainer[profileHr.profilePicture];
            }
            
            return new LeaderboardEntryModelHR()
            {
                PlayerRank = profileHr.Rank,
                PlayerScore = profileHr.Score,
                PlayerId = profileHr.PlayerId,
                PlayerName = profileHr.IsPlayer ? LeaderboardDataHR.Instance.PlayerName : profileHr.playerName,
                FlagSprite = _countryFlagsContainer.GetFlag(profileHr.region),
                ProfilePicture = icon,
                RankReward = GetReward(leaderboard, (int)profileHr.Rank)
            };
        }

        protected virtual void OnIncreaseResultReceived(bool succeed,
            List<LeaderboardParams> leaderboardParams)
        {
        }

        protected override int GetReward(Leaderboard leaderboard, int rank)
        {
            // Ranks past RewardedPlayerCount (N) earn nothing. Each share below is
            // TotalReward.Soft times 1/(rank+offset), divided by a log-based normalising term for
            // N, so in the first share rank 1 weighs 1/2 and rank 2 weighs 1/3.
            if (rank > leaderboard.Data.RewardedPlayerCount) return 0;

            float firstValue = 0.5714286f * (1f / (rank + 1) / (Mathf.Log(leaderboard.Data.RewardedPlayerCount + 1) + 0.57721f +
                    1f / (2 * (leaderboard.Data.RewardedPlayerCount + 1)) -
                    1f / (12 * (leaderboard.Data.RewardedPlayerCount + 1) * (leaderboard.Data.RewardedPlayerCount + 1)) - 1f) *
                leaderboard.Data.TotalReward.Soft);

            // Offset 23 makes this share fall off more slowly across ranks; its weight 0.4285714
            // and the first share's 0.5714286 sum to one.
            double secondValue = 0.4285714328289032 * (1f / (rank + 23) / (Mathf.Log(leaderboard.Data.RewardedPlayerCount + 23) + 0.57721 +
                    1f / (2 * (leaderboard.Data.RewardedPlayerCount + 23)) -
                    1f / (12 * (leaderboard.Data.RewardedPlayerCount + 23) *
                          (leaderboard.Data.RewardedPlayerCount + 23)) - 3.7342915534973145) *
                leaderboard.Data.TotalReward.Soft);

            // Rounds the sum to a whole number, then to the nearest ten: 1237.4 gives 1237, then
            // 123.7 rounds to 124, for a result of 1240.
            return Mathf.RoundToInt(Mathf.RoundToInt((float)(firstValue + secondValue)) * 1f / 10f) * 10;
        }

        public void IncreaseScore(long deltaScore)
        {
            // No connection, a disabled leaderboard or a zero delta sends nothing.
            if (!InternetConnectionController.HasConnection) return;
            if (!IsEnabled) return;
            if (deltaScore == 0) return;
            IncreaseScore(deltaScore, LeaderboardDataHR.Instance.LeagueIds.Values);
            const int leagueMode = (int)LeaderboardMode.League;

            var leaderboard = GetLeaderboardByMode(leagueMode);

            // Without a league leaderboard the increase is still sent, but no refresh follows.
            if (leaderboard == null) return;

            GetLeaderboardData(OnIncreaseResultReceived, false, leaderboard.LeaderboardId);
        }
    }
}
