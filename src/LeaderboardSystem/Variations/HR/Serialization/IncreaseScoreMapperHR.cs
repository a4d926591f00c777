/*
 * Maps a score-increase response to ranking data, copying the leaderboard ID and previous rank and
 * turning each player's playerData string into a LeaderboardProfileHR through the registered
 * mapper.
 */
using LeaderboardSystem.Models;
using LeaderboardSystem.Models.DTO;
using LeaderboardSystem.Variations.HR.Models;
using Dranolio.Plugins.Utility.Serialization;
using RocketLog;
using RocketUtils.Runtime;
using UnityEngine;

namespace LeaderboardSystem.Variations.HR.Serialization
{
    public class IncreaseScoreMapperHR : ObjectMapper<IncreaseScoreDTO, LeaderboardRankingData>
    {
        public IncreaseScoreMapperHR()
        {
        }

        public override LeaderboardRankingData Map(IncreaseScoreDTO source)
        {
            LeaderboardRankingData model = new LeaderboardRankingData()
            {
                Id = source.leaderboardId,
            };

            // The HR array is stored as base profiles through array covariance.
            LeaderboardProfile[] profiles = GetPlayers(source.players);
            model.Players = profiles;
            model.PreviousRank = source.PreviousRank;

            return model;
        }

        private LeaderboardProfileHR[] GetPlayers(LeaderboardProfileDTO[] players)
        {
            var mapper = PanTypeMapper.GetMapper<string, LeaderboardProfileHR>();
            // Slots keep the input order, and an entry whose data maps to null stays null; for
            // example, three players with the second failing give [p0, null, p2].
            LeaderboardProfileHR[] profiles = new LeaderboardProfileHR[players.Length];
            int i = 0;
            foreach (var profile in players)
            {
                var profileHr = mapper.Map(profile.playerData);
                if (profileHr != null)
                {
                    // Name, level and region are passed back from the parsed data; only ID, rank
                    // and score come from the server record.
                    profileHr.SetData(profile.playerId, profile.rank, profile.score, profileHr.playerName,
                        profileHr.playerLevel, profileHr.region);
                    profiles[i] = profileHr;
                }

                i++;
            }

            return profiles;
        }
    }
}
