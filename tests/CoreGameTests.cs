// The core game, through the scene as Play builds it: what the player does first, then the rules it rests on.
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.Models;
using Assets.Game.Scripts.WindowsBuild;
using Fentator.FloatingPoint;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using UnityEngine;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    public class CoreGameTests
    {
        /// <summary>
        /// Looks the controller up in the current scene each time, so it still works after Start or
        /// Restart builds a new scene.
        /// </summary>
        private static BallSortingController Ring => Object.FindObjectOfType<BallSortingController>();

        /// <summary>
        /// Waits until no merge runs and the next ball has finished tweening. The null check must
        /// come first so the transform is never read while no ball exists.
        /// </summary>
        private static void Settle() => Until(() => !BallSortingController.Merging && ThrowingBallBehaviour.CurrentBall != null &&
                                                    !DG.Tweening.DOTween.IsTweening(ThrowingBallBehaviour.CurrentBall.transform));

        // A saved game: the ring (ball numbers, 1 = "2"), the next ball, no tutorial.
        private static void Saved(int next, params int[] ring)
        {
            // Turning the tutorial off matters because a start with the tutorial on shows its own
            // fixed ring, as TutorialShowsHandAndTwoUntilTheFirstThrow checks.
            PlayerData.IsTutorial = false;
            PlayerData.Balls = ring.ToList();
            PlayerData.LastThrowingBall = next;
        }

        private static void ThrowAt(float degrees)
        {
            // Throws and waits for the chain to finish, so the ring read afterwards is final.
            Do("throw " + Aim(degrees));
            Settle();
        }

        [Fact]
        public void StartShowsMainMenuRingAndNextBall()
        {
            // A first start with no saved data: 80 coins, no high score, level 1, ten balls, and a
            // 2 to throw.
            Start();
            var screen = Shown;
            Assert.Contains("MainMenuPanel/Coins/Text: 80", screen);
            Assert.Contains("HighScore/Text: 0", screen);
            Assert.Contains("Level/Center/Text: 等级 1", screen);
            Assert.Equal(10, Line("ring").Split(' ').Length);
            Assert.Equal("2", Line("next"));
        }

        [Fact]
        public void AimOutlinesTargetAndThrowMergesChain()
        {
            Start();
            // Pressing and moving at 90 degrees outlines the fourth ball, a 2, as the target
            // before anything is released.
            Do("press " + Aim(90), "move " + Aim(90));
            Assert.Equal("90", Line("aim"));
            Assert.Equal("2 4 8 (2) 4 8 2 4 8 4", Line("ring"));
            Do("release");
            Settle();
            // The thrown 2 merges with the 2 into a 4. That 4 merges with the 4 on its right into
            // an 8, and the 8 with the 8 on its left into a 16. Eleven balls become eight.
            Assert.Equal("2 4 16 8 2 4 8 4", Line("ring"));
            Assert.Equal("", Line("aim"));
            Assert.Contains(Line("next"), new[] { "2", "4", "8" });
        }

        [Fact]
        public void MergesScoreWithComboAndMultiplier()
        {
            Start();
            PlayerData.CurrentMultiplier = 2;
            Do("throw " + Aim(90));
            Until(() => Shown.Contains("3 连击"));
            Settle();
            // three merges of numbers 1, 2, 3 with combo bonuses 0, 0.4, 1.2, all doubled
            Assert.Equal(15.2, (double)PlayerData.Score, 3);
            Assert.Equal((double)PlayerData.Score, (double)PlayerData.HighScore, 3);
            // The label shows the high score rounded to a whole number, 15.
            Assert.Contains("HighScore/Text: 15", Shown);
            Assert.NotEmpty(Object.FindObjectsOfType<Game.Scripts.UI.Elements.FloatingStar>());
        }

        [Fact]
        public void ScoreThresholdRaisesLevel()
        {
            // The same three merges add 7.6 without a multiplier, so 100 becomes 107.6. That
            // passes level 1's threshold of 106.
            Start(prepare: () => PlayerData.Score = 100);
            ThrowAt(90);
            Assert.Equal(2, PlayerData.PlayerLevel);
            Until(() => Shown.Contains("Level/Center/Text: 等级 2"));
            Run(1.5f);
            Assert.Equal("0.21", Line("bar"));
        }

        [Fact]
        public void RingIsRefilledToFourWhenNoMergeIsLeft()
        {
            // One 8 with an 8 to throw: they merge to a single ball with nothing left to merge,
            // and the ring is refilled up to four.
            Start(prepare: () => Saved(3, 3));
            ThrowAt(0);
            Until(() => Ring.Balls.Count >= 4 && !BallSortingController.Merging);
            Settle();
            Assert.Equal(4, Ring.Balls.Count);
        }

        [Fact]
        public void FullRingWarnsThenBurstsAndANewRoundStarts()
        {
            // Alternating 5 and 6 so nothing can merge. The first throw makes 19 balls and shows
            // the danger mark, and the second bursts the ring.
            var ring = Enumerable.Range(0, 18).Select(i => 5 + i % 2).ToArray();
            Start(prepare: () => Saved(1, ring));
            ThrowAt(5);
            Assert.Contains("Danger", Line("marks"));
            Assert.Equal(19, Ring.Balls.Count);
            Do("throw " + Aim(185));
            Until(() => Shown.Contains("DefeatPanel/ContinueButton"));
            Assert.Equal("", Line("ring"));
            // On the defeat both the ring on screen and the saved balls are empty.
            Assert.Empty(PlayerData.Balls);
            Do("tap ContinueButton");
            Until(() => Line("ring").Split(' ').Length == 10 && Shown.Contains("MainMenuPanel"));
            Assert.False(BallSortingController.Merging);
            Assert.DoesNotContain("Danger", Line("marks"));
        }

        [Fact]
        public void BackKeyOnTheDefeatPanelStartsANewRoundAsContinueDoes()
        {
            Start(prepare: () => Saved(1, Enumerable.Range(0, 19).Select(i => 5 + i % 2).ToArray()));
            Do("throw " + Aim(5));
            Until(() => Shown.Contains("DefeatPanel/ContinueButton"));
            Do("key escape");
            Until(() => Line("ring").Split(' ').Length == 10 && Shown.Contains("MainMenuPanel"));
            Settle();
            // Copied before the throw, so the comparison shows that throws still change the ring
            // after the new round.
            var balls = Ring.Balls.ToList();
            ThrowAt(90);
            Assert.NotEqual(balls, Ring.Balls);
        }

        [Fact]
        public void TutorialShowsHandAndTwoUntilTheFirstThrow()
        {
            // No Saved call, so the tutorial is on and its fixed ring is used.
            Start();
            Assert.Contains("TutorialHand", Line("marks"));
            Assert.Equal("2 4 8 2 4 8 2 4 8 4", Line("ring"));
            ThrowAt(90);
            Assert.DoesNotContain("TutorialHand", Line("marks"));
            Restart();
            Assert.DoesNotContain("TutorialHand", Line("marks"));
            // After a restart the tutorial hand stays away, and the ring left by the tutorial
            // throw is loaded.
            Assert.Equal("2 4 16 8 2 4 8 4", Line("ring"));
        }

        [Fact]
        public void QuitSavesAndTheNextStartRestores()
        {
            Start(prepare: () => PlayerData.PlayerLevel = 3);
            // Level 3 starts with one free undo. Setting it to 0 below checks that the saved value
            // wins over that default on the next start.
            Assert.Equal(1, PlayerData.UndoFreeUsages);
            ThrowAt(90);
            PlayerData.CoinAmount = 123;
            PlayerData.UndoFreeUsages = 0;
            var ring = Line("ring").Replace("(", "").Replace(")", "");
            var next = Line("next");
            // The restart must log no exception, and its output is captured only for that check.
            Assert.DoesNotContain("[Exception]", Logged(() => Restart()));
            Run(1.5f);
            // The ring was read with the outline marks stripped. After the restart nothing is
            // aimed, so the raw line must match.
            Assert.Equal(ring, Line("ring"));
            Assert.Equal(next, Line("next"));
            // The 7.6 points of the throw show as 8 on the high score label.
            Assert.Contains("HighScore/Text: 8", Shown);
            Assert.Contains("Coins/Text: 123", Shown);
            Assert.Contains("等级 3", Shown);
            Assert.Equal(0, PlayerData.UndoFreeUsages);
        }

        [Fact]
        public void SpaceTogglesTheDebugCursor()
        {
            Start();
            Do("key space");
            Assert.Contains("Cursor", Line("marks"));
            Do("key space");
            Assert.DoesNotContain("Cursor", Line("marks"));
        }

        [Fact]
        public void RainbowTakesTheTargetsNumberAndChains()
        {
            Start(prepare: () =>
            {
                // Reads 2 4 8 64 128 64 128 64. The rainbow lands by the 2 and becomes a 2, then
                // chains 2, 4, 8 into a 16.
                Saved(1, 1, 2, 3, 6, 7, 6, 7, 6);
                PlayerData.LastThrowingBallType = EBallType.Rainbow;
            });
            Assert.Equal("rainbow", Line("next"));
            ThrowAt(0);
            Assert.Equal("16 64 128 64 128 64", Line("ring"));
        }

        [Fact]
        public void BombPopsTheTargetAndItsNeighboursMayMerge()
        {
            Start(prepare: () =>
            {
                // Reads 2 4 32 4 64 128. The bomb removes the 32, and the two 4s that become
                // neighbours merge into an 8.
                Saved(1, 1, 2, 5, 2, 6, 7);
                PlayerData.LastThrowingBallType = EBallType.Bomb;
            });
            Assert.Equal("bomb", Line("next"));
            ThrowAt(120);
            Assert.Equal("2 8 64 128", Line("ring"));
        }

        [Theory]
        [InlineData(44, 1)]
        [InlineData(46, 2)]
        [InlineData(200, 5)]
        [InlineData(359, 8)]
        public void ThrownBallGoesInByAngle(float degrees, int index)
        {
            // Eight balls give 45 degrees per slot. The index is floor(degrees / 45) + 1: 44 → 1,
            // 46 → 2, 200 → 5, and 359 → 8, after the last ball.
            var ring = Enumerable.Range(0, 8).Select(i => 5 + i % 2).ToArray();
            Start(prepare: () => Saved(1, ring));
            ThrowAt(degrees);
            var numbers = Ring.Balls.Select(b => b.Number).ToList();
            // The thrown 1 cannot merge with a 5 or a 6, so taking it out must leave the original
            // ring.
            Assert.Equal(1, numbers[index]);
            numbers.RemoveAt(index);
            Assert.Equal(ring, numbers);
        }

        [Fact]
        public void PowerRangeRisesOnHardLevelsAndPastTheTable()
        {
            Start();
            // Expected lowest and highest ball numbers per level: 6 → 1 to 8 and 7 → 1 to 11.
            // Levels 50 and 62 check the raised range past the table.
            var bounds = new Dictionary<int, (int, int)> { { 6, (1, 8) }, { 7, (1, 11) }, { 50, (4, 15) }, { 62, (5, 16) } };
            foreach (var pair in bounds)
            {
                PlayerData.PlayerLevel = pair.Key;
                var range = GameController.Instance.GetCurrentPowerBounds();
                Assert.Equal(pair.Value, (range.minValue, range.maxValue));
            }
        }

        [Fact]
        public void ThresholdsPastTheTableGrowByTheMultiplier()
        {
            Start();
            GameData data = GameController.Instance.GameData;
            // Level 1's next threshold is 106, the value the level-up tests cross.
            Assert.Equal(106, (double)data.GetNextLevelThreshold(1), 0.01);
            // Past the table, 8018 grows by 1.02 per level: ten steps for level 60's current
            // threshold and eleven for its next.
            Assert.Equal(8018 * System.Math.Pow(1.02, 10), (double)data.GetCurrentLevelThreshold(60), 1.0);
            Assert.Equal(8018 * System.Math.Pow(1.02, 11), (double)data.GetNextLevelThreshold(60), 1.0);
        }

        [Fact]
        public void ScoreLabelFollowsScoreOnlyWhileShown()
        {
            Start();
            var scores = Object.FindObjectOfType<ScoreTextBehaviour>();
            var label = scores.transform.Find("HighScore/Text").GetComponent<UnityEngine.UI.Text>();
            // With the object inactive, a score change must leave the label at its old "0".
            scores.gameObject.SetActive(false);
            PlayerData.Score += 50;
            Assert.Equal("0", label.text);
        }

        [Fact]
        public void BackgroundTakesThe3DOffsetsOnceAndGivesThemBackIn2D()
        {
            Start();
            var background = GameObject.Find("Background").transform;
            var flat = background.position.z;
            MainCameraController.Instance.ToggleCamera(true);
            var deep = background.position.z;
            Assert.NotEqual(flat, deep, 3);
            MainCameraController.Instance.ToggleCamera(false);
            Assert.Equal(flat, background.position.z, 3);
            // Two toggles to 3D in a row must not add the offsets twice, so the position matches
            // the first 3D one.
            MainCameraController.Instance.ToggleCamera(true);
            MainCameraController.Instance.ToggleCamera(true);
            Assert.Equal(deep, background.position.z, 3);
        }

        [Fact]
        public void ResetSessionForgetsTheLoadedRing()
        {
            Start();
            PlayerData.Balls = new List<int> { 1, 2, 3 };
            PlayerData.ResetSession();
            Assert.Empty(PlayerData.Balls);
        }

        [Fact]
        public void CarouselContentIsAsHighAsTheViewAndAsWideAsItsPages()
        {
            Start();
            var content = GameObject.Find("Carousel/Viewport/Content").GetComponent<RectTransform>().rect;
            // The content rect matches the view's height and the pages' total width.
            Assert.Equal((3240f, 1920f), (content.width, content.height));
        }

        [Fact]
        public void ScientificFloatsRankBySignAndZeroAndModuloKeepsTheIntegerDigits()
        {
            ScientificFloat negative = -100000, hundred = 100, half = 0.5f, tiny = new ScientificFloat(5f, -40);
            Assert.True(negative < hundred && hundred > negative && half > ScientificFloat.Zero);
            // Assert.Same requires Max to return the very instance passed in, not an equal copy.
            Assert.Same(hundred, ScientificFloat.Max(negative, hundred));
            // Adding a very small number to zero must give that number and not lose it.
            Assert.True(ScientificFloat.Zero + tiny == tiny);
            // The remainder keeps the integer digits, so 70 % 2 is exactly zero.
            Assert.True((ScientificFloat)70 % 2 == ScientificFloat.Zero);
        }
    }
}
