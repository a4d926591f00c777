/*
 * Builds the game's analytics events and hands each one to the SDK wrapper's Report call as an
 * event label plus a JSON string. Every public Report method fills a fresh dictionary with fields
 * for its event and passes it to LogEvent. LogEvent adds the shared app, channel, user, device and
 * level fields, then serializes the dictionary with LitJson. The level sent with every event comes
 * from TotalLevel, which is kept in PlayerPrefs. The reward ad position fields are static state
 * that callers set before the reward button, click, show and show-end reports. Guide reports also
 * use PlayerPrefs, so each guide step is sent only once per install.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public static class ReportManager
{
    /// <summary>
    /// Public PlayerPrefs key that holds TotalLevel; whatever is stored under it goes out with
    /// every event as the level field.
    /// </summary>
    public static string levelKey = "levelKey";
    static string layerKey = "layerKey";

    /// <summary>
    /// Each get and set goes straight to PlayerPrefs, so the value survives restarts and reads as 0
    /// until it is first set.
    /// </summary>
    public static int TotalLevel
    {
        get { return PlayerPrefs.GetInt(levelKey, 0); }
        set { PlayerPrefs.SetInt(levelKey, value); }
    }

    /// <summary>
    /// Kept in PlayerPrefs in the same way as TotalLevel but under its own key; LogEvent does not
    /// send it.
    /// </summary>
    public static int Layer
    {
        get { return PlayerPrefs.GetInt(layerKey, 0); }
        set { PlayerPrefs.SetInt(layerKey, value); }
    }

    public static string Life { get; set; }
    public static int StepCount { get; set; }

    /// <summary>
    /// Last reward ad placement the caller assigned; the reward button show, click, show and
    /// show-end reports copy it, so they send null until it is set.
    /// </summary>
    public static string CurrentRewardAdPosition { get; set; }

    public static string CurrentRewardAdPositionType { get; set; }

    /// <summary>
    /// Adds the shared fields to the caller's dictionary in place, then reports it. Dictionary.Add
    /// throws ArgumentException on an existing key, so callers must never put app_id, channel,
    /// sdk_open_id, device_id or level into parameters themselves.
    /// </summary>
    static void LogEvent(string label, IDictionary<string, object> parameters)
    {
        parameters.Add("app_id", MelravanSdkUtils.Instance.AppId_Android);
        parameters.Add("channel", MelravanSdkUtils.Instance.AppChannel_Android);

        parameters.Add("sdk_open_id", MelravanSdkUtils.OpenId);
        parameters.Add("device_id", MelravanSdkUtils.Did);
        // Read from PlayerPrefs when the event is sent, so each event carries the level stored at
        // that moment.
        parameters.Add("level", TotalLevel);


        // LitJson writes the dictionary as one JSON object and writes enum values such as
        // PlayStatueType as their numbers.
        var values = JsonMapper.ToJson(parameters);
        MelravanSdkUtils.Report(label, values);
    }

    /// <summary>
    /// Numbering starts at 1, so Logo is 1, LoadingFinish is 2 and so on up to PLay at 9.
    /// </summary>
    public enum GuideType
    {
        Logo = 1,
        LoadingFinish,
        FristContinue, //点击下一步;
        FristOk,
        FristSlide,
        SecondOk, //进入底部UI;
        SecondSlide,
        SecondContinue, //底部UI，点击下一步;
        PLay, //点击开始游戏
    }

    /// <summary>
    /// The explicit values fix the numbers sent as battleresult, for example Start as 0, Success as
    /// 3 and Resurrection as 5.
    /// </summary>
    public enum PlayStatueType
    {
        Start = 0, //开始
        Pause = 1, //挂起
        Continue = 2, //继续
        Success = 3, //成功
        Failed = 4,
        Resurrection = 5, //复活
    }

    //game_init:每次进程启动的wifi+2.5G网络下初始化
    public static void ReportGameInit(int id, string name, int result)
    {
        // initerror, updatepkgid and updatepkgsize are always sent as empty strings here; only the
        // id, name and result come from the caller.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("initid", id);
        parameters.Add("initname", name);
        parameters.Add("initresult", result);
        parameters.Add("initerror", "");

        // network is taken from Unity's reachability at call time: a local area network is
        // reported as WiFi, carrier data as the mobile-network text, and anything else as the
        // unavailable text.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            parameters.Add("network", "WiFi");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            parameters.Add("network", "移动网络");
        }
        else
        {
            parameters.Add("network", "网络不可用");
        }


        parameters.Add("updatepkgid", "");
        parameters.Add("updatepkgsize", "");
        LogEvent("melravan_game_init", parameters);
    }

    //game_guide:运营关注的引导，只上报一次
    public static void ReportGameGuide(int id, string des)
    {
        // Per-guide PlayerPrefs flag, for example id 3 uses the key Guide3; once the flag holds 1,
        // later calls for that id send nothing.
        string guideKey = "Guide" + id;
        if (PlayerPrefs.GetInt(guideKey, 0) != 1)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("guideid", id);
            parameters.Add("guidedesc", des);
            LogEvent("melravan_game_guide", parameters);
            // The flag is set only after LogEvent returns, so if reporting throws, the step is
            // tried again on the next call.
            PlayerPrefs.SetInt(guideKey, 1);
        }
    }

    //game_moneyflow:游戏类货币消耗和获取
    public static void ReportGameMoneyFlow(int addOrReduce, int money, int totalMoney, string reason)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // moneytype is fixed at 1 with a fixed name here; ReportMoneyFlow sends the same event
        // label with a moneytype chosen by the caller and no moneyname.
        parameters.Add("moneytype", 1);
        parameters.Add("moneyname", "钞票");
        parameters.Add("addorreduce", addOrReduce);
        parameters.Add("mchange", money);
        parameters.Add("moneyleft", totalMoney);
        parameters.Add("reason", reason);
        LogEvent("melravan_game_moneyflow", parameters);
    }


    //game_unlock:游戏解锁
    public static void ReportGameUnlock(string type, string id, string name)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("unlocktype", type);
        parameters.Add("unlockid", id);
        parameters.Add("unlockname", name);
        LogEvent("melravan_game_unlock", parameters);
    }

    public static int CurrentLayer { get; set; }
    public static int CurrentIndex { get; set; }

    public static void ReportGameBattleMapStart(string type, int mapid, bool isVip = false)
    {
        // CurrentLayer and CurrentIndex both take mapid.
        CurrentLayer = mapid;
        CurrentIndex = mapid;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("battletype", type);
        // The start report always sends Start (0) and passed 0, and unlike ReportGameBattleMap it
        // has no costtime.
        parameters.Add("battleresult", PlayStatueType.Start);
        parameters.Add("mapid", mapid);
        parameters.Add("passed", 0);
        parameters.Add("isVip", isVip);
        LogEvent("melravan_game_battlemap", parameters);
    }

    //game_battlemap:对局、关卡上报,成功或失败时上报
    public static void ReportGameBattleMap(string type, int mapid, PlayStatueType battleresult, float time,
        bool isVip = false)
    {
        // Sends the same label as the start report, with battleresult chosen by the caller and
        // time sent as costtime; passed is always 0.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("battletype", type);
        parameters.Add("mapid", mapid);
        parameters.Add("battleresult", battleresult);
        parameters.Add("passed", 0);
        parameters.Add("isVip", isVip);
        parameters.Add("costtime", time);
        LogEvent("melravan_game_battlemap", parameters);
    }

    // 广告上报
    public static string GetCurrentRewardRitID() { return MelravanSdkUtils.Instance.RewardGroupId_Android; }
    /// <summary>
    /// Both rit ids come from the Android group ids on the SDK wrapper instance on every platform.
    /// </summary>
    public static string GetCurrentFullScreenRitID() { return MelravanSdkUtils.Instance.FullScreenGroupId_Android; }

    public static void ReportGameRequest()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", "激励视频");
        parameters.Add("rit_id", GetCurrentRewardRitID());
        // result shows whether a reward video is ready at the moment of this call, not the outcome
        // of any load request.
        if (MelravanSdkUtils.IsRewardVideoAvailable())
        {
            parameters.Add("result", "成功");
        }
        else
        {
            parameters.Add("result", "失败");
        }

        LogEvent("melravan_game_request", parameters);
    }


    public static void ReportRewardAdLoadSuccess(string adtype)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", adtype);
        // Success always sends code 2000 as a string, and the failure reports also turn the SDK
        // code into a string, so ad_code always has the same JSON type.
        parameters.Add("ad_code", "2000");
        parameters.Add("rit_id", GetCurrentRewardRitID());
        parameters.Add("result", "成功");
        LogEvent("melravan_game_send", parameters);
    }

    public static void ReportFullScreenAdLoadSuccess(string adtype)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", adtype);
        parameters.Add("ad_code", "2000");
        parameters.Add("rit_id", GetCurrentFullScreenRitID());
        parameters.Add("result", "成功");
        LogEvent("melravan_game_send", parameters);
    }

    public static void ReportRewardAdLoadFailed(string adType, int code)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", adType);
        parameters.Add("ad_code", code.ToString());
        parameters.Add("rit_id", GetCurrentRewardRitID());
        parameters.Add("result", "失败");
        LogEvent("melravan_game_send", parameters);
    }

    public static void ReportFullScreenAdLoadFailed(string adType, int code)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", adType);
        parameters.Add("ad_code", code.ToString());
        parameters.Add("rit_id", GetCurrentFullScreenRitID());
        parameters.Add("result", "失败");
        LogEvent("melravan_game_send", parameters);
    }

    public static void ReportRewardAdButtonShow()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", "激励视频");
        parameters.Add("ad_position", CurrentRewardAdPosition);
        parameters.Add("ad_position_type", CurrentRewardAdPositionType);
        parameters.Add("rit_id", GetCurrentRewardRitID());
        LogEvent("melravan_game_button_show", parameters);
    }

    public static void ReportRewardAdClick()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", "激励视频");
        parameters.Add("ad_position", CurrentRewardAdPosition);
        parameters.Add("ad_position_type", CurrentRewardAdPositionType);
        parameters.Add("rit_id", GetCurrentRewardRitID());
        LogEvent("melravan_game_button_click", parameters);
    }


    public static void ReportRewardAdShow(string adType)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", adType);
        parameters.Add("ad_position", CurrentRewardAdPosition);
        parameters.Add("ad_position_type", CurrentRewardAdPositionType);
        parameters.Add("rit_id", GetCurrentRewardRitID());
        // rit_scene is always 0, and rit_scene_describe repeats the current reward position.
        parameters.Add("rit_scene", "0");
        parameters.Add("rit_scene_describe", CurrentRewardAdPosition);
        LogEvent("melravan_game_show", parameters);
    }

    public static void ReportFullScreenAdShow(string adType)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", adType);
        // The full-screen reports use a fixed placement text instead of the reward position state.
        parameters.Add("ad_position", "插屏广告");
        parameters.Add("ad_position_type", "插屏广告");
        parameters.Add("rit_id", GetCurrentFullScreenRitID());
        parameters.Add("rit_scene", "0");
        parameters.Add("rit_scene_describe", "插屏广告");
        LogEvent("melravan_game_show", parameters);
    }

    public static void ReportRewardAdShowStatue(string adType, string statue)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", adType);
        parameters.Add("ad_position", CurrentRewardAdPosition);
        parameters.Add("ad_position_type", CurrentRewardAdPositionType);
        parameters.Add("rit_id", GetCurrentRewardRitID());
        // statue is passed through unchanged as result.
        parameters.Add("result", statue);
        LogEvent("melravan_game_show_end", parameters);
    }

    public static void ReportFullScreenAdShowStatue(string adType, string statue)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_type", adType);
        parameters.Add("ad_position", "插屏广告");
        parameters.Add("ad_position_type", "插屏广告");
        parameters.Add("rit_id", GetCurrentFullScreenRitID());
        parameters.Add("result", statue);
        LogEvent("melravan_game_show_end", parameters);
    }

    //melravan_game_rank:排行榜上报
    public static void ReportLeaderboard(string ranktype, int rankid, int rank, int befrank, int point, int befpoint)
    {
        // Current and previous rank and points are sent together, so one event holds both sides of
        // the change.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ranktype", ranktype);
        parameters.Add("rankid", rankid);
        parameters.Add("rank", rank);
        parameters.Add("befrank", befrank);
        parameters.Add("point", point);
        parameters.Add("befpoint", befpoint);
        LogEvent("melravan_game_rank", parameters);
    }


    //游戏体验指标
    //游戏用户体验： 玩家体验类数据通过统一打点结构统一上报
    //melravan_game_buttonclick:按钮点击、按钮展示上报(点击结果上报，按钮状态下发接口时进行显示上报)
    public static void ReportButtonClick(string buttontype, string buttonid, string buttonname, int buttonresult)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("buttontype", buttontype);
        parameters.Add("buttonid", buttonid);
        parameters.Add("buttonname", buttonname);
        parameters.Add("buttonresult", buttonresult);
        LogEvent("melravan_game_buttonclick", parameters);
    }


    //melravan_game_itemflow:道具产出、消耗
    public static void ReportItemFlow(int itemtype, int itemid, string itemname, int addorreduce, int ichange,
        int itemleft, string reason)
    {
        // All fields are sent exactly as given; nothing checks that itemleft agrees with ichange
        // and addorreduce.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("itemtype", itemtype);
        parameters.Add("itemid", itemid);
        parameters.Add("itemname", itemname);
        parameters.Add("addorreduce", addorreduce);
        parameters.Add("ichange", ichange);
        parameters.Add("itemleft", itemleft);
        parameters.Add("reason", reason);
        LogEvent("melravan_game_itemflow", parameters);
    }

    //melravan_game_moneyflow:货币产出、消耗
    public static void ReportMoneyFlow(int moneytype, int addorreduce, int mchange, int moneyleft, string reason)
    {
        // Same event label as ReportGameMoneyFlow, but the caller supplies moneytype and no
        // moneyname is added.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("moneytype", moneytype);
        parameters.Add("addorreduce", addorreduce);
        parameters.Add("mchange", mchange);
        parameters.Add("moneyleft", moneyleft);
        parameters.Add("reason", reason);
        LogEvent("melravan_game_moneyflow", parameters);
    }
}
