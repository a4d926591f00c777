using LeaderboardSystem.Models;

namespace LeaderboardSystem.Variations.HR.Models
{
    public class LeaderboardProfileHR: LeaderboardProfile
    {
        public int profilePicture;

        public void SetData(long id, uint rnk, uint scr, string playerName, int playerLevel, string region,
            int profilePicture)
        {
            playerId = id;
            rank = rnk;
            score = scr;
            this.playerName = playerName;
            this.playerLevel = playerLevel;
            this.region = region;
            this.profilePicture = profilePicture;
        }
    }
}
