// Unity's part for the game's scene: the SDK object (first in script order), the ad objects and the TestAds panel.
using System;
using System.Collections;
using System.Reflection;
using RocketAd;
using UnityEngine;
using UnityEngine.UI;

namespace Play.Scene
{
    public static partial class SceneBuilder
    {
        private static void BuildSdk()
        {
            // The SDK object is a root object, with no parent.
            var sdk = Make<MelravanSdkUtils>("MelravanSdk", null);
            sdk.AppId_Android = "100001";
            sdk.AppName_Android = "BallRing";
            sdk.AppChannel_Android = "local";
            sdk.CompanyName = "Studio";
            sdk.CompanyAddress = "Local";
            sdk.PrivacyTime_UpdateDate = "2023-01-01";
            sdk.PrivacyTime_ValidDate = "2023-01-01";
            sdk.RewardGroupId_Android = "reward-1";
            sdk.FullScreenGroupId_Android = "fullscreen-1";
            sdk.SplashAdGroupId_Android = "splash-1";
            sdk.Ads_RewardVideo = true;
            sdk.Ads_FullScreen = true;
            sdk.Ads_Splash = true;
            sdk.Account_Login = true;
            sdk.Account_RealName = true;
            // With AutoInitSdk true, the SDK object starts itself instead of waiting for an
            // explicit call.
            sdk.AutoInitSdk = true;

            var ads = Make("RocAd", null);
            // RocAd and RocAdController share one root object, and the key table is filled before
            // the controller is added.
            SetAdUnitKeys(Add<RocAd>(ads));
            Add<RocAdController>(ads);
        }

        // RocAd's key table as its inspector held it: this bundle id, Android, Production -> the three ad units.
        private static void SetAdUnitKeys(RocAd rocAd)
        {
            // This resolves RocAd's non-public nested types by name. If a name is not found,
            // GetNestedType returns null and the following Activator.CreateInstance throws
            // ArgumentNullException.
            Type Nested(string name) => typeof(RocAd).GetNestedType(name, BindingFlags.NonPublic);
            // The true argument allows a non-public parameterless constructor.
            var unit = Activator.CreateInstance(Nested("AdUnit"), true);
            Set(unit, "BannerKey", "banner-1");
            Set(unit, "InterstitialKey", "interstitial-1");
            Set(unit, "RewardedKey", "rewarded-1");
            // The nested Platforms and AdUnitKeys types are used through IDictionary. A type that
            // does not implement it makes this cast throw InvalidCastException.
            var android = (IDictionary)Activator.CreateInstance(Nested("Platforms"), true);
            // The enum value is parsed from its name, so the single unit is stored under
            // Production only.
            android[Enum.Parse(Nested("AdEnvironment"), "Production")] = unit;
            var keys = (IDictionary)Activator.CreateInstance(Nested("AdUnitKeys"), true);
            // The table is keyed by the running app's Application.identifier. Set returns the
            // PlatformSettings object it wrote to, which becomes the value.
            keys[Application.identifier] = Set(Activator.CreateInstance(Nested("PlatformSettings"), true), "Android", android);
            Set(rocAd, "_adUnitKeys", keys);
        }

        // The debug panel: a button for each of its public calls.
        private static void BuildTestAds(Transform canvas)
        {
            var panel = Make<TestAds>("TestAds", canvas);
            // Only the three show buttons are also stored on the panel's fields. The rest are
            // wired to their calls and nothing more.
            panel.ShowVideoBtn = MakeButton("ShowVideoBtn", panel.transform, panel.ShowVideoAd);
            panel.ShowSplashBtn = MakeButton("ShowSplashBtn", panel.transform, panel.ShowSplashAd);
            panel.ShowFullScreenBtn = MakeButton("ShowFullScreenBtn", panel.transform, panel.ShowFullScreen);
            MakeButton("LoginBtn", panel.transform, panel.Login);
            MakeButton("AccountSwitchBtn", panel.transform, panel.AccountSwitch);
            MakeButton("AccountBindBtn", panel.transform, panel.AccountBind);
            MakeButton("RealNameBtn", panel.transform, panel.RealName);
            MakeButton("RealNameCheckBtn", panel.transform, panel.RealNameCheck);
            MakeButton("IdfaBtn", panel.transform, panel.IDFA);
        }
    }
}
