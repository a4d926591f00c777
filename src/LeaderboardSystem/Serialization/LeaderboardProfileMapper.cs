/*
 * Serializes a LeaderboardProfile to JSON with Unity's JsonUtility, which writes only its public
 * fields: name, level and region, not id, rank or score.
 */
using LeaderboardSystem.Models;
using Dranolio.Plugins.Utility.Serialization;
using UnityEngine;

namespace LeaderboardSystem.Serialization
{
    /// <summary>
    /// Used for serializing player profile.
    /// </summary>
    public class LeaderboardProfileMapper : ObjectMapper<LeaderboardProfile, string>
    {
        public override string Map(LeaderboardProfile source)
        {
            return MapPlayerData(source);
        }
        
        private string MapPlayerData(LeaderboardProfile profile)
        {
            return JsonUtility.ToJson(profile);
        }
    }
}
