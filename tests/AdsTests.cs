// Ads, the SDK and analytics, through the scene as Play builds it: what the player does first, then the rules.
using System;
using System.IO;
using System.Linq;
using AdMediation;
using ByteDance.Union;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Game.Scripts.Utility.RewardedAds;
using LitJson;
using RocketAd;
using UnityEngine;
using Xunit;
using static Game.Tests.TestScene;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the scene with Start, advances it with Until or Run, then checks logged
    /// text, SDK flags or event payloads. Handlers that must see start-up events are attached in
    /// Start's prepare argument.
    /// </summary>
    public class AdsTests
    {

        // The JSON of each `[LG event] name {...}` line of the log, for that event name.
        private static JsonData[] Events(string log, string name) => log.Split('\n')
            .Where(l => l.StartsWith("[LG event] " + name + " "))
            .Select(l => JsonMapper.ToObject(l.Substring(("[LG event] " + name + " ").Length))).ToArray();

        /// <summary>
        /// One throw at the aim Aim(90) gives; the full-screen test uses it as the player action
        /// before it waits for InterstitialCount to reach 2.
        /// </summary>
        private static void Merge() => Do("throw " + Aim(90));

        /// <summary>
        /// finished counts OnSdkInitFinished calls, so Until runs the scene until init has reported
        /// at least once. The log must then hold the init summary and an OnInit line for each of
        /// the five modules.
        /// </summary>
        [Fact]
        public void SdkStartsFromTheSceneSettingsAndInitialisesEveryModule()
        {
            var finished = 0;
            var log = Logged(() =>
            {
                Start(prepare: () => MelravanSdkUtils.OnSdkInitFinished += () => finished++);
                Until(() => finished > 0);
            });
            Assert.Contains("[LG] init app '100001' (BallRing), channel 'local', login mode Visitor, privacy 2023-01-01/2023-01-01", log);
            foreach (var module in new[] { "Account : OnInit", "RealName : OnInit", "AD(SplashAD) : OnInit", "AD(RewardVideo) : OnInit", "AD(FullScreenAd) : OnInit" })
            {
                Assert.Contains(module, log);
            }
            Assert.True(MelravanSdkUtils.IsSdkInitFinished);
            Assert.False(string.IsNullOrEmpty(MelravanSdkUtils.Did));
        }

        [Fact]
        public void RewardedVideoLoadsAfterStartAndRewardsTheWatcher()
        {
            // Starting at true gives the later check meaning: it passes only if the init handler
            // ran and found no reward video ready at that moment, while Until shows that one
            // becomes ready afterwards.
            var availableAtStart = true;
            Start(prepare: () => MelravanSdkUtils.OnSdkInitFinished += () => availableAtStart = MelravanSdkUtils.IsRewardVideoAvailable());
            Until(MelravanSdkUtils.IsRewardVideoAvailable);
            Assert.False(availableAtStart);
            var log = Logged(() =>
            {
                Do("tap ShowVideoBtn");
                Until(() => MelravanSdkUtils.IsRewardVideoAvailable());
            });
            var order = new[] { "[LG event] melravan_game_show ", "AD(RewardVideo) : OnRewardVerify", "AD(RewardVideo) : OnClose",
                "ShowRewardVideo isReward = True, isJumpLink = False", "[LG event] melravan_game_show_end " };
            // This takes the first index of each marker. None may be -1, and the list must already
            // be ascending: indices 10, 40, 55, 70, 90 pass, while 10, 55, 40 would fail the order
            // check.
            var at = order.Select(l => log.IndexOf(l, StringComparison.Ordinal)).ToArray();
            Assert.DoesNotContain(-1, at);
            Assert.Equal(at.OrderBy(i => i), at);
        }

        [Fact]
        public void FullScreenAdShowsAfterMergesOnceTheCooldownHasPassed()
        {
            Start();
            Until(MelravanSdkUtils.IsShowFullScreenAdAvailable);
            // Backdating the last show by 201 seconds clears the cooldown; the first-session test
            // below finds 150 seconds still too soon.
            RocAdController.Instance.InterstitialLastShownAt = DateTime.UtcNow.AddSeconds(-201);
            var log = Logged(() =>
            {
                Merge();
                Until(() => PlayerData.InterstitialCount == 2);
            });
            Assert.Contains("[LG] full-screen ad shown (fullscreen-1)", log);
            // The last-shown time must lie within 5 seconds of now, so it was rewritten when the
            // ad showed rather than left at the backdated value.
            Assert.InRange((DateTime.UtcNow - RocAdController.Instance.InterstitialLastShownAt).TotalSeconds, 0, 5);
        }

        [Fact]
        public void BannerLoadsShowsAndHides()
        {
            var requests = "";
            var visible = "";
            Start(prepare: () =>
            {
                RocAdController.AdRequestResult += (format, result) => requests += $"{format} {result};";
                RocAdController.BannerVisibilityStateChanged += shown => visible += shown + ";";
            });
            Until(() => AdNetwork.IsBannerShown);
            Run(0.1f);
            Assert.Contains("Banner Fill;", requests);
            Assert.True(RocAdController.Instance.IsBannerVisible);
            RocAdController.Instance.ToggleBannerVisibility(false);
            Assert.False(AdNetwork.IsBannerShown);
            Assert.False(RocAdController.Instance.IsBannerVisible);
            // Only one visibility change, the hide, may have been raised; a True from showing the
            // banner would have made the string True;False;.
            Assert.Equal("False;", visible);
        }

        [Fact]
        public void TestAdsButtonsCallTheSdkAndLogTheAnswers()
        {
            Start();
            Until(() => MelravanSdkUtils.IsRewardVideoAvailable() && MelravanSdkUtils.IsShowFullScreenAdAvailable());
            var log = Logged(() =>
            {
                foreach (var button in new[] { "ShowVideoBtn", "ShowFullScreenBtn", "LoginBtn", "AccountSwitchBtn", "AccountBindBtn", "RealNameBtn", "RealNameCheckBtn", "IdfaBtn" })
                {
                    Do("tap " + button);
                    Run(1.5f);
                }
            });
            var openId = MelravanSdkUtils.OpenId;
            Assert.False(string.IsNullOrEmpty(openId));
            // The expected nickname is Visitor- plus the first six characters of OpenId, so an
            // OpenId of abcdef123 would need Visitor-abcdef.
            foreach (var answer in new[] { "ShowRewardVideo isReward = True", "ShowFullScreenAd, isJumpLink = False", "Login isSuc = True",
                         $"OpenID = {openId}, NickName = Visitor-{openId.Substring(0, 6)}", "Switch isSuc = True", "Bind isSuc = True",
                         "RealName isAdult = True", "RealNameCheck isRealNameVerified = True, isAdult = True", "RequireIDFA = True" })
            {
                Assert.Contains(answer, log);
            }
        }

        [Fact]
        public void ReportsReachTheSdkFromTheFirstLineOfGameStart()
        {
            // Start runs inside Logged so that events raised while the game starts are captured.
            // Two melravan_game_init events are expected, initid 1 then 2, and the first carries
            // the scene's app id and channel.
            var init = Events(Logged(() => Start()), "melravan_game_init");
            Assert.Equal(new[] { 1, 2 }, init.Select(e => (int)e["initid"]));
            Assert.Equal("100001", (string)init[0]["app_id"]);
            Assert.Equal("local", (string)init[0]["channel"]);
        }

        [Fact]
        public void IdfaIsAskedThroughTheSdk()
        {
            // The status is checked both in the log and in PlayerPrefs, where 1 must be stored;
            // the default of -1 would mean nothing was saved.
            Assert.Contains("[IdfaController] Ad tracking authorization: allowed", Logged(() => Start()));
            Assert.Equal(1, PlayerPrefs.GetInt("IdfaAuthorizationStatus", -1));
        }

        [Fact]
        public void FirstFullScreenOnlyStartsTheTimerAndTheFirstSessionWaitsLonger()
        {
            Start();
            Until(MelravanSdkUtils.IsShowFullScreenAdAvailable);
            // The first call must set InterstitialLastShownAt. With that time backdated 150
            // seconds, the second call still shows nothing, since the count stays 1.
            GameController.Instance.TryShowingInterstitial(true);
            Assert.NotEqual(DateTime.MinValue, RocAdController.Instance.InterstitialLastShownAt);
            RocAdController.Instance.InterstitialLastShownAt = DateTime.UtcNow.AddSeconds(-150);
            GameController.Instance.TryShowingInterstitial(true);
            Run(2);
            Assert.Equal(1, PlayerData.InterstitialCount);
            // After Restart, 99 seconds back is still too soon and 101 seconds is enough. The
            // later-session wait therefore lies between them, shorter than the first session's,
            // which exceeded 150.
            Restart();
            Until(MelravanSdkUtils.IsShowFullScreenAdAvailable);
            RocAdController.Instance.InterstitialLastShownAt = DateTime.UtcNow.AddSeconds(-99);
            GameController.Instance.TryShowingInterstitial(true);
            Run(2);
            Assert.Equal(1, PlayerData.InterstitialCount);
            RocAdController.Instance.InterstitialLastShownAt = DateTime.UtcNow.AddSeconds(-101);
            GameController.Instance.TryShowingInterstitial(true);
            Until(() => PlayerData.InterstitialCount == 2);
        }

        [Fact]
        public void RewardedAdClosedEarlyGivesNoReward()
        {
            Start();
            Until(MelravanSdkUtils.IsRewardVideoAvailable);
            var granted = "";
            // granted stays empty until the trigger calls one of its handlers; with
            // CloseNextAdEarly set, OnFail must be the one that runs.
            var trigger = new RewardedAdTrigger().OnSuccess(() => granted = "reward").OnFail(() => granted = "none");
            LightGameStandIn.CloseNextAdEarly = true;
            trigger.Trigger();
            Until(() => granted != "");
            Assert.Equal("none", granted);
        }

        [Fact]
        public void ReportsCarryTheCallersFieldsAndTheCommonOnes()
        {
            Start();
            Until(() => MelravanSdkUtils.IsSdkInitFinished);
            // TotalLevel is set to 7 first so the report's level field can be checked. Single also
            // requires exactly one itemflow event in the log.
            ReportManager.TotalLevel = 7;
            var log = Logged(() => ReportManager.ReportItemFlow(2, 5, "bomb", 0, 1, 3, "used"));
            var e = Events(log, "melravan_game_itemflow").Single();
            // The seven call arguments must come back in the itemtype, itemid, itemname,
            // addorreduce, ichange, itemleft and reason fields, in that order, with level 7 after
            // them.
            Assert.Equal(new object[] { 2, 5, "bomb", 0, 1, 3, "used", 7 },
                new object[] { (int)e["itemtype"], (int)e["itemid"], (string)e["itemname"], (int)e["addorreduce"], (int)e["ichange"], (int)e["itemleft"], (string)e["reason"], (int)e["level"] });
            Assert.Equal(MelravanSdkUtils.Did, (string)e["device_id"]);
            Assert.Equal("100001", (string)e["app_id"]);
        }

        [Fact]
        public void RewardedVideoStartedWhileCachingFinishesWithItsOwnReason()
        {
            var reasons = "";
            Start(prepare: () => RocAdController.RewardedVideoFinished += (reason, result) => reasons += reason + ";");
            Until(RocAd.Instance.IsRewardedVideoReady);
            RocAdController.Instance.StartRewarded("first");
            Until(RocAd.Instance.IsRewardedVideoCaching);
            RocAdController.Instance.StartRewarded("second");
            // More than six characters are needed because "first;" alone is exactly six, so both
            // calls must have finished. Each must report its own reason, in call order.
            Until(() => reasons.Length > 6);
            Assert.Equal("first;second;", reasons);
        }
    }
}
