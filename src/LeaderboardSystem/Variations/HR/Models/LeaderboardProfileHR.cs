/*
 * HR player profile with a profile picture index; mappers parse it from JSON and then apply the
 * server's ID, rank and score through SetData.
 */
using LeaderboardSystem.Models;

namespace LeaderboardSystem.Variations.HR.Models
{
    public class LeaderboardProfileHR: LeaderboardProfile
    {
        /// <summary>
        /// Index into PlayerIconContainer; out-of-range values make the controller pick a seeded
        /// icon.
        /// </summary>
        public int profilePicture;

        public void SetData(long id, uint rank, uint score, string playerName, int playerLevel, string region,
            int profilePicture)
        {
            playerId = id;
            this.rank = rank;
            this.score = score;
            this.playerName = playerName;
            this.playerLevel = playerLevel;
            this.region = region;
            this.profilePicture = profilePicture;
        }
    }
}
