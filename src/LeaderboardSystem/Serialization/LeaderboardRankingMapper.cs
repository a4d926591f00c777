/*
 * Converts a ranking response into LeaderboardRankingData with the leaderboard id and one profile
 * per player; PreviousRank is not set and keeps 0. Each player's playerData string is parsed by
 * the mapper registered for string to LeaderboardProfile, then id, rank and score are copied from
 * the DTO.
 */
#region

using LeaderboardSystem.Models;
using LeaderboardSystem.Models.DTO;
using Dranolio.Plugins.Utility.Serialization;
using UnityEngine;

#endregion

namespace LeaderboardSystem.Serialization
{
    public class LeaderboardRankingMapper : ObjectMapper<LeaderboardRankingDTO, LeaderboardRankingData>
    {
        public override LeaderboardRankingData Map(LeaderboardRankingDTO source)
        {
            return new LeaderboardRankingData
            {
                Id = source.leaderboardId,
                Players = GetPlayers(source.players),
            };
        }

        private LeaderboardProfile[] GetPlayers(LeaderboardProfileDTO[] players)
        {
            // Looked up once per call, not once per player.
            var profileUnmapper = PanTypeMapper.GetMapper<string, LeaderboardProfile>();

            var profiles = new LeaderboardProfile[players.Length];
            var count = 0;

            foreach (var player in players)
            {
                // A failure is logged and leaves that slot null; count still advances, so the
                // array keeps the DTO's order and length.
                try
                {
                    var playerData = profileUnmapper.Map(player.playerData);

                    if (playerData != null)
                    {
                        playerData.SetData(
                            player.playerId,
                            player.rank,
                            player.score,
                            playerData.playerName,
                            playerData.playerLevel,
                            playerData.region
                        );

                        profiles[count] = playerData;
                    }
                }
                catch
                {
                    Debug.LogError("Can not parse leaderboard profile. " + player.playerData);
                }
                
                count++;
            }

            return profiles;
        }
    }
}
