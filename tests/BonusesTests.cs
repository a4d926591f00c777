// Bonuses, through the scene as Play builds it: what the player does first, then the rules it rests on.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ByteDance.Union;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using RocketAd;
using UnityEngine;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    public class BonusesTests
    {
        /// <summary>
        /// Waits until the throw and its chain are over. No merge is running, the next ball exists
        /// and its transform has stopped tweening. The null check comes before the transform is
        /// read, so the &amp;&amp; order keeps it from throwing while no ball exists between
        /// throws.
        /// </summary>
        private static void Settle() => Until(() => !BallSortingController.Merging && ThrowingBallBehaviour.CurrentBall != null &&
                                                    !DG.Tweening.DOTween.IsTweening(ThrowingBallBehaviour.CurrentBall.transform));

        // A saved game: the ring (ball numbers, 1 = "2"), the next ball, no tutorial.
        private static void Saved(int next, params int[] ring)
        {
            // Meant to run as Start's prepare callback, so the scene starts from this ring and
            // next ball.
            PlayerData.IsTutorial = false;
            PlayerData.Balls = ring.ToList();
            PlayerData.LastThrowingBall = next;
        }

        // One merge of 1 + 1 (one point): the ball goes in between the 2 and the 32 of 8 2 32 128.
        private static void SmallRing() => Saved(1, 3, 1, 5, 7);

        /// <summary>
        /// Throws at the angle and waits for the ring to settle, so the assertions after it see the
        /// finished chain. Tests that must watch the popup while the chain is still running send
        /// the throw through Do and wait on the screen instead.
        /// </summary>
        private static void ThrowAt(float degrees)
        {
            Do("throw " + Aim(degrees));
            Settle();
        }

        /// <summary>
        /// Parses the gauge line as a whole number in the invariant culture. int.Parse throws on an
        /// empty line, so callers check for "" first while the popup may not be shown yet.
        /// </summary>
        private static int Gauge => int.Parse(Line("gauge"), CultureInfo.InvariantCulture);


        [Fact]
        public void LongChainOpensMultiplyPopupAndTheArrowPicksTheReward()
        {
            // The thrown 1 meets the 1 and chains through 2, 3, 4 and 5, which is five merges.
            // With 0.2 more bonus per earlier merge that gives 1 + 2.4 + 4.2 + 6.4 + 9 = 23
            // points. Five merges are enough to open the multiply popup.
            Start(prepare: () => Saved(1, 5, 4, 3, 2, 1, 8, 7));
            Do("throw " + Aim(230));
            Until(() => Shown.Contains("MultiplyPopup/pointsText: 23"));
            // Read as soon as the popup shows, so this is the gauge's first value. It is only
            // asserted after the gauge is seen dropping below 56, which proves it moves down from
            // 105.
            var start = Gauge;
            Until(() => Gauge < 56);
            Assert.Equal(105, start);
            // Taps once the arrow has passed below -38. The test expects the chain's points times
            // ten from there: 23 + 23 × 10 = 253.
            Until(() => Gauge < -38);
            Do("tap MultiplyButton");
            Until(() => !Shown.Contains("MultiplyPopup"));
            // the chain's 23 points, then x10 from the arrow's area
            Assert.Equal(253, (double)PlayerData.Score, 3);
        }

        [Fact]
        public void ArrowInTheLastAreaGivesRainbowBallsAndNoThanksCloses()
        {
            Start(prepare: () => Saved(1, 5, 4, 3, 2, 1, 8, 7));
            Do("throw " + Aim(230));
            // Waits for the gauge's last area, below -81. The empty-line check keeps Gauge from
            // parsing before the popup's gauge exists.
            Until(() => Line("gauge") != "" && Gauge < -81);
            Do("tap MultiplyButton");
            Until(() => !Shown.Contains("MultiplyPopup"));
            // The last area gives two rainbow balls on top of the one already held, and it adds no
            // points, so the score stays at the chain's 23.
            Assert.Equal(1 + 2, PlayerData.RainbowBallFreeUsages);
            Assert.Equal(23, (double)PlayerData.Score, 3);

            // A fresh start with the same ring checks the other way out: declining keeps the
            // chain's points and adds nothing.
            Start(prepare: () => Saved(1, 5, 4, 3, 2, 1, 8, 7));
            Do("throw " + Aim(230));
            Until(() => Shown.Contains("MultiplyPopup"));
            Do("tap NoThanksButton");
            Until(() => !Shown.Contains("MultiplyPopup"));
            Assert.Equal(23, (double)PlayerData.Score, 3);
        }

        [Fact]
        public void ComboBonusGrowsWithTheChain()
        {
            // four merges (not more than ComboCountForRewardPopupActive): no popup
            Start(prepare: () => Saved(1, 4, 3, 2, 1, 8, 7));
            // Four merges: 1 + 2 × 1.2 + 3 × 1.4 + 4 × 1.6 = 14 points.
            ThrowAt(210);
            // Leaves time for a popup to appear, so its absence is meaningful.
            Run(2);
            Assert.DoesNotContain("MultiplyPopup", Shown);
            Assert.Equal(1 + 2 * 1.2 + 3 * 1.4 + 4 * 1.6, (double)PlayerData.Score, 3);
            // six merges: each adds its number with 0.2 more bonus per merge before it
            Start(prepare: () => Saved(1, 6, 5, 4, 3, 2, 1, 9, 8));
            Do("throw " + Aim(250));
            // The six merges add up to 23 from the five-merge case plus 6 × 2.0, which is 35.
            Until(() => Shown.Contains("MultiplyPopup/pointsText: 35"));
        }

        [Fact]
        public void BalloonClaimStartsDoubleScoreAndLaterClaimsNeedAnAd()
        {
            Start(prepare: () =>
            {
                SmallRing();
                // An interval of zero and an almost-zero claim delay let a balloon appear right
                // after the spawn timer starts, and let the next one follow at once.
                GameConfig.Instance.BaloonSpawnInterval = 0;
                GameConfig.Instance.BalloonClaimSpawnDelay = 0.01f;
            });
            // the spawn timer starts at the first sort of the ring (after a throw)
            ThrowAt(135);
            Until(() => Line("marks").Contains("BalloonButton"));
            // its spawn and exit points and the two rays found the ground (the scene's gizmos)
            Assert.Equal(4, EngineHost.DrawGizmos().Count(g => g.StartsWith("sphere") || g.StartsWith("line")));
            Assert.Contains("Level/Center/Text", Shown);
            Do("tap BalloonButton");
            // The first claim is free and starts the x2 multiplier. The badge, the level text
            // moved to the side and the timer all show it.
            Until(() => Shown.Contains("Multiplier/Badge/Text: X2"));
            Assert.Contains("Level/Side/Text: 等级 1", Shown);
            Assert.Contains("Multiplier/Timer/Text: 0", Shown);
            Assert.Equal(2, PlayerData.CurrentMultiplier);

            // the next balloon (almost no delay here) is claimed through a rewarded ad, which extends the timer
            Until(() => Line("marks").Contains("BalloonButton"));
            // Captures the log of the second claim, which should go through a rewarded ad and push
            // the timer up to 09:5x.
            var log = Logged(() =>
            {
                Do("tap BalloonButton");
                Until(() => Shown.Contains("Multiplier/Timer/Text: 09:5"));
            });
            Assert.Contains("[LG] rewarded ad shown", log);

            // The multiplier and its timer are expected to survive a restart.
            Restart();
            Assert.Contains("Multiplier/Badge/Text: X2", Shown);
            Assert.Contains("Multiplier/Timer/Text: 09:5", Shown);
        }

        [Fact]
        public void MultiplierEndTimeSurvivesARestartAndAnExpiredOneResets()
        {
            // Stores a x2 multiplier ending the given number of minutes from now, as a UTC time
            // string in the invariant culture. A negative count gives an end time that has already
            // passed.
            void SavedBonus(int minutes)
            {
                PlayerData.CurrentMultiplier = 2;
                PlayerData.BonusEndTime = DateTime.UtcNow.AddMinutes(minutes).ToString(CultureInfo.InvariantCulture);
            }

            Start(prepare: () => SavedBonus(3));
            Until(() => Shown.Contains("Multiplier/Timer/Text: 02:5"));
            Assert.Contains("Multiplier/Badge/Text: X2", Shown);
            Assert.True(MultiplierController.Instance.IsTimerActive);

            // With the end time a minute past, the start resets the multiplier to 1 and the end
            // time to empty. It also hides the multiplier UI and shows the centred level text
            // instead.
            Start(prepare: () => SavedBonus(-1));
            Assert.Equal(1, PlayerData.CurrentMultiplier);
            Assert.Equal("", PlayerData.BonusEndTime);
            Assert.DoesNotContain("Multiplier/", Shown);
            Assert.Contains("Level/Center/Text", Shown);
        }

        [Fact]
        public void BalloonsSpawnAgainAfterADefeat()
        {
            // Eighteen balls alternating between 5 and 6, so no two neighbours match and no throw
            // of a 1 can merge.
            var ring = Enumerable.Range(0, 18).Select(i => 5 + i % 2).ToArray();
            Start(prepare: () =>
            {
                Saved(1, ring);
                // A long interval keeps balloons from spawning before the defeat. Zero afterwards
                // lets one spawn soon after the new round starts.
                GameConfig.Instance.BaloonSpawnInterval = 1000;
            });
            // The 19th ball fills the ring, and the next throw bursts it.
            ThrowAt(5);
            Do("throw " + Aim(185));
            Until(() => Shown.Contains("DefeatPanel/ContinueButton"));
            GameConfig.Instance.BaloonSpawnInterval = 0;
            Do("tap ContinueButton");
            // Continue starts a new ring of ten balls. The test then needs one throw to start the
            // spawn timer again before a balloon appears.
            Until(() => Line("ring").Split(' ').Length == 10);
            Settle();
            ThrowAt(0);
            Until(() => Line("marks").Contains("BalloonButton"));
        }

        [Fact]
        public void AcceptedShuffleSwapsPairsThenDoublesScore()
        {
            // Shipped, BallAmountForShuffleCheck (20) equals MaxBallCountForDefeat: the ring bursts before it holds 20, so the
            // popup never opens. With 6:
            Start(prepare: () =>
            {
                // The thrown 1 merges with the 1 into a 2, which leaves six balls. That meets the
                // check amount of 6 set below.
                Saved(1, 3, 1, 5, 7, 9, 11);
                PlayerData.PlayerLevel = 4;
                PlayerData.Score = 432;
                GameConfig.Instance.BallAmountForShuffleCheck = 6;
            });
            ThrowAt(90);
            Until(() => Shown.Contains("ShufflePopup/bonusTimeText: Stars for 30 Mins!"));
            // The parentheses mark the aimed ball, so they are stripped to compare only the
            // numbers.
            var before = Line("ring").Replace("(", "").Replace(")", "");
            Do("tap ShuffleButton");
            Until(() => Shown.Contains("Multiplier/Timer/Text: 29:5"));
            Settle();
            var after = Line("ring").Replace("(", "").Replace(")", "");
            // A shuffle changes the order but keeps the same balls. Sorting both lists checks that
            // no number was added or lost.
            Assert.NotEqual(before, after);
            Assert.Equal(before.Split(' ').OrderBy(s => s), after.Split(' ').OrderBy(s => s));
            Assert.Contains("Multiplier/Badge/Text: X2", Shown);
            // After accepting, the next check is expected three levels on, at 5 + 3.
            Assert.Equal(5 + 3, PlayerData.NextShuffleCheckLevel);
        }

        [Fact]
        public void ShuffleCheckMovesOnWhetherOrNotThePopupShows()
        {
            // With 6 the popup opens and is declined. With 20 the six-ball ring is below the
            // amount and no popup shows. Both cases must end the same way.
            foreach (var amount in new[] { 6, 20 })
            {
                Start(prepare: () =>
                {
                    Saved(1, 3, 1, 5, 7, 9, 11);
                    PlayerData.PlayerLevel = 4;
                    PlayerData.Score = 432;
                    GameConfig.Instance.BallAmountForShuffleCheck = amount;
                });
                var ring = Line("ring");
                ThrowAt(90);
                Run(3);
                if (amount == 6)
                {
                    Assert.Contains("ShufflePopup", Shown);
                    Do("tap NoShuffleButton");
                }
                Run(1);
                Assert.DoesNotContain("ShufflePopup", Shown);
                // In both cases the next check level moves on, no multiplier starts and the ring
                // keeps its unshuffled order.
                Assert.Equal(5 + 3, PlayerData.NextShuffleCheckLevel);
                Assert.Equal(1, PlayerData.CurrentMultiplier);
                Assert.Equal("8 4 32 128 512 2048", Line("ring").Replace("(", "").Replace(")", ""));
            }
        }

        [Fact]
        public void AutoShuffleRunsWhenEnabled()
        {
            // Shipped AutoShuffleEnabled is false: nothing ever auto-shuffles. Enabled, level 10 shuffles without a popup.
            Start(prepare: () =>
            {
                // Level 9 with this score is set so that the throw reaches level 10, where the
                // auto shuffle is expected.
                Saved(1, 3, 1, 5, 7, 9, 11);
                PlayerData.PlayerLevel = 9;
                PlayerData.Score = 1074;
                GameConfig.Instance.AutoShuffleEnabled = true;
            });
            ThrowAt(90);
            Until(() => Shown.Contains("ShufflingText(Clone): 打乱"));
            Settle();
            Assert.NotEqual("8 4 32 128 512 2048", Line("ring").Replace("(", "").Replace(")", ""));
            Assert.Equal(1, PlayerData.CurrentMultiplier);
            // The auto shuffle starts no multiplier and moves its next check on to level 20.
            Assert.Equal(20, PlayerData.NextAutoShuffleCheck);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LevelUpPopupClosesByItselfThenAnInterstitialOrRateUs(bool adReady)
        {
            Start(prepare: () =>
            {
                SmallRing();
                // The thrown 1 merges once for one point, so 105 becomes 106 and the level-up
                // popup opens for level 2.
                PlayerData.Score = 105;
                // Keeps an interstitial from showing after the merge itself, so the only ad chance
                // is when the level-up popup closes.
                GameConfig.Instance.InterstitialAfterMergeEnabled = false;
            });
            if (!adReady)
            {
                // Makes the next ad load fail and lets it run for two seconds, so no full-screen
                // ad is ready when the popup closes.
                LightGameStandIn.FailNextAdLoad = true;
                MelravanSdkUtils.ShowFullScreenAd(null);
                Run(2);
            }
            // Puts the last interstitial an hour back, so no cooldown can hold the ad back in the
            // ready case.
            RocAdController.Instance.InterstitialLastShownAt = DateTime.UtcNow.AddHours(-1);
            var log = Logged(() =>
            {
                Do("throw " + Aim(135));
                Until(() => Shown.Contains("LevelUpPopup/levelText: 2"));
                Until(() => !Shown.Contains("LevelUpPopup"));
                Run(2);
            });
            // Exactly one of the two follows the popup: the full-screen ad when one is ready, or
            // the review prompt when none is.
            Assert.Equal(adReady, log.Contains("[LG] full-screen ad shown"));
            Assert.Equal(!adReady, log.Contains("[Store] review prompt asked for"));
        }

        [Fact]
        public void HourlyCardGivesCoinsThenCountsDownAndAnAdGivesThemAgain()
        {
            Start();
            Do("tap HourlyClaimButton");
            // The free claim adds 30 to the starting 80 coins and starts a countdown just under
            // two hours.
            Until(() => Shown.Contains("Coins/Text: 110"));
            Assert.Contains("HourlyReward/remainingTimeText: 倒计时: 119分 5", Shown);
            Assert.DoesNotContain("HourlyClaimButton", Shown);
            Do("tap HourlyAdButton");
            Until(() => Shown.Contains("Coins/Text: 140"));
            // The ad gives the same 30 coins again and leaves the countdown as it was.
            Assert.Contains("HourlyReward/remainingTimeText: 倒计时: 119分 5", Shown);
        }

        [Fact]
        public void HourlyAdButtonWithNoAdReadyOpensTheOverlayAndLaterGivesTheCoins()
        {
            Start();
            Do("tap HourlyClaimButton");
            Until(() => Shown.Contains("Coins/Text: 110"));
            // Both taps go in one step. The test video button uses up the ready rewarded video
            // first, so the hourly ad button finds none and opens the overlay.
            Do("tap TestAds/ShowVideoBtn", "tap HourlyAdButton");
            Until(() => Shown.Contains("AdsNotReadyOverlay"));
            Do("tap CloseButton");
            // Waits until a rewarded video is loaded again before retrying the button.
            Until(MelravanSdkUtils.IsRewardVideoAvailable);
            Do("tap HourlyAdButton");
            Until(() => Shown.Contains("Coins/Text: 140"));
        }

        [Fact]
        public void HighestTierSetsTheMedalShownOnTheButtonAndStrip()
        {
            // With "1 = 2", the ring reads 8 1024 32 128. The thrown 1024 lands beside the 1024
            // and makes a 2048 (number 11).
            Start(prepare: () => Saved(10, 3, 10, 5, 7));
            Assert.Contains("MedalButton/Locked: <Locked>", Shown);
            ThrowAt(135);
            // The first 2048 raises the rank to 1. The medal button loses its lock and shows that
            // medal, and its hint names the next goal.
            Assert.Equal(1, (int)PlayerData.Rank);
            Assert.Contains("MedalButton/Icon: <Medal1>", Shown);
            Assert.DoesNotContain("MedalButton/Locked", Shown);
            Do("tap MedalButton");
            Until(() => Shown.Contains("Hint/Text: 合成 2048k 解锁"));
        }
    }
}
