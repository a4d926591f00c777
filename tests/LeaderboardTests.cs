// The leaderboard and league rewards, through the scene as Play builds it against the server stand-in on a free
// loopback port: what the player does first, then the rules (local ranking when the server fails, expiry, shares, de-duplication).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Assets.Game.Packages.PanLeaderboard.Scripts.Controllers;
using Dranolio.Plugins.PanNavigation;
using Dranolio.Plugins.PanRewards.Controllers;
using Game.Scripts.Models;
using LeaderboardSystem.Behaviours;
using LeaderboardSystem.Models.DTO;
using LeaderboardSystem.Models.UI;
using LeaderboardSystem.Variations.HR.Models;
using LeaderboardSystem.Variations.HR.Controllers;
using Play.Scene;
using RocketAd;
using RewardSystem.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    public class LeaderboardTests
    {
        // The server stand-in as a process of its own; Play's --server points the game at it.
        private sealed class Server : IDisposable
        {
            /// <summary>
            /// The child process running the server. It lives until Dispose.
            /// </summary>
            private readonly Process _process;
            /// <summary>
            /// The base address the server reported, with the trailing slash removed.
            /// </summary>
            public readonly string Url;

            public Server(params string[] args)
            {
                // Every stream is redirected: stdout carries the address line, stderr is drained
                // below, and stdin is closed in Dispose to end the server.
                var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
                // Port 0 lets the system pick a free port. Extra arguments such as the seed or
                // board length follow.
                foreach (var arg in new[] { typeof(LeaderboardServer.LeaderboardStore).Assembly.Location, "--port", "0" }.Concat(args))
                {
                    info.ArgumentList.Add(arg);
                }
                _process = Process.Start(info);
                // Reads stderr in the background so a full pipe cannot block the child.
                _process.BeginErrorReadLine();
                // Blocks until the server prints its first line, then keeps the address after
                // "listening on ".
                Url = _process.StandardOutput.ReadLine().Replace("listening on ", "").TrimEnd('/');
                // Set before Start, so the scene the test builds next talks to this server.
                SceneBuilder.ServerUrl = Url;
            }

            // Adds points to the player on both boards straight at the server (a score from an earlier session).
            public void Give(int points)
            {
                // Player 1 on boards 101 and 102, the two boards the game loads.
                var form = new Dictionary<string, string> { ["playerId"] = "1", ["leaderboards"] = "101,102", ["deltaScore"] = points.ToString() };
                using var client = new HttpClient();
                // Blocks on the request, and EnsureSuccessStatusCode throws if the server refuses
                // it.
                client.PostAsync(Url + "/leaderboard/increaseScore", new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
            }

            public void Dispose()
            {
                // Cleared first, so a later Start in the same test no longer aims at this server.
                SceneBuilder.ServerUrl = null;
                if (!_process.HasExited)
                {
                    // Closing stdin asks the server to stop. If it has not exited within five
                    // seconds it is killed.
                    _process.StandardInput.Close();
                    if (!_process.WaitForExit(5000))
                    {
                        _process.Kill();
                    }
                }
            }
        }

        /// <summary>
        /// The league board, mode 2. It is null until the boards are loaded.
        /// </summary>
        private static Leaderboard League => LeaderboardControllerHR.Instance.GetLeaderboardByMode(2);

        // Frames until done, paced so that the server's answers (real time) arrive.
        private static void Wait(Func<bool> done)
        {
            // Measured in real time, because the server answers in real time rather than in engine
            // frames.
            var timeout = DateTime.UtcNow.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.UtcNow < timeout, "timed out; screen:\n" + Shown);
                EngineHost.Step();
                // The pause lets the HTTP replies arrive between frames.
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// The null-conditional covers the time before the league exists. Pending must be false so
        /// that no request is still in flight.
        /// </summary>
        private static void Started() => Wait(() => League?.RankingData != null && !League.Pending);

        private static void OpenBoards()
        {
            Do("tap LeaderboardButton");
            // Done when rows are shown, or when the board shows its retry state instead.
            Wait(() => Column("Name").Count > 0 || Shown.Contains("TryAgain"));
        }

        // The text of a row of the open board: "Rank", "Name", "Score" or "RewardIndicator/Reward".
        private static List<string> Column(string name) =>
            Shown.Split('\n').Where(l => l.Contains("Row(Clone)/" + name + ": ")).Select(l => l.Substring(l.IndexOf(": ") + 2).TrimEnd('\r')).ToList();

        [Fact]
        public void StartFetchesBoardsThatThePopupShowsAroundThePlayer()
        {
            // Seed 52 fixes the bots, so ranks, names and rewards are the same on every run.
            using var server = new Server("--seed", "52");
            Start();
            Started();
            OpenBoards();
            var screen = Shown;
            Assert.Contains("TabText: 总榜", screen);
            Assert.Contains("ZoneRow(Clone)/zoneText: 奖励圈", screen);
            Assert.Contains("ZoneRow(Clone)/zoneText: 降级圈", screen);
            Assert.Contains("Countdown/Text: 剩余: 6 天 23 小时", screen);
            // Thirty rows ranked 1 to 30. The new player, with no points, is last.
            Assert.Equal(Enumerable.Range(1, 30).Select(r => r + "."), Column("Rank"));
            Assert.Equal("你", Column("Name").Last());
            // Ten rows carry a reward, the first paying 1.92k.
            Assert.Equal(10, Column("RewardIndicator/Reward").Count);
            Assert.Equal("1.92k", Column("RewardIndicator/Reward")[0]);

            Do("tap 你");
            Wait(() => Shown.Contains("PlayerInfoOverlay/nameText: 你"));
            Assert.Contains("PlayerInfoOverlay/rankText: 30.", Shown);
            Run(0.5f);
            // Closing the overlay and switching to the other tab: the same thirty rows, but that
            // tab pays no rewards.
            Do("tap PlayerInfoOverlay/Buttons/CloseButton", "tap 总榜");
            Run(0.5f);
            Assert.DoesNotContain("PlayerInfoOverlay", Shown);
            Assert.Equal(30, Column("Name").Count);
            Assert.Empty(Column("RewardIndicator/Reward"));
        }

        [Fact]
        public void ThrowPointsReachTheServerAndARankClimbShowsThenTheAdStep()
        {
            using var server = new Server("--seed", "52");
            // Puts the player at 50 on both boards before the game starts, which still ranks 30th.
            server.Give(50);
            Start();
            Started();
            Assert.Equal(30, League.PlayerRank);
            Do("throw " + Aim(0));
            Wait(() => Column("Name").Count > 0);
            // the server's bracket: 50 + this throw's points, past the bot with 53
            Assert.Equal(29, League.PlayerRank);
            Assert.Equal(30, League.PlayerPreviousRank);
            Assert.True(League.RankingData.Players[28].Score > 53);
            Assert.Contains("29.", Column("Rank"));

            var shown = PlayerData.InterstitialCount;
            // Puts the last interstitial 201 seconds back, so the ad step after the climb popup is
            // free to run.
            RocAdController.Instance.InterstitialLastShownAt = DateTime.UtcNow.AddSeconds(-201);
            Wait(() => !Shown.Contains("LeaderboardProgressPopup"));
            Wait(() => PlayerData.InterstitialCount == shown + 1);
        }

        [Fact]
        public void WithoutTheServerTheGameRanksAndSavesLocally()
        {
            // Not in a using block, because it is disposed halfway to make the later requests
            // fail.
            var server = new Server("--seed", "52");
            server.Give(50);
            Start();
            Started();
            // From here every request fails, and the throw's points must be ranked locally.
            server.Dispose();
            Do("throw " + Aim(0));
            Wait(() => League.RankingData.Players.Any(p => p.IsPlayer && p.Score > 50) && !League.Pending);
            Assert.Equal(29, League.PlayerRank);
            // The local ranking is saved as JSON under "initRankJson". On board 101 the player, id
            // 1, sits at index 28, above the next row.
            var saved = JsonUtility.FromJson<LeaderboardSystem.Models.DTO.LeaderboardRankingCollectionDTO>(PlayerPrefs.GetString("initRankJson"));
            var players = saved.Leaderboards.First(b => b.leaderboardId == 101).players;
            Assert.Equal(1, players[28].playerId);
            Assert.True(players[28].score > players[29].score);
        }

        [Fact]
        public void BoardEndClosesThePopupAndPaysItsRankShareOnce()
        {
            // Five bots and a three-second board, so the board ends inside the test. The player is
            // sixth of six.
            using var server = new Server("--seed", "52", "--bots", "5", "--board-seconds", "3");
            Start();
            Started();
            OpenBoards();
            var share = Column("RewardIndicator/Reward").Last();
            // The player's row is the last one, so its reward is the player's share.
            Assert.Equal("1.16k", share);
            var endsAt = League.Data.ExpiresOn;
            // Four seconds are past the three-second board, so the popup closes and a reopened
            // board only offers a retry.
            Run(4);
            Assert.DoesNotContain("TabText", Shown);
            OpenBoards();
            Assert.Contains("Board(Clone)/TryAgain", Shown);
            Assert.Empty(Column("Name"));

            // Waits in real time until a second past the board's end, so the next start finds it
            // finished.
            while (DateTime.UtcNow <= endsAt.AddSeconds(1))
            {
                Thread.Sleep(100);
            }
            Restart();
            Wait(() => Shown.Contains("LeagueRewardPopup/amountText: " + share));
            Assert.Contains("messageText: You've completed at 6. Place!", Shown);
            var coins = PlayerData.CoinAmount;
            Do("tap ClaimButton");
            // The claim pays 1.16k, which is 1160 coins.
            Assert.Equal(coins + 1160, PlayerData.CoinAmount);

            Restart();
            Started();
            // A second restart must not offer the same reward again, and the coins stay where the
            // one claim left them.
            Run(2);
            Assert.DoesNotContain("LeagueRewardPopup", Shown);
            Assert.Equal(coins + 1160, PlayerData.CoinAmount);
        }

        [Fact]
        public void RewardsAreStoredOncePerSourceAndClaimingOneKeepsTheOthers()
        {
            Start();
            // The first two entries share source type 1 and source 101, and the third comes from
            // 103.
            PanRewardsController.Rewards.PushRewardData("[" +
                "{\"sourceType\":1,\"sourceId\":101,\"reward\":\"{\\\"mode\\\":2,\\\"rank\\\":6,\\\"soft\\\":1160}\"}," +
                "{\"sourceType\":1,\"sourceId\":101,\"reward\":\"{\\\"mode\\\":2,\\\"rank\\\":6,\\\"soft\\\":1160}\"}," +
                "{\"sourceType\":1,\"sourceId\":103,\"reward\":\"{\\\"mode\\\":2,\\\"rank\\\":2,\\\"soft\\\":1950}\"}]");
            // The duplicate is stored once, which leaves two rewards.
            Assert.Equal(2, Singleton<RewardData>.Instance.UnclaimedRewards.Count);
            // "1:101" is the source type and id, the key the duplicate was merged on.
            PanRewardsController.ClaimReward("1:101");
            Assert.Equal(1, Singleton<RewardData>.Instance.UnclaimedRewards.Count);

            Restart();
            // The reward still unclaimed, rank 2 with 1950, is the one offered after the restart.
            Until(() => Shown.Contains("LeagueRewardPopup/amountText: 1.95k"));
            Assert.Contains("You've completed at 2. Place!", Shown);
        }

        [Fact]
        public void RewardDescriptorKeepsTheSourceType()
        {
            var reward = new LeaderboardSystem.Variations.HR.Models.LeagueReward(2, 6, 1160);
            // Same source id, different source type: the descriptors must differ.
            Assert.NotEqual(new Dranolio.Plugins.PanRewards.Models.RewardModel(1, 101, reward).GetDescriptor(),
                new Dranolio.Plugins.PanRewards.Models.RewardModel(2, 101, reward).GetDescriptor());
            // A league reward's descriptor also depends on its mode.
            Assert.NotEqual(reward.GetDescriptor(), new LeaderboardSystem.Variations.HR.Models.LeagueReward(1, 6, 1160).GetDescriptor());
        }

        // A failed score sent to the league alone keeps the regional board tracked and saved.
        [Fact]
        public void AFailedScoreForOneBoardKeepsTheOthers()
        {
            var server = new Server("--seed", "52");
            Start();
            Started();
            server.Dispose();
            // Leaves only the league in the ids, so the throw's score is sent to that board alone
            // and fails.
            LeaderboardDataHR.Instance.LeagueIds.Clear();
            LeaderboardDataHR.Instance.LeagueIds.Add(2, League.LeaderboardId);
            Do("throw " + Aim(0));
            Wait(() => League.RankingData.Players.Any(p => p.IsPlayer && p.Score > 0) && !League.Pending);
            Assert.NotNull(LeaderboardControllerHR.Instance.GetLeaderboardByMode(1));
            var saved = JsonUtility.FromJson<LeaderboardRankingCollectionDTO>(PlayerPrefs.GetString("initRankJson"));
            // The regional board is still tracked, and the saved ranking keeps both 101 and 102.
            Assert.Equal(new[] { 101, 102 }, saved.Leaderboards.Select(b => b.leaderboardId));
        }

        [Fact]
        public void DataAskedForABoardThatIsNotThereAnswersAFailure()
        {
            using var server = new Server("--seed", "52");
            Start();
            Started();
            bool? answer = null;
            // Board 999 does not exist. The answer is checked right after the call, so the
            // callback must already have run with false.
            LeaderboardControllerHR.Instance.GetLeaderboardData((ok, data) => answer = ok, false, League.LeaderboardId, 999);
            Assert.False(answer);
        }

        [Fact]
        public void InitHandlersGetTheBoardsAndASecondSetReplacesThem()
        {
            using var server = new Server("--seed", "52");
            Start();
            Started();
            LeaderboardCollectionDTO collection = null;
            // Registered after the boards are loaded. The assertion right after it expects the
            // handler to have run already.
            LeaderboardServerConnector.Instance.DoAfterInitialized(c => collection = c);
            Assert.Equal(2, collection.Leaderboards.Length);
            var old = League;
            LeaderboardControllerHR.Instance.SetLeaderboardCollection(collection.Leaderboards);
            Assert.Equal(2, LeaderboardControllerHR.Instance._leaderboards.Count);
            // The second set replaces the boards rather than adding to them: two boards remain,
            // and the league is a new object.
            Assert.NotSame(old, League);
        }

        [Fact]
        public void AClimbPopupWithoutRowsClosesItself()
        {
            Start();
            var log = Logged(() =>
            {
                // A climb popup with empty parameters, so it has no rows to show.
                Nav.Popup.Register(new LeaderboardProgressPopupParams(new LeaderboardParams()));
                Run(2);
            });
            // The popup must close on its own without its background left behind and without
            // logging an exception.
            Assert.DoesNotContain("PopupBackground", Shown);
            Assert.DoesNotContain("Exception", log);
        }

        // A climb in the middle of the league: the popup's list opens at the player's row and stays there.
        [Fact]
        public void AClimbInTheMiddleOpensAtThePlayerWithoutAJump()
        {
            using var server = new Server("--seed", "52");
            // 9052 points put the player in the middle of the league, not at either end.
            server.Give(9052);
            Start();
            Started();
            Do("throw " + Aim(0));
            Wait(() => Shown.Contains("Progress/List/Container/LeagueRow"));
            var list = GameObject.Find("Progress/List").GetComponent<ScrollRect>().content;
            var opened = list.anchoredPosition.y;
            Run(0.2f);
            // The scroll position read when the player's row first appears must not move in the
            // next 0.2 seconds.
            Assert.Equal(list.anchoredPosition.y, opened);
        }

        // A minute on, the board is read again from the boards in memory: the other players keep their pictures.
        [Fact]
        public void ABoardReadAgainKeepsThePictures()
        {
            using var server = new Server("--seed", "52");
            Start();
            Started();
            OpenBoards();
            var pictures = Column("profilePicture");
            Do("key escape");
            // Sixty-one seconds pass, past the one-minute mark, so the board is read again before
            // it is shown.
            Run(61);
            OpenBoards();
            Assert.Equal(pictures, Column("profilePicture"));
        }
    }
}
