// Stand-in for the game's leaderboard server: one board (League or Regional) and its bracket, held in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LeaderboardServer
{
    public class Board
    {
        public int Id;
        public int Mode;
        public long ExpiresOn;
        public int Level;
        public string Region;
        public int TotalSoft;
        public int RewardedPlayerCount;
        public int PromotionRank;
        public int RelegationRank;
        public List<BoardPlayer> Players = new List<BoardPlayer>();

        public bool HasEnded(DateTimeOffset now) => now >= DateTimeOffset.FromUnixTimeSeconds(ExpiresOn);

        public int PositionOf(long playerId) => Players.FindIndex(p => p.Id == playerId) + 1;

        // Best first; equal scores keep their order, as the client's own bubble sort does.
        public void Rank() => Players = Players.OrderByDescending(p => p.Score).ToList();

        public object ToInfo() => new
        {
            id = Id,
            expiresOn = ExpiresOn,
            level = Level,
            gameId = 1,
            mode = Mode,
            region = Region,
            totalReward = "{\"soft\":" + TotalSoft + "}",
            rewardedPlayerCount = RewardedPlayerCount,
            promotionRank = PromotionRank,
            relegationRank = RelegationRank
        };

        public object[] ToPlayers() => Players.Select((p, i) => (object)new
        {
            playerId = p.Id,
            rank = i + 1,
            score = p.Score,
            playerData = p.PlayerData
        }).ToArray();
    }
}
