/*
 * Serializes a LeaderboardProfileHR to JSON with Unity's JsonUtility, the inverse of the parsing
 * done in LeaderboardRankingMapperHR.
 */
using LeaderboardSystem.Variations.HR.Models;
using Dranolio.Plugins.Utility.Serialization;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Serialization
{
    public class LeaderboardProfileUnmapperHR : ObjectMapper<LeaderboardProfileHR, string>
    {
        public override string Map(LeaderboardProfileHR source)
        {
            return MapPlayerData(source);
        }

        private string MapPlayerData(LeaderboardProfileHR profile)
        {
            // JsonUtility writes serializable fields only, not properties.
            return JsonUtility.ToJson(profile);
        }
    }
}
