// Stand-in for the game's leaderboard server: the live boards, their rotation and payouts, and the players' unclaimed rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LeaderboardServer
{
    public class LeaderboardStore
    {
        public const string CountryCode = "CN";
        public const long FirstBotId = 1000000;
        private const int RegionalMode = 1, LeagueMode = 2, LeaguePot = 10000, LeagueRewarded = 10;

        private static readonly JsonSerializerOptions JsonOptions =
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static readonly string[] Regions = { "CN", "US", "JP", "KR", "DE", "FR", "GB", "BR", "RU", "IN", "TR" };
        private static readonly string[] Adjectives = { "Lucky", "Swift", "Brave", "Quiet", "Happy", "Clever", "Bold", "Sunny", "Misty", "Jolly" };
        private static readonly string[] Nouns = { "Panda", "Tiger", "Otter", "Crane", "Koala", "Falcon", "Dragon", "Rabbit", "Lotus", "Comet" };

        private readonly long _boardSeconds;
        private readonly int _bots;
        private readonly Random _random;
        private readonly List<Board> _boards = new List<Board>();
        private readonly Dictionary<long, string> _profiles = new Dictionary<long, string>();
        private readonly Dictionary<long, List<object>> _rewards = new Dictionary<long, List<object>>();
        private int _nextBoardId = 101;
        private long _nextBotId = FirstBotId + 1;

        public LeaderboardStore(long boardSeconds, int bots, int seed)
        {
            _boardSeconds = boardSeconds;
            _bots = bots;
            _random = new Random(seed);
            _boards.Add(NewBoard(LeagueMode));
            _boards.Add(NewBoard(RegionalMode));
        }

        public string Init(long playerId)
        {
            CheckPlayerId(playerId);
            Rotate();
            foreach (var board in _boards)
            {
                Join(board, playerId);
            }

            var rewards = _rewards.TryGetValue(playerId, out var list) ? list : new List<object>();
            _rewards.Remove(playerId);
            var rankings = new { leaderboards = _boards.Select(b => new { leaderboardId = b.Id, players = b.ToPlayers() }) };
            return Json(new Dictionary<string, string>
            {
                ["leaderboards"] = Json(_boards.Select(b => b.ToInfo())),
                ["rewards"] = Json(rewards),
                ["countryCode"] = CountryCode,
                ["initRankJson"] = Json(rankings)
            });
        }

        public string IncreaseScore(long playerId, string leaderboardIds, string playerData, long deltaScore)
        {
            CheckPlayerId(playerId);
            Rotate();
            if (!string.IsNullOrEmpty(playerData))
            {
                JsonDocument.Parse(playerData).Dispose();
                _profiles[playerId] = playerData;
            }

            var ids = leaderboardIds.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(int.Parse).Distinct().ToList();
            var result = new List<object>();
            foreach (var id in ids)
            {
                var board = _boards.Find(b => b.Id == id);
                if (board == null)
                {
                    continue;
                }

                var player = Join(board, playerId);
                var previousRank = board.PositionOf(playerId);
                player.Score = Math.Clamp(player.Score + deltaScore, 0, uint.MaxValue);
                player.PlayerData = Profile(playerId);
                board.Rank();
                result.Add(new { leaderboardId = board.Id, previousRank, players = board.ToPlayers() });
            }

            return Json(result);
        }

        // The share of the client's display (LeaderboardControllerHR.GetReward), with Unity's float maths and rounding.
        public static int GetReward(int rank, int rewardedPlayerCount, int soft)
        {
            if (rank > rewardedPlayerCount) return 0;

            float firstValue = 0.5714286f * (1f / (rank + 1) / (Log(rewardedPlayerCount + 1) + 0.57721f +
                    1f / (2 * (rewardedPlayerCount + 1)) -
                    1f / (12 * (rewardedPlayerCount + 1) * (rewardedPlayerCount + 1)) - 1f) * soft);

            double secondValue = 0.4285714328289032 * (1f / (rank + 23) / (Log(rewardedPlayerCount + 23) + 0.57721 +
                    1f / (2 * (rewardedPlayerCount + 23)) -
                    1f / (12 * (rewardedPlayerCount + 23) * (rewardedPlayerCount + 23)) - 3.7342915534973145) * soft);

            return RoundToInt(RoundToInt((float)(firstValue + secondValue)) * 1f / 10f) * 10;
        }

        private static float Log(float f) => (float)Math.Log(f);

        private static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);

        private static string Json(object value) => JsonSerializer.Serialize(value, JsonOptions);

        private void Rotate()
        {
            var now = DateTimeOffset.UtcNow;
            for (var i = 0; i < _boards.Count; i++)
            {
                if (_boards[i].HasEnded(now))
                {
                    Settle(_boards[i]);
                    _boards[i] = NewBoard(_boards[i].Mode);
                }
            }
        }

        private void Settle(Board board)
        {
            board.Rank();
            for (var i = 0; i < board.Players.Count; i++)
            {
                var player = board.Players[i];
                var soft = GetReward(i + 1, board.RewardedPlayerCount, board.TotalSoft);
                if (player.IsBot || soft <= 0)
                {
                    continue;
                }

                if (!_rewards.TryGetValue(player.Id, out var list))
                {
                    _rewards[player.Id] = list = new List<object>();
                }

                var reward = Json(new { mode = board.Mode, rank = i + 1, soft });
                list.Add(new { sourceType = 1, sourceId = board.Id, reward });
                Console.Error.WriteLine($"board {board.Id} ended: player {player.Id} rank {i + 1} earns {reward}");
            }

            Console.Error.WriteLine($"board {board.Id} (mode {board.Mode}) ended");
        }

        private Board NewBoard(int mode)
        {
            var league = mode == LeagueMode;
            var size = _bots + 1;
            var board = new Board
            {
                Id = _nextBoardId++,
                Mode = mode,
                ExpiresOn = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _boardSeconds,
                Level = league ? 2 : 1,
                Region = CountryCode,
                TotalSoft = league ? LeaguePot : 0,
                RewardedPlayerCount = league ? Math.Min(LeagueRewarded, size) : 0,
                PromotionRank = league ? Math.Min(LeagueRewarded, size) : -1,
                RelegationRank = league && size / 6 > 0 ? size - size / 6 + 1 : -1
            };
            for (var k = 0; k < _bots; k++)
            {
                var playerData = Json(new
                {
                    playerName = Adjectives[_random.Next(Adjectives.Length)] + Nouns[_random.Next(Nouns.Length)],
                    playerLevel = _random.Next(1, 60),
                    region = league ? Regions[_random.Next(Regions.Length)] : CountryCode,
                    profilePicture = _random.Next(10)
                });
                board.Players.Add(new BoardPlayer { Id = _nextBotId++, IsBot = true, Score = _random.Next(50, 20000), PlayerData = playerData });
            }

            board.Rank();
            Console.Error.WriteLine($"board {board.Id} (mode {mode}) opened, ends at {board.ExpiresOn}");
            return board;
        }

        private static void CheckPlayerId(long playerId)
        {
            if (playerId <= 0 || playerId >= FirstBotId)
            {
                throw new ArgumentException($"playerId must be between 1 and {FirstBotId - 1}");
            }
        }

        private BoardPlayer Join(Board board, long playerId)
        {
            var player = board.Players.Find(p => p.Id == playerId);
            if (player == null)
            {
                player = new BoardPlayer { Id = playerId, PlayerData = Profile(playerId) };
                board.Players.Add(player);
            }

            return player;
        }

        private string Profile(long playerId) => _profiles.TryGetValue(playerId, out var data)
            ? data
            : Json(new { playerName = "Player", playerLevel = 0, region = CountryCode, profilePicture = 0 });
    }
}
