/*
 * Converts a score-increase response into LeaderboardRankingData, keeping its id and previous
 * rank. Each player's playerData JSON becomes a LeaderboardProfile, then id, rank and score are
 * taken from the DTO fields.
 */
using LeaderboardSystem.Models;
using LeaderboardSystem.Models.DTO;
using Dranolio.Plugins.Utility.Serialization;
using UnityEngine;

namespace LeaderboardSystem.Serialization
{
    public class IncreaseScoreMapper : ObjectMapper<IncreaseScoreDTO, LeaderboardRankingData>
    {
        public override LeaderboardRankingData Map(IncreaseScoreDTO source)
        {
            return new LeaderboardRankingData
            {
                Id = source.leaderboardId,
                Players = GetPlayers(source.players),
                PreviousRank = source.PreviousRank
            };
        }
        
        /// <summary>
        /// The output array matches the input's length and order; an entry whose JSON parses to
        /// null leaves its slot null, since count advances either way. Unlike
        /// LeaderboardRankingMapper, a parse exception is not caught here.
        /// </summary>
        private LeaderboardProfile[] GetPlayers(LeaderboardProfileDTO[] players)
        {
            var profiles = new LeaderboardProfile[players.Length];
            var count = 0;

            foreach (var player in players)
            {
                var playerData = JsonUtility.FromJson<LeaderboardProfile>(player.playerData);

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

                count++;
            }

            return profiles;
        }
    }
}
