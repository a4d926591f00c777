/*
 * Singleton base holding the local player's leaderboard state: league ids kept through a DictStat,
 * and region and display name stored in ObscuredPrefs. PlayerProfile builds a fresh
 * LeaderboardProfile from the current player id, name and region on each access, so score, rank
 * and level keep their defaults. SerializedPlayerProfile turns that snapshot into a string with
 * the mapper registered for LeaderboardProfile to string.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Game.Scripts.Utility;
using Dranolio.Plugins.DraneVel.Models;
using Dranolio.Plugins.Utility;
using Dranolio.Plugins.Utility.Serialization;
using UnityEngine;

namespace LeaderboardSystem.Models
{
    public class LeaderboardDataBase<T> : Singleton<T> where T : class, new()
    {
        private DictStat<int, int> _leagueIds = new(null);
        
        public virtual ObservableDict<int, int> LeagueIds
        {
            get => _leagueIds.Get<ObservableDict<int, int>>();
            set => _leagueIds.Set(value);
        }

        public virtual string Region
        {
            // Reads "NaN" until a region has been stored.
            get => ObscuredPrefs.GetString("leaderboard_region", "NaN");
            set => ObscuredPrefs.SetString("leaderboard_region", value);
        }
        
        public string PlayerName
        {
             // The generated default is computed on every read until a name is stored.
             get => ObscuredPrefs.GetString("leaderboard_playerName", NameGenerator.GenerateName(17, GameController.Instance.PlayerId)); 
             set => ObscuredPrefs.SetString("leaderboard_playerName", value);
        }

        public virtual string SerializedPlayerProfile => PanTypeMapper.GetMapper<LeaderboardProfile, string>().Map(PlayerProfile);

        public LeaderboardProfile PlayerProfile => new() { PlayerId = GameController.Instance.PlayerId, 
            playerName = PlayerName, 
            region = Region };

    }
}
