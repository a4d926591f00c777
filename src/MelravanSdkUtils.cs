/*
 * Starts the LightGame SDK once from inspector settings and gives the game static calls for ads,
 * account, real-name checks, push, analytics and A/B values. Awake makes this component the single
 * static instance and copies the Android settings into static IDs. Start, or a later Initialize
 * call, adds one listener per enabled feature to the modules dictionary, marks the component
 * initialized and passes the configuration to the native SDK. When the SDK reports success, its
 * callback stores the device identifiers, calls OnInit on every module and raises
 * OnSdkInitFinished. The static feature calls look up their module by key and do nothing, or
 * return a fallback, when that feature was never enabled or the instance is gone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Melravan.SDK;

using ByteDance.Union;

/// <summary>MelravanSDK初始化工具</summary>
public class MelravanSdkUtils : MonoBehaviour
{
    /// <summary>
    /// Keys for the modules dictionary; Init adds at most one listener per key, chosen by the
    /// matching Account_ and Ads_ toggles.
    /// </summary>
    private enum SDKModule
    {
        RewardVideo,
        FullScreenAd,
        SplashAD,
        Login,
        IAP,
        RealName,
        ScreenRecord
    }

    /// <summary>横屏竖屏设置</summary>
    private enum ScreenType
    {
        V, H
    }

    /// <summary>MelravanSDK单例</summary>
    private static MelravanSdkUtils _instance;

    /// <summary>当前已初始化的SDK模块</summary>
    private Dictionary<SDKModule, IMelravanSDKListener> modules = new Dictionary<SDKModule, IMelravanSDKListener>();

    [Header("[---goldeneye单环境配置---]")]

    /// <summary>是否是Sdk测试包(抖音后台设置用)</summary>
    public bool SdkDebug;


    //----------------------广告变现设置-----------------------
    public string Adn_Applovin;

    // Admob
    public bool Adn_Admob;
    /// <summary>
    /// Part of the inspector settings; LGSdkInit does not pass it to the SDK.
    /// </summary>
    public string Adn_AdmobId_Android;
    public string Adn_AdmobId_IOS;

    // BaiduMobAdSDK
    public bool Adn_BaiduMobAdSDK;

    /// <summary>广点通</summary>
    public bool Adn_GDTMobSDK;

    /// <summary>快手</summary>
    public bool Adn_KSAdSDK;

    /// <summary>Mintegral</summary>
    public bool Adn_MintegralAdSDK;

    /// <summary>Sigmob</summary>
    public bool Adn_SigmobAd;

    /// <summary>Unity</summary>
    public bool Adn_UnityAds;

    //--------------------Push相关-----------------
    /// <summary>是否启用Android项目的消息推送</summary>
    public bool Push_Android;
    /// <summary>是否启用IOS项目的消息推送</summary>
    public bool Push_IOS;

    // 华为SDK
    public string Push_Android_Huawei_AppId;
    public string Push_Android_Huawei_AppKey;

    // 友盟SDK
    public string Push_Android_Umeng_AppKey;
    public string Push_Android_Umeng_MessageSecret;

    //推送sdk，对应每个手机平台，需要自行去开发者中心申请
    // 小米推送
    public string Push_Android_Xiaomi_AppId;
    public string Push_Android_Xiaomi_AppKey;

    // 魅族推送
    public string Push_Android_Meizu_AppId;
    public string Push_Android_Meizu_AppKey;

    // OPPO推送
    public string Push_Android_Oppo_AppKey;
    public string Push_Android_Oppo_AppSecret;

    // vivo推送
    public string Push_Android_Vivo_AppId;
    public string Push_Android_Vivo_AppKey;

    //--------------------第三方监控SDK-----------------

    // IOS应用性能监控
    public bool APMInsight_IOS;
    /// <summary>
    /// When true, LGSdkInit calls ApmAgent.Init after the push callbacks are set up.
    /// </summary>
    public bool APMInsight_Android;

    //--------------------广告类型-----------------

    /// <summary> 开屏广告 </summary>
    public bool Ads_Splash;

    /// <summary> 激励视频 </summary>
    public bool Ads_RewardVideo;

    /// <summary> 插屏广告 </summary>
    public bool Ads_FullScreen;
    //--------------------广告类型-----------------

    //--------------------帐号系统设置相关-------------------

    /// <summary>是否开启账号</summary>
    public bool Account_Login;

    //---------------------------LG化 Android登录相关设置---------------------------

    /// <summary>平台账号</summary>
    public string Android_OE_Login_PlatformId;

    /// <summary>当前应用应用在FaceBook的ID Android</summary>
    public string LoginFBId_OE_Android;

    //---------------------------LG化 IOS 登录相关设置---------------------------

    /// <summary>当前应用应用在FaceBook的ID IOS</summary>
    public string LoginFBId_OE_IOS;

    /// <summary>AppKey QQ appkey(应用管理页面右侧的 appKey，点击显示按钮后，复制这里的key值，完整粘贴到.plist文件即可)</summary>
    public string LoginFB_AppKey_OE_IOS;

    /// <summary>AppSecret(应用管理页面右侧的 appSecret，点击显示按钮后，复制这里的key值，完整粘贴到.plist文件即可)</summary>
    public string LoginFB_AppSecret_OE_IOS;

    /// <summary>苹果账号适应的appid</summary>
    public string Login_Apple_AppId_OE_IOS;

    /// <summary>苹果账号key</summary>
    public string Login_Apple_AppKey_OE_IOS;

    //---------------------------LG化 内购相关设置---------------------------

    /// <summary>AppstoreKey Android外部验证用</summary>
    public string Android_OE_IAP_SecretKey;

    //---------------------------LG化 内购相关设置---------------------------

    /// <summary>Android平台上是否隐藏登录界面角落LOGO，默认为false，面临审核时，可设为true避免拒绝</summary>
    public bool HideLoginLogo;

    //--------------------帐号系统设置相关-------------------

    //--------------------实名认证相关设置--------------------

    /// <summary>是否开启LG化实名认证</summary>
    public bool Account_RealName;

    //--------------------实名认证相关设置--------------------

    [Header("[---广告变现用户悬浮球icon---]")]
    /// <summary>是否显示用户反馈浮标</summary>
    public bool AdsFloatBall;

    [Header("[---验证平台账号---]")]
    /// <summary> App账户中心 后台配置的AppId Android </summary>
    public string AppId_Android = "";

    /// <summary> App账户中心 后台配置的AppId IOS </summary>
    public string AppId_IOS ="";

    [Header("[---营业执照主体(防沉迷),运营商一键登录(暂不需要填写)---]")]
    /// <summary>公司名称</summary>
    public string CompanyName = "";

    /// <summary>公司地址</summary>
    public string CompanyAddress = "";


    /// <summary>公司提出政策有效期</summary>
    public string PrivacyTime_UpdateDate = "";
    /// <summary>
    /// Both privacy strings go through GetPrivacyTime, so each must hold three dash-separated
    /// integers before initialization runs, or int.Parse throws.
    /// </summary>
    public string PrivacyTime_ValidDate = "";

    [Header("[---用户锚定---]")]
    /// <summary>用户反馈场景Id Android</summary>
    public string AppName_Android = "";
    /// <summary>用户反馈场景Id IOS</summary>
    public string AppName_IOS = "";

    /// <summary> 广告变现SDK配置的渠道名（ActivityUtils.java下） Android</summary>
    public string AppChannel_Android = "";
    /// <summary> 广告变现SDK配置的渠道名（ActivityUtils.java下） IOS </summary>
    public string AppChannel_IOS = "";


    /// <summary> 移动安全认证Id Android</summary>
    public string CMCC_AppId_Android = "";
    /// <summary> 移动安全认证Secret Android</summary>
    public string CMCC_AppSecret_Android = "";

    /// <summary> 移动安全认证Id IOS </summary>
    public string CMCC_AppId_IOS = "";
    /// <summary> 移动安全认证Secret IOS </summary>
    public string CMCC_AppSecret_IOS = "";

    /// <summary> 联通安全认证Id Android </summary>
    public string CUCC_AppId_Android = "";
    /// <summary> 联通安全认证Secret Android </summary>
    public string CUCC_AppSecret_Android = "";

    /// <summary> 联通安全认证Id IOS </summary>
    public string CUCC_AppId_IOS = "";
    /// <summary> 联通安全认证Secret IOS </summary>
    public string CUCC_AppSecret_IOS = "";

    /// <summary> 电信安全认证Id Android </summary>
    public string CTCC_AppId_Android = "";
    /// <summary> 电信安全认证Secret Android </summary>
    public string CTCC_AppSecret_Android = "";

    /// <summary> 电信安全认证Secret IOS </summary>
    public string CTCC_AppSecret_IOS = "";
    /// <summary> 电信安全认证Id IOS </summary>
    public string CTCC_AppId_IOS = "";

    [Header("[---西瓜的ID---]")]

    /// <summary> 当前应用录制配置场景Id Android</summary>
    public string DeepId_Android = "";

    /// <summary> 当前应用录制配置场景Id IOS</summary>
    public string DeepId_IOS = "";

    /// <summary> Deeplink的 应用启动协议Android</summary>
    public string Deep_Android_UrlSchemes="";

    /// <summary> Deeplink的 应用启动协议IOS</summary>
    public string Deep_IOS_UrlSchemes="";


    [Header("[---广告变现回顾---]")]

    /// <summary> 激励视频回顾Id Android</summary>
    public string RewardGroupId_Android = "";

    /// <summary> 激励视频回顾Id IOS</summary>
    public string RewardGroupId_IOS = "";

    /// <summary> 插屏广告回顾Id Android</summary>
    public string FullScreenGroupId_Android = "";

    /// <summary> 插屏广告回顾Id IOS</summary>
    public string FullScreenGroupId_IOS = "";

    /// <summary> 开屏广告回顾Id Android</summary>
    public string SplashAdGroupId_Android = "";

    /// <summary> 开屏广告回顾Id IOS</summary>
    public string SplashAdGroupId_IOS = "";

    [Header("[---分享跳转---]")]

    /// <summary> 抖音应用唤起的协议URL</summary>
    public string Douyin_IOS_UrlSchemes="";

    /// <summary> 抖音应用唤起的协议URL</summary>
    public string Toutiao_IOS_UrlSchemes="";

    public bool IAP_Enable = true;

    /// <summary>是否打开LOG</summary>
    public bool LogPrint = true;

    /// <summary>是否自动进行SDK初始化</summary>
    public bool AutoInitSdk = true;

    /// <summary>平台账号Android 接入登录配置 Android</summary>
    public int LoginMode_Android = 1;

    /// <summary>平台账号IOS 接入登录配置 IOS</summary>
    public int LoginMode_IOS = 1;



    /// <summary>是否已经初始化</summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// False when no instance exists, so Log stays silent before Awake and after OnDestroy.
    /// </summary>
    public static bool ShowLog
    {
        get
        {
            if (_instance != null)
            {
                return _instance.LogPrint;
            }
            return false;
        }
    }

    /// <summary>
    /// Uses the IDs that InitIds copied in Awake; it is ignored when no instance exists, and a
    /// second call returns early because IsInitialized is already set.
    /// </summary>
    public static void Initialize()
    {
        if (_instance != null)
        {
            _instance.Init();
        }
    }

    /// <summary>
    /// Lets the game supply its own app ID, name, channel and login mode instead of the inspector
    /// values. Only the first successful Init takes effect.
    /// </summary>
    public static void Initialize(string appId, string appName, string appChannel,  int loginMode)
    {
        if (_instance != null)
        {
            _instance.Init(appId, appName, appChannel, loginMode);
        }
    }

    public static MelravanSdkUtils Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Wraps the format in a magenta color tag before Debug.LogFormat fills in the args, so format
    /// placeholders still line up with args.
    /// </summary>
    private static void Log(string format, params object[] args)
    {
        if (!ShowLog)
            return;
        Debug.LogFormat(string.Format("<color={0}>{1}</color>", "#FF33FF", format), args);
    }

    /// <summary>
    /// Runs only after the native SDK reports success, so every module's OnInit sees Did, Iid, SsID
    /// and UserUniqueID already filled. IsSdkInitFinished is set before the event fires, so
    /// handlers that check it see true.
    /// </summary>
    public void OnSdkInitFinish(string toUnityParam = "")
    {
        Debug.LogFormat("<color=orange>MelravanSdk Init Successed deviceID = {0}, installID = {1} ssID = {2}, userUniqueID = {3}</color>", Did, Iid, SsID, UserUniqueID);

        // Only the modules that Init registered from the enabled toggles are notified.
        foreach (var module in modules.Values)
        {
            module.OnInit();
        }

        IsSdkInitFinished = true;
        if (OnSdkInitFinished != null)
        {
            OnSdkInitFinished();
        }

    }

    /// <summary>
    /// Receives the native init result. The Android path posts its work to the Unity thread through
    /// UnityDispatcher, while the iOS path gets the IDs as arguments and runs directly.
    /// </summary>
    private class SdkInitCallback : ILGSdkInitCallback
    {
        public void OnInitSuccess()
        {
            UnityDispatcher.PostTask(() =>
            {
                Did = LGLogManager.GetDid();
                Iid = LGLogManager.GetIid();
                SsID = LGLogManager.GetSsid();
                UserUniqueID = LGLogManager.GetUserUniqueID();
                // A user with no unique ID falls back to the device ID, so UserUniqueID is never
                // empty unless Did is.
                if (String.IsNullOrEmpty(UserUniqueID)){
                    UserUniqueID = Did;
                }

                Instance.OnSdkInitFinish();

            });
        }



        public void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID){

            Did = deviceID;
            Iid = installID;
            SsID = ssID;
            UserUniqueID = userUniqueID;
            if (String.IsNullOrEmpty(UserUniqueID)){
                UserUniqueID = Did;
            }

            Instance.OnSdkInitFinish();
        }

    }

    /// <summary>
    /// Forwards the authorization result to the wrapped delegate, skipping the call when the
    /// delegate is null.
    /// </summary>
    private class LGIDFARequireCallback : ILGIDFARequireCallback
    {

        public System.Action<bool> callback;

        public LGIDFARequireCallback(System.Action<bool> callback)
        {
            this.callback = callback;
        }

        public void OnResult(bool hasAuthorized)
        {
            if (callback != null)
            {
                callback(hasAuthorized);
            }
        }
    }

    /// <summary>
    /// The native anti-addiction trigger is moved onto the main thread with no delay before any
    /// Unity state is touched.
    /// </summary>
    private class LGAntiAddiGlobalCallback : ILGAntiAddictionGlobalCallback
    {
        public void onTriggerAntiAddiction(LGAntiAddictionGlobalResult result)
        {

            UnitThreadUtil.QueueOnMainThread(() =>
            {
                // The stored AntiInfo, not the raw result, feeds the event. Without a Login module
                // SetAntiInfo returns default(AntiInfo), so listeners then get that struct's
                // default fields.
                AntiInfo info =  SetAntiInfo(result.Errno, result.CanPlayTime);
                MelravanSdkUtils.Log("防沉迷 回调 result:{0}, canPlayTime = {1}",  result.Errno, result.CanPlayTime);
                if (MelravanSdkUtils.OnSdkAntiAddiction != null) MelravanSdkUtils.OnSdkAntiAddiction(info.StateCode, info.CanPlayTime);
            }, 0);

        }
    }

    /// <summary>
    /// Returns the Android permission names the SDK is handed once the user agrees to the privacy
    /// policy.
    /// </summary>
    private class LGPrivacyPolicyCallback : ILGPrivacyPolicyCallback
    {
        public string[] onUserAgree()
        {
            return new string[] {"android.permission.READ_PHONE_STATE","android.permission.WRITE_EXTERNAL_STORAGE","android.permission.READ_EXTERNAL_STORAGE","android.permission.ACCESS_COARSE_LOCATION","android.permission.ACCESS_FINE_LOCATION"};
        }
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    /// <param name="appId">内部审核：检测数据是否正常上报</param>
    private void Init(string appId, string appName, string appChannel, int loginMode)
    {
        // Guards against a second run; without it the modules.Add calls below would throw on
        // duplicate keys and the push handlers would be subscribed twice.
        if (IsInitialized) return;

        Log("MelravanSdk初始化 AppId = {0}, AppName = {1}, AppChannel = {2}, LoginMode = {3}",
        appId, appName, appChannel, loginMode);

        // Each enabled feature gets its module here, before the native SDK starts, so
        // OnSdkInitFinish can call OnInit on all of them.
        if (Account_Login)
            modules.Add(SDKModule.Login, new AccountManager("Account"));

        if (Account_RealName)
            modules.Add(SDKModule.RealName, new RealNameManager());

        //开屏
        if (Ads_Splash)
            modules.Add(SDKModule.SplashAD, new SplashAdManager("SplashAD"));

        //激励视频
        if (Ads_RewardVideo)
            modules.Add(SDKModule.RewardVideo, new RewardVideoAdManager("RewardVideo"));

        //插屏
        if (Ads_FullScreen)
            modules.Add(SDKModule.FullScreenAd, new FullScreenAdManager("FullScreenAd"));

        // Set before LGSdkInit, so a re-entrant Initialize during native startup also returns
        // early.
        IsInitialized = true;

        LGSdkInit(appId, appName, appChannel, loginMode);
    }



    /// <summary>
    /// Order matters: the SDK is configured first, then the global callbacks are set, then the push
    /// handlers are subscribed before InitAndroidCallbackFinish is called.
    /// </summary>
    private void LGSdkInit(string appId, string appName, string appChannel, int loginMode)
    {
        Debug.Log("---------------LGSdkInit---------------");


        // One-key login always uses the Android carrier credentials. ShowDefaultLogo takes the
        // inverse of HideLoginLogo, and loginMode is cast straight to the SDK's LoginMode enum, so
        // the integer must match one of its values.
        ByteDance.Union.LightGameSDK.Init(new LightGameConfig.Builder()
            .AppID(appId)
            .AppName(appName)
            .AppCompanyName(CompanyName)
            .AppPrivacyTime(GetPrivacyTime(PrivacyTime_UpdateDate), GetPrivacyTime(PrivacyTime_ValidDate))
            .AppCompanyRegisterAddress(CompanyAddress)
            .Channel(appChannel)
            .Debug(SdkDebug)
            .LoginMode((LightGameConfig.LoginMode)loginMode)
            .OneKeyLogin(new LGOneKeyLoginConfig().setCMSetting(CMCC_AppId_Android, CMCC_AppSecret_Android).setCUSetting(CUCC_AppId_Android, CUCC_AppSecret_Android).setCTSetting(CTCC_AppId_Android, CTCC_AppSecret_Android))
            .EnableFloatBall(AdsFloatBall)
            .ShowDefaultLogo(!HideLoginLogo)
            .RequestNickSystem(false)
            .Build());

        // The anti-addiction and privacy callbacks are set right after Init; the init-success
        // callback is added last.
        ByteDance.Union.LightGameSdkHelper.LightGameSDK.SetAntiAddictionGlobalCallback(new LGAntiAddiGlobalCallback());

        // Both real-name handlers are empty, so global real-name results are received here and
        // then dropped.
        ByteDance.Union.LightGameSdkHelper.LightGameSDK.SetGlobalRealNameAuthCallback((bool isRealNameValid, bool isAdult) =>
           {
           }, (int code, string message) =>
           {

           }

        );

        ByteDance.Union.LightGameSdkHelper.LightGameSDK.SetPrivacyPolicyCallback(new LGPrivacyPolicyCallback());
        ByteDance.Union.LightGameSdkHelper.LightGameSDK.AddSdkInitCallback(new SdkInitCallback());

        // Turns off the default red-badge strategy for Android push.
        ByteDance.Union.LightGameSdkHelper.LightGameSDK.GetPushService().Android_EnableRedBadgeWithDefaultStrategy(false);

        // These are static events on AbsPushService, so the handlers stay subscribed until
        // OnDestroy removes them. The IsInitialized guard keeps them from being added more than
        // once.
        ByteDance.Union.AbsPushService.Android_Notification_Click_Callback += this.NotificationClickCallback;
        ByteDance.Union.AbsPushService.Android_Push_Message_Arrive_Callback += this.PushMessageArriveCallback;

        ByteDance.Union.LightGameSdkHelper.LightGameSDK.GetPushService().InitAndroidCallbackFinish();



        // APM monitoring starts only when it is switched on in the inspector.
        if (APMInsight_Android){
            ApmAgent.Init();
        }
    }




    /// <summary>
    /// Logs the clicked notification's fields and then asks the push service to bring up the launch
    /// activity.
    /// </summary>
    private void NotificationClickCallback(NotifyClickCallbackEntity notification)
    {
        ByteDance.Union.Log.D("LG_Push-onNotificationClick : from = " + notification.from + "--title = " + notification.title + "--text = " + notification.text + "--imgUrl = " + notification.imgUrl + "--uri = " + notification.openUrl + " --msgId = " + notification.msgId);
        ByteDance.Union.LightGameSdkHelper.LightGameSDK.GetPushService().Android_StartLaunchActivity();
    }


    /// <summary>
    /// Raised on the Unity thread with the same formatted text that PushMessageArriveCallback logs,
    /// rather than the raw entity.
    /// </summary>
    public static event Action<string> OnSdkPush;

    /// <summary>
    /// The native arrival callback is posted to the Unity thread before the log line and the
    /// OnSdkPush event run.
    /// </summary>
    private void PushMessageArriveCallback(PushArriveCallbackEntity push)
    {

        UnityDispatcher.PostTask(()=>{

            string message = "LG_Push-PushMessageArriveCallback : from = " + push.from + "--title = " + push.title + "--text = " + push.text + "--imgUrl = " + push.imgUrl + "--openUrl = " + push.openUrl + "--msgId = " + push.msgId;
            ByteDance.Union.Log.D(message);

            if (MelravanSdkUtils.OnSdkPush != null){
                MelravanSdkUtils.OnSdkPush(message);
            }

        });

    }



    /// <summary>
    /// Splits on dashes and parses the first three parts as integers, so "1-2-3" gives
    /// PrivacyTime(1, 2, 3). Fewer than three parts, or a non-numeric part, throws.
    /// </summary>
    private ByteDance.Union.PrivacyTime GetPrivacyTime(string time)
    {
        string[] parts = time.Split('-');
        return new ByteDance.Union.PrivacyTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
    }



    /// <summary>
    /// Sets the static instance before anything else, so the static calls and InitIds below can use
    /// it.
    /// </summary>
    private void Awake()
    {
        _instance = this;

        InitIds();

        //rootObject
        var objRoot = transform.parent;
        // When the component has a parent, the parent is kept across scene loads instead of this
        // object, so the whole group survives together.
        if (objRoot != null)
        {
            DontDestroyOnLoad(objRoot);
        }
        else
        {
            //当前对象
            DontDestroyOnLoad(gameObject);
        }
        // Each dispatcher is handed an empty action here in Awake.
        UnitThreadUtil.QueueOnMainThread(()=>{

        }, 0);

        UnityDispatcher.PostTask(()=>{

        });

        
    }


    /// <summary>
    /// Always copies the Android settings into the static IDs, whatever the platform; the iOS
    /// fields are not read here.
    /// </summary>
    private void InitIds()
    {

        //先置为Andorid平台

        AppId = AppId_Android;
        AppName = AppName_Android;
        DeepId = DeepId_Android;
        Channel = AppChannel_Android;
        RewardVideoId = RewardGroupId_Android;
        InterstitialId = FullScreenGroupId_Android;
        SplashAdId = SplashAdGroupId_Android;
        LoginMode = LoginMode_Android;


        OS = GetOS();
    }


    /// <summary>
    /// Returns "android", with "-pad" appended when the lowercased, trimmed device model starts
    /// with "ipad".
    /// </summary>
    private string GetOS(){

        string deviceName = SystemInfo.deviceModel.ToLower().Trim();
        string osName = "android";
        if (deviceName.StartsWith("ipad")){
            osName += "-pad";
        }

        return osName;
    }


    /// <summary>
    /// With AutoInitSdk off, the game must call Initialize itself, or no module is created and
    /// every static feature call falls back.
    /// </summary>
    void Start()
    {
        if (AutoInitSdk)
        {
            Init();
        }
    }


    /// <summary>
    /// Lets each module release its resources, removes the push handlers, then empties the
    /// dictionary and clears the instance. Static values such as IsSdkInitFinished, Did and the
    /// IDs copied by InitIds keep their values.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var module in modules.Values)
        {
            module.OnDestroy();
        }

        ByteDance.Union.AbsPushService.Android_Notification_Click_Callback -= this.NotificationClickCallback;
        ByteDance.Union.AbsPushService.Android_Push_Message_Arrive_Callback -= this.PushMessageArriveCallback;
        modules.Clear();
        _instance = null;
    }

    private void Init()
    {
        Init(AppId,  AppName, Channel,  LoginMode);
    }

    //------------------------内部方法-----------------------------

    private static T GetModule<T>(SDKModule type)
    {
        // Casts through object, so a registered module of another type throws
        // InvalidCastException, while a missing module gives null for reference types.
        return (T)(object)GetModule(type);
    }

    /// <summary>
    /// Returns null both when no instance exists and when the feature's module was never added.
    /// </summary>
    private static IMelravanSDKListener GetModule(SDKModule type)
    {
        if (_instance != null)
        {
            IMelravanSDKListener module;
            if (_instance.modules.TryGetValue(type, out module))
                return module;
            return null;
        }
        return null;
    }



    /// <summary>广告变现SDK初始化完成</summary>
    public static event Action OnSdkInitFinished;

    /// <summary>是否已经初始化完成</summary>
    public static bool IsSdkInitFinished { get; private set; }

    /// <summary> 游戏接入平台账号时，预留的平台账号配置Id </summary>
    public static string AppId { get; private set; }
    /// <summary>
    /// Set by InitIds in Awake from the Android inspector fields, like AppId, DeepId, Channel and
    /// the ad IDs below.
    /// </summary>
    public static string AppName { get; private set; }

    public static string DeepId { get; private set; }

    public static string Channel { get; private set; }

    /// <summary>
    /// The only ID here with a public setter; this class never assigns it.
    /// </summary>
    public static string OpenId { get; set; }

    /// <summary>
    /// Did, Iid, SsID and UserUniqueID are filled only by SdkInitCallback, so they stay null until
    /// the SDK reports success.
    /// </summary>
    public static string Did { get; private set; }

    public static string Iid { get; private set; }
    public static string UserUniqueID { get; private set; }

    public static string SsID { get; private set; }

    public static string OS { get; private set; }

    /// <summary>
    /// 激励视频回顾Id
    /// </summary>
    public static string RewardVideoId { get; private set; }

    /// <summary>
    /// 插屏广告回顾Id
    /// </summary>
    public static string InterstitialId { get; private set; }

    /// <summary>
    /// 开屏广告回顾Id
    /// </summary>
    public static string SplashAdId { get; private set; }

    public static int LoginMode { get; private set; }

    public static bool IsRewardVideoAvailable()
    {
        // False both when rewarded video was not enabled and when the module reports no ad ready.
        var module = GetModule<AdsBase>(SDKModule.RewardVideo);
        if (module == null)
            return false;
        return module.IsAvailable();
    }

    /// <summary>
    /// With no RewardVideo module the callback is never invoked, so callers should check
    /// IsRewardVideoAvailable first.
    /// </summary>
    public static void ShowRewardVideo(Action<bool, bool> callback)
    {
        var module = GetModule<AdsBase>(SDKModule.RewardVideo);
        if (module != null)
            module.ShowAd(callback);
    }

    public static bool IsSplashAdAvailable()
    {
        var module = GetModule<AdsBase>(SDKModule.SplashAD);
        if (module == null)
            return false;
        return module.IsAvailable();
    }

    public static void ShowSplashAd()
    {
        // The splash module is shown with a null callback, so no result reaches the caller.
        var module = GetModule<SplashAdManager>(SDKModule.SplashAD);
        if (module != null)
            module.ShowAd(null);
    }

    public static bool IsShowFullScreenAdAvailable()
    {
        var module = GetModule<AdsBase>(SDKModule.FullScreenAd);
        if (module == null)
            return false;
        return module.IsAvailable();
    }

    public static void ShowFullScreenAd(Action<bool> callback)
    {
        // Adapts the module's two-flag callback to the caller's one-flag form by passing only
        // isJumpLink and dropping isRewarded.
        var module = GetModule<FullScreenAdManager>(SDKModule.FullScreenAd);
        if (module != null)
            module.ShowAd((bool isRewarded, bool isJumpLink) =>
            {
                if (callback != null) callback(isJumpLink);
            }
            );
    }

    public static bool IsAccoutModuleAvailable()
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module == null)
            return false;
        return module.IsAvailable();
    }

    public static void AccountLogin(Action<bool, object> callback)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
            module.OnLogin(callback);
    }

    public static void AccountSwitch(Action<bool, object> callback)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
            module.OnSwitchAccount(callback);
    }


    public static void AccountBind(Action<bool, object> callback)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
            module.OnBindAccount(callback);
    }

    /// <summary>
    /// With no Login module every player counts as a visitor.
    /// </summary>
    public static bool IsVisitor()
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module == null)
            return true;
        return module.IsVisitor();
    }

    public static LGUser GetUser()
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module == null)
            return null;
        return module.GetUser();
    }

    public static event Action<int, int> OnSdkAntiAddictionShow;
    public static event Action<int, int> OnSdkAntiAddiction;
    /// <summary>
    /// Returns default(AntiInfo) when account login is not enabled.
    /// </summary>
    public static AntiInfo GetAntiInfo()
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module == null)
            return default(AntiInfo);
        return module.GetAntiInfo();
    }

    public static void RealNameVerified(Action<bool, object> callback)
    {
        var module = GetModule<RealNameManager>(SDKModule.RealName);
        if (module != null)
            module.OnRealNameVerified(callback);
    }

    /// <summary>
    /// Without a RealName module the callback is never invoked.
    /// </summary>
    public static void RealNameCheck(Action<bool, object, object> callback)
    {
        var module = GetModule<RealNameManager>(SDKModule.RealName);
        if (module != null)
            module.OnRealNameCheck(callback);
    }

    /// <summary>
    /// Used only by the anti-addiction callback; it stores the values in the Login module and
    /// returns the resulting AntiInfo.
    /// </summary>
    private static AntiInfo SetAntiInfo(int stateCode, int canPlayTime)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module == null)
            return default(AntiInfo);
        return module.SetAntiInfo(stateCode, canPlayTime);
    }

    public static void OpenUserFeedback(Action<int, bool> callback)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
            module.OpenUserFeedback(callback);
    }

    public static void InquireRedeemCode(string redeemCode, Action<bool, String> callback)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
            module.InquireRedeemCode(redeemCode, callback);
    }


    public static void ConfirmRedeemCode(string redeemCode, Action<bool, String> callback)
    {
        var module = GetModule<AccountManager>(SDKModule.Login);
        if (module != null)
            module.ConfirmRedeemCode(redeemCode, callback);
    }

    /// <summary>
    /// Empty event names are dropped, and an empty or null parameter string is sent as "{}".
    /// </summary>
    public static void Report(string eventName, string paramJson = "")
    {
        if (string.IsNullOrEmpty(eventName)) return;
        ByteDance.Union.LGLogManager.OnEventV3(eventName, string.IsNullOrEmpty(paramJson) ? "{}" : paramJson);
    }

    /// <summary>
    /// Passes straight to the SDK, which supplies defaultValue when the key has no value.
    /// </summary>
    public static string GetAbConfig(string key, string defaultValue)
    {
        return ByteDance.Union.LGLogManager.GetAbConfig(key, defaultValue);
    }

    /// <summary>
    /// Always reports true at once without calling the SDK; a null callback is skipped.
    /// </summary>
    public static void RequireIDFA(System.Action<bool> callback)
    {

        if (callback != null)
        {
            callback(true);
        }
    }
}
