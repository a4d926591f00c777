// The power-ups (undo, bomb, rainbow ball) through the scene as Play builds it: what the player does first, then the rules.
using System.Linq;
using ByteDance.Union;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Enums;
using Game.Scripts.Models;
using Game.Scripts.UI.Slider;
using UnityEngine;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    /// <summary>
    /// Drives the fully built game scene through TestScene's static helpers. Start builds the scene
    /// with an optional prepare action, Do sends named taps, throws and key presses, Run and Until
    /// advance time, and Line reads a named text line such as the ring or the next ball. The tests
    /// first play the undo, bomb and rainbow buttons as a player would, then check the rules on
    /// free uses, coin prices, ads and saving. Settle is run after each action, so every assertion
    /// sees a ring at rest.
    /// </summary>
    public class PowerUpsTests
    {
        /// <summary>
        /// Waits until no merge is running, a current ball exists and that ball has stopped
        /// tweening. CurrentBall is checked for null before its transform is read.
        /// </summary>
        private static void Settle() => Until(() => !BallSortingController.Merging && ThrowingBallBehaviour.CurrentBall != null &&
                                                    !DG.Tweening.DOTween.IsTweening(ThrowingBallBehaviour.CurrentBall.transform));

        private static void Tap(string name)
        {
            Do("tap " + name);
            Settle();
        }

        private static void ThrowAt(float degrees)
        {
            // Aim turns the angle into the throw command's argument. A further 0.6 s is run after
            // settling.
            Do("throw " + Aim(degrees));
            Settle();
            Run(0.6f);
        }

        /// <summary>
        /// The Count text under a power-up button on the game page. It shows "+" when no uses are
        /// left.
        /// </summary>
        private static string Count(string button) => Line("UI/Nav/MainMenuPanel/Carousel/Viewport/Content/GamePage/PowerUps/" + button + "/Count");

        /// <summary>
        /// GameObject.Find returns only active objects, so a hidden popup counts as closed.
        /// </summary>
        private static bool Open(string name) => GameObject.Find(name) != null;

        [Fact]
        public void UndoRestoresTheRingAndTheThrownBall()
        {
            Start(prepare: () =>
            {
                PlayerData.IsTutorial = false;
                // The prepared last throwing ball 6 is what comes back as "64" in the next-ball
                // line after the undo.
                PlayerData.LastThrowingBall = 6;
            });
            var ring = Line("ring");
            ThrowAt(90);
            Assert.NotEqual(ring, Line("ring"));
            // Undo must bring back both the ring as it was before the throw and the ball that was
            // thrown.
            Tap("UndoButton");
            Settle();
            Assert.Equal(ring, Line("ring"));
            Assert.Equal("64", Line("next"));
            // The free undo use has been spent.
            Assert.Equal(0, PlayerData.UndoFreeUsages);
        }

        [Fact]
        public void UndoAfterABombRestoresTheRingBeforeTheBomb()
        {
            Start();
            ThrowAt(90);
            // The ring is recorded after the first throw and before the bomb is thrown. Undo must
            // return to it and make the bomb the next ball again.
            var ring = Line("ring");
            Tap("BombButton");
            ThrowAt(0);
            Assert.NotEqual(ring, Line("ring"));
            Tap("UndoButton");
            Settle();
            Assert.Equal(ring, Line("ring"));
            Assert.Equal("bomb", Line("next"));
        }

        [Fact]
        public void BombButtonMakesTheNextBallABombThatPopsItsTarget()
        {
            Start();
            Tap("BombButton");
            Assert.Equal("bomb", Line("next"));
            // The one free bomb is taken, so the count switches to "+".
            Assert.Equal("+", Count("BombButton"));
            ThrowAt(90);
            Assert.Equal("2 4 8 4 8 2 4 8 4", Line("ring"));
            Assert.NotEqual("bomb", Line("next"));
        }

        [Fact]
        public void RainbowButtonAndGrantedRainbowsMergeIntoTheTarget()
        {
            Start();
            Tap("RainbowButton");
            Assert.Equal("rainbow", Line("next"));
            ThrowAt(0);
            // The rainbow thrown at 0° merges into its target, which gives the leading 16.
            Assert.Equal("16 2 4 8 2 4 8 4", Line("ring"));
            Assert.Equal("+", Count("RainbowButton"));

            PlayerData.RainbowBallFreeUsages += 2; // as the combo popup's wheel or the shop grants them
            Run(0.1f);
            // Run lets the button pick up the changed count.
            Assert.Equal("2", Count("RainbowButton"));
            Tap("RainbowButton");
            Assert.Equal("rainbow", Line("next"));
            // Taking the rainbow spends one of the two granted uses.
            Assert.Equal("1", Count("RainbowButton"));
        }

        [Fact]
        public void FreeUsesGoFirstThenCoinsBuyTheConfiguredAmount()
        {
            Start(prepare: () => GameConfig.Instance.InitialCoinAmount = 250);
            Tap("BombButton");
            Assert.Equal("bomb", Line("next"));
            // The first tap uses a free bomb, so no buy popup opens and the coins stay at 250.
            Assert.False(Open("BuyPowerUpPopup"));
            Assert.Equal(250, PlayerData.CoinAmount);
            ThrowAt(90);

            Tap("BombButton");
            Assert.Contains("BuyPowerUpPopup/itemAmountText: 2", Shown);
            Assert.Contains("BuyPowerUpPopup/itemPriceText: 100", Shown);
            Tap("PurchaseButton");
            Run(1);
            // The popup sells 2 bombs for 100 coins: 250 − 100 = 150.
            Assert.Equal(150, PlayerData.CoinAmount);
            Assert.Equal("2", Count("BombButton"));
            Assert.False(Open("BuyPowerUpPopup"));
        }

        [Fact]
        public void TooFewCoinsChangeNothingAndOpenTheShopPage()
        {
            Start(prepare: () => GameConfig.Instance.FreeUndoCount = 0);
            ThrowAt(90);
            var ring = Line("ring");
            Do("tap UndoButton", "tap PurchaseButton");
            Run(1);
            // 80 coins are not enough here, so the coins, the free uses and the ring stay as they
            // were and the shop page opens instead.
            Assert.Equal(80, PlayerData.CoinAmount);
            Assert.Equal(0, PlayerData.UndoFreeUsages);
            Assert.Equal(ring, Line("ring"));
            Assert.False(Open("BuyPowerUpPopup"));
            var carousel = Object.FindObjectOfType<NewCarouselSlider>();
            Assert.True(carousel.IsActivePage(GameObject.Find("ShopPage").GetComponent<RectTransform>()));
        }

        [Fact]
        public void WithTheShopOffAnAdGrantsAUseAndNoAdOpensTheOverlay()
        {
            Start(prepare: () =>
            {
                GameConfig.Instance.ShopEnabled = false;
                GameConfig.Instance.FreePopOneCount = 0;
            });
            Tap("BombButton");
            LightGameStandIn.FailNextAdLoad = true; // the load after this ad finds none
            Until(() => Line("next") == "bomb");
            Settle();
            // The ad-granted use is spent at once: the ball becomes a bomb and the free count
            // stays 0.
            Assert.Equal(0, PlayerData.PopOneFreeUsages);
            ThrowAt(90);

            Tap("BombButton");
            // With no ad loaded the overlay opens and the next ball stays unchanged. After it is
            // closed and an ad becomes available, the same tap works.
            Assert.True(Open("AdsNotReadyOverlay"));
            Assert.NotEqual("bomb", Line("next"));
            Tap("CloseButton");
            Until(MelravanSdkUtils.IsRewardVideoAvailable);
            Tap("BombButton");
            Until(() => Line("next") == "bomb");
        }

        [Fact]
        public void PowerUpBallsNeverJoinTheRingOrItsSave()
        {
            Start();
            Tap("BombButton");
            ThrowAt(90);
            Tap("RainbowButton");
            ThrowAt(0);
            var ring = Object.FindObjectOfType<BallSortingController>();
            // Bomb and rainbow balls are thrown, yet every ball left in the ring is Normal.
            Assert.All(ring.Balls, b => Assert.Equal(EBallType.Normal, b.ballType));
            Assert.DoesNotContain(0, PlayerData.Balls);
            // After a restart from the save, the current ball and the ring hold only plain balls.
            Restart();
            Assert.Equal(EBallType.Normal, ThrowingBallBehaviour.CurrentBall.ballType);
            Assert.DoesNotContain("bomb", Line("ring"));
            Assert.DoesNotContain("rainbow", Line("ring"));
        }

        [Fact]
        public void UndoIsOneStepSoASecondTapPlaysNoAd()
        {
            Start(prepare: () => GameConfig.Instance.ShopEnabled = false);
            ThrowAt(90);
            Tap("UndoButton");
            var ring = Line("ring");
            // Undo goes back one throw only. The second tap finds nothing to undo, so even with
            // the shop off no rewarded ad is shown and the ring stays.
            var log = Logged(() =>
            {
                Tap("UndoButton");
                Run(2);
            });
            Assert.DoesNotContain("rewarded ad shown", log);
            Assert.Equal(ring, Line("ring"));
        }

        [Fact]
        public void WithTheShopOffGrantedUsesShowTheirCount()
        {
            Start(prepare: () =>
            {
                GameConfig.Instance.ShopEnabled = false;
                GameConfig.Instance.FreeUndoCount = 0;
            });
            // With no free undos the count is empty. The 2 set below shows without any time being
            // run.
            Assert.Equal("", Count("UndoButton"));
            PlayerData.UndoFreeUsages = 2;
            Assert.Equal("2", Count("UndoButton"));
        }
    }
}
