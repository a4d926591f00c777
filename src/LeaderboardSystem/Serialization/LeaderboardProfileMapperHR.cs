/*
 * Parses a JSON string into a LeaderboardProfileHR with Unity's JsonUtility; Map only forwards to
 * the private helper.
 */
using LeaderboardSystem.Variations.HR.Models;
using Dranolio.Plugins.Utility.Serialization;
using UnityEngine;

namespace LeaderboardSystem.Serialization
{
    public class LeaderboardProfileMapperHR : ObjectMapper<string, LeaderboardProfileHR>
    {
        public override LeaderboardProfileHR Map(string source)
        {
            return MapPlayerData(source);
        }
        
        private LeaderboardProfileHR MapPlayerData(string profile)
        {
            return JsonUtility.FromJson<LeaderboardProfileHR>(profile);
        }
    }
}
