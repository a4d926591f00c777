/*
 * Supplies the local player's HR leaderboard identity: a profile picture index kept in
 * ObscuredPrefs, and a LeaderboardProfileHR rebuilt on every read, which SerializedPlayerProfile
 * turns into a string through the registered profile-to-string mapper.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Game.Scripts.Controllers;
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Enums;
using LeaderboardSystem.Models;
using LeaderboardSystem.Variations.HR.Controllers;
using Dranolio.Plugins.Utility.Serialization;
using CalreTroPackages.RocketUtils.Runtime;
using RocketUtils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace LeaderboardSystem.Variations.HR.Models
{
    public class LeaderboardDataHR : LeaderboardDataBase<LeaderboardDataHR>
    {
        public int ProfilePicture
        {
            // Without a saved value, the default is the same player-ID-seeded index the controller
            // uses as its fallback; the default is not written back.
            get => ObscuredPrefs.GetInt("leaderboard_profilePicture",
                LeaderboardControllerHR.Instance.CharacterIcons.GetRandomIconIndex(
                    GameController.Instance.PlayerId));
            set => ObscuredPrefs.SetInt("leaderboard_profilePicture", value);
        }

        public override string SerializedPlayerProfile =>
            PanTypeMapper.GetMapper<LeaderboardProfileHR, string>().Map(ProfileHR);

        public LeaderboardProfileHR ProfileHR
        {
            get
            {
                var leaderboard = LeaderboardControllerHR.Instance.GetLeaderboardByMode((int)LeaderboardMode.Regional);
                // Region comes from the regional leaderboard's data when it exists, and otherwise
                // from the base Region.
                var region = leaderboard != null ? leaderboard.Data.Region : Region;
                return new LeaderboardProfileHR()
                {
                    PlayerId = GameController.Instance.PlayerId,
                    playerName = PlayerName,
                    region =region,
                    profilePicture = ProfilePicture
                };
            }
        }
    }
}
