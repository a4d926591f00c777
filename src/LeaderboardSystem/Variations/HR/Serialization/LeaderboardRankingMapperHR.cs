/*
 * Maps a ranking response to ranking data. The leaderboard ID is copied, and each player's
 * playerData JSON is parsed into a LeaderboardProfileHR whose ID, rank and score are then replaced
 * by the server record's values.
 */
using LeaderboardSystem.Models;
using LeaderboardSystem.Models.DTO;
using LeaderboardSystem.Variations.HR.Models;
using Dranolio.Plugins.Utility;
using Dranolio.Plugins.Utility.Serialization;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Serialization
{
    public class LeaderboardRankingMapperHR : ObjectMapper<LeaderboardRankingDTO, LeaderboardRankingData>
    {
        public LeaderboardRankingMapperHR()
        {
        }

        public override LeaderboardRankingData Map(LeaderboardRankingDTO source)
        {
            LeaderboardRankingData model = new LeaderboardRankingData()
            {
                Id = source.leaderboardId,
            };

            LeaderboardProfile[] profiles = GetPlayers(source.players);
            model.Players = profiles;

            return model;
        }

        private LeaderboardProfileHR[] GetPlayers(LeaderboardProfileDTO[] players)
        {
            // The output keeps input positions, so an entry that fails to parse leaves a null at
            // its index.
            LeaderboardProfileHR[] profiles = new LeaderboardProfileHR[players.Length];
            int i = 0;
            foreach (var profile in players)
            {
                // Each entry has its own try, so one malformed record is logged and skipped
                // instead of ending the whole mapping.
                try
                {
                    var profileHr =
                        JsonUtility.FromJson<LeaderboardProfileHR>(profile.playerData);
                    if (profileHr != null)
                    {
                        // Name, level, region and picture index are kept from the JSON.
                        profileHr.SetData(profile.playerId, profile.rank, profile.score, profileHr.playerName,
                            profileHr.playerLevel, profileHr.region, profileHr.profilePicture);
                        profiles[i] = profileHr;
                    }
                }
                catch
                {
                    Debug.LogError("Can not parse leaderboard profile. " + profile.playerData);
                }

                i++;
            }

            return profiles;
        }
    }
}
