/*
 * Drives the game's SDK setup, ads and analytics. InitSDKDemoInLoadingScreen runs the steps in
 * order. init adds the AndroidSDKMsgHandler, registers the ad-message callback, and starts
 * analytics only if EndGame.ComPare passes. The native object is then cached for test checks and
 * lifecycle calls, DBManager starts loading, and the play-day record is updated. Ad requests go
 * out through ShowADS, and native replies come back to receivedAdMsg, which updates the shared
 * availability flags and the pending finish callback. The first-play date and the last counted day
 * are kept in PlayerPrefs as yyyyMMdd strings.
 */
using UnityEngine;
using CommonWorkFlow.SDKManager;
using SimpleJson;
using CommonWorkFlow;
using System;
using System.Globalization;

/// <summary>
/// 展示SDKSupervisor的管理功能
/// </summary>
public class SDKSupervisorDemo : SDKSupervisor
{
    /// <summary>
    ///单例
    /// </summary>
    public static SDKSupervisorDemo _ins;

    private bool m_ADSPlaying;
    /// <summary>
    /// Availability flags per ad type are set by load messages and cleared when an ad of that type
    /// is requested.
    /// </summary>
    private bool m_HasBanner;
    private bool m_HasScreenADS;
    private bool m_HasVideoADS;
    /// <summary>
    /// Ticks left in the interstitial cooldown, counted down by loopAdsShowCD.
    /// </summary>
    private int ScreenASDShowCD = 30;
    private bool CanScreenASDShow = true;
    private int m_AdPlace;
    
    public bool ADSPlaying
    {
        get
        {
            return m_ADSPlaying;
        }

        set
        {
            m_ADSPlaying = value;
        }
    }

    public bool HasBanner
    {
        get
        {
            return m_HasBanner;
        }

        set
        {
            m_HasBanner = value;
        }
    }

    public bool HasScreenADS
    {
        get
        {
            return m_HasScreenADS;
        }

        set
        {
            m_HasScreenADS = value;
        }
    }

    public bool HasVideoADS
    {
        get
        {
            return m_HasVideoADS;
        }

        set
        {
            m_HasVideoADS = value;
        }
    }

    public int AdPlace
    {
        get
        {
            return m_AdPlace;
        }

        set
        {
            m_AdPlace = value;
        }
    }

        bool useFySDK;
    /// <summary>
    /// Set by DeployStatistical from EndGame.ComPare; gates the string design-event methods.
    /// </summary>
    private static bool isInitSDK;
    /// <summary>
    /// Finish callback of the most recent ShowADS call; each call replaces it.
    /// </summary>
    private Callback _isfinish;
    public DBManager _dBManager;

    /// <summary>
    /// 将要使用的SDK管理器放在这里启动
    /// </summary>
    public void InitSDKDemoInLoadingScreen()
    {
        // init must run first so the message handler exists; GetComponent needs a DBManager on the
        // same GameObject.
        init();
        sdkLogicInit();
        _dBManager = GetComponent<DBManager>();
        _dBManager.StartLoading();
        caculatePlayer7Day();
    }

    public override void init()
    {
        DontDestroyOnLoad(this.gameObject);
        DeployPlatform();
        // _ins is assigned only after DeployPlatform, so code run inside DeployPlatform cannot
        // rely on it on the first run.
        _ins = this;
    }
    public override void DeployPlatform()
    {
        useFySDK = true;
        // AddComponent on an active GameObject runs the handler's Awake at once, so its dictionary
        // is ready for the registration in DeployUsefullFunc.
        _androidSDKMsgHandler = gameObject.AddComponent<AndroidSDKMsgHandler>();
        DeployUsefullFunc();
        DeployStatistical();
    }

    public static string getCurDayString()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }
    public static bool isNewPlayer()
    {
        // True only on the calendar day stored as the first-play date.
        if (PlayerPrefs.GetString("birthDay") == getCurDayString())
        {
            return true;
        }
        return false;
    }
    public override void DeployStatistical()
    {
        UserbirthDayInfor();
        // The first-play date and the GameAnalytics dimension are written before this check, so
        // both happen even when analytics stay uninitialized.
        isInitSDK = EndGame.ComPare();
        if (isInitSDK)
        {
            GameAnalyticsSDK.GameAnalytics.Initialize();
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Android");
        }
    }
    
    private void UserbirthDayInfor()
    {

        // The first run stores today's date as the first-play date; later runs keep it unchanged.
        if (PlayerPrefs.GetString("birthDay").Equals(string.Empty) || PlayerPrefs.GetString("birthDay") == null)
        {
            PlayerPrefs.SetString("birthDay", getCurDayString());
        }
        else
        {

        }

        if (isNewPlayer())
        {
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension01("newPlayer");
        }
        else
        {
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension01("oldPlayer");
        }
    }

    /// <summary>
    /// 这个是计算玩家大概在第几天玩 新人是第几天 便于以后更好的调整
    /// </summary>
    private void caculatePlayer7Day()
    {
        int dayIndex = 0;
        int CaculateUnluckValue = 0;
        string dataStr = PlayerPrefs.GetString("birthDay");
        CaculateUnluckValue = CaculateUnluck();
        //未知用户
        if (PlayerPrefs.GetString("CurrentDay").Equals(string.Empty) || PlayerPrefs.GetString("CurrentDay") == null)
        {
        }
        else if (PlayerPrefs.GetString("CurrentDay").Equals(getCurDayString()))
        {
            // A day is counted at most once per calendar day; an empty CurrentDay falls through to
            // the count.
            return;
        }
        // Parses the first-play date as midnight of that day, so dataStr must be exactly yyyyMMdd.
        DateTime RegiestTime = new DateTime(int.Parse(dataStr.Substring(0, 4)), int.Parse(dataStr.Substring(4, 2)), int.Parse(dataStr.Substring(6, 2)));//得到时间
        long RegiestTime1 = TimeHelper.ConvertDateTimeInt(RegiestTime);
        long CurrentTime2 = TimeHelper.ConvertDateTimeInt(System.DateTime.Now);
        // The gap is bucketed in steps of 24*3600: a gap of 100000 exceeds 86400 but not 172800,
        // giving dayIndex 2. A gap that is not positive, at most one step, or above eight steps
        // returns before CurrentDay is written.
        long disTime = CurrentTime2 - RegiestTime1;
        if (disTime <= 0)
        {
            return;
        }
        else if (disTime <= 24 * 3600)
        {
            return;
        }
        else if (disTime <= 48 * 3600)
        {
            dayIndex = 2;
        }
        else if (disTime <= 72 * 3600)
        {
            dayIndex = 3;
        }
        else if (disTime <= 96 * 3600)
        {
            dayIndex = 4;
        }
        else if (disTime <= 120 * 3600)
        {
            dayIndex = 5;
        }
        else if (disTime <= 144 * 3600)
        {
            dayIndex = 6;
        }
        else if (disTime <= 168 * 3600)
        {
            dayIndex = 7;
        }
        else if (disTime <= 192 * 3600)
        {
            dayIndex = 8;
        }
        else
        {
            return;
        }
        // CurrentDay is written only for gaps between one and eight steps, so every other gap is
        // evaluated again on each load.
        PlayerPrefs.SetString("CurrentDay", getCurDayString());
    }
    public static void GADesignEvent(string strArgs, params string[] args)
    {
        if (!isInitSDK)
        {
            return;
        }
        // Events need a key in GameDataUtils.statisticsDatas; unknown keys are logged and dropped.
        if (!GameDataUtils.statisticsDatas.ContainsKey(strArgs))
        {
            if (args != null && args.Length > 0)
            {
                Debug.LogError(strArgs + "   ----------错误不存在 key -------------" + args[0]);
            }
            else
            {
                Debug.LogError(strArgs + "   ----------错误不存在 key -------------");
            }
            return;
        }

        string strEnd = GameDataUtils.statisticsDatas[strArgs].KeyValue;

        // Args are appended colon-separated: KeyValue "Shop" with args "buy" and "3" becomes
        // "Shop:buy:3".
        for (int i = 0; i < args.Length; i++)
        {
            strEnd = strEnd + ":" + args[i];
        }

        NewDesignEvent(strEnd);
    }
    public static void GADesignEvent_NoKey(string strArgs)
    {
        if (!isInitSDK)
        {
            return;
        }
        NewDesignEvent(strArgs);
    }
    /// <summary>
    /// 任何的新事件 都可以走该方法
    /// </summary>
    /// <param name="strEnd"></param>
    private static void NewDesignEvent(string strEnd)
    {
        // The extra log line appears only when the native "kk" call reports true.
        if (isTest())
        {
            Debug.LogError(strEnd + "   ----------测试数据-------------");
        }
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(strEnd);
    }
    public static void GADesignEvent(string strArgs, float eventValue)
    {
        // Unlike the other design-event methods, this one sends even when isInitSDK is false.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(strArgs, eventValue);
    }
    public override void DeployUsefullFunc()
    {
        _androidSDKMsgHandler.DeployReceiveFunc("receivedAdMsg", receivedAdMsg);
    }
    //---------------------------------------fb数据收集-----------------------------
    public void FBDataPurchase(float price, int state)
    {
        // The payloads for native "hh" are JSON text built by string concatenation.
        _androidSDKMsgHandler.DeployFunc("hh", "{\"type\":\"purchase\",\"price\":" + price.ToString(CultureInfo.InvariantCulture) + ",\"status\":" + state + "}");
    }
    public void FBDataLevel(int level)
    {
        _androidSDKMsgHandler.DeployFunc("hh", "{\"type\":\"level\",\"level\":\"" + level + "\"}");
    }
    public void FBDataTrutorial(int success)
    {
        _androidSDKMsgHandler.DeployFunc("hh", "{\"type\":\"trutorial\",\"success\":" + success + "}");
    }

    public void FBDataUnlock(int line)
    {
        _androidSDKMsgHandler.DeployFunc("hh", "{\"type\":\"unlock\",\"level\":" + line + "}");
    }

    public void UnlockForADS(string level)
    {
        _androidSDKMsgHandler.DeployFunc("ff", level);
    }

    private void loopAdsShowCD()
    {
        // The first tick runs immediately from ShowADS; the method then reschedules itself through
        // GameController with an argument of 1 until 30 ticks have passed, when interstitials are
        // allowed again.
        ScreenASDShowCD--;
        if (ScreenASDShowCD <= 0)
        {
            ScreenASDShowCD = 30;
            CanScreenASDShow = true;
        }
        else
        {
            GameController._instance.mLogicScheduler.Schedule(loopAdsShowCD, 1, "loopAdsShowCD");
        }
    }

    public int CaculateUnluck()
    {
        return 0;
    }

    public void RemoveADS()
    {
        JsonObject jobj = new JsonObject();
        jobj.Add("adType", 0);
        _androidSDKMsgHandler.DeployFunc("dd", jobj.ToString());
    }
    public void ShowADS(int adType, int adPlace)
    {
        // Calling without a callback still replaces any pending one with null.
        ShowADS(adType, adPlace, null);
    }
    public void ShowADS(int adType, int adPlace, Callback isfinish)
    {
        //超级高级做法 内购去广告
        if (!adType.Equals(2))
        {
            // Ad type 2 (rewarded video) ignores removeAds; banners and interstitials are not
            // shown once ads are removed.
            if (GameDataUtils.removeAds)
            {
                return;
            }
        }
        // An interstitial needs a loaded ad and an open cooldown; showing one closes the cooldown
        // and starts the countdown.
        if (adType.Equals(1))
        {
            //插批没广告不显示
            if (!m_HasScreenADS)
            {
                return;
            }
            //控制插屏 30s才能显示一次
            if (!CanScreenASDShow)
            {
                return;
            }
            CanScreenASDShow = false;
            loopAdsShowCD();
        }
        m_AdPlace = adPlace;
        _isfinish = isfinish;
        // Clearing the flag on request makes the type count as unavailable until the next load
        // message for it.
        if (adType == 0)
        {
            m_HasBanner = false;
        }
        else if (adType == 1)
        {
            m_HasScreenADS = false;
            m_ADSPlaying = true;
        }
        else if (adType == 2)
        {
            m_HasVideoADS = false;
            m_ADSPlaying = true;
        }
        // The request body for native "cc" carries adType and adPlace as numbers.
        _androidSDKMsgHandler.DeployFunc("cc", "{\"adType\":" + adType + ",\"adPlace\":" + adPlace + "}");
    }
    public void receivedAdMsg(JsonObject jobj)
    {
        int msgType = jobj.GetInt("msgType");
        int adType = jobj.GetInt("adType");
        switch (msgType)
        {
            // msgType 0 reports whether an ad of adType loaded; any nonzero hasAd counts as
            // loaded.
            case 0:
                //广告是否加载成功
                if (jobj.GetInt("hasAd").Equals(0))
                {
                    SetADSState(adType, false);
                }
                else
                {
                    SetADSState(adType, true);
                }
                break;
            // A nonzero reward runs the pending callback and ends playback; a zero reward leaves
            // ADSPlaying set.
            case 1:
                //视频广告关闭，是否趣完成广告据此发放奖励
                if (jobj.GetInt("reward").Equals(0))
                {
                }
                else
                {
                    if (_isfinish != null)
                    {
                        _isfinish();
                    }
                    m_ADSPlaying = false;
                }
                break;
            // A play status of 0 ends playback for any type, but runs the callback only for
            // interstitials (adType 1).
            case 2:
                //广告播放结束
                if (jobj.GetInt("adPlayStatus").Equals(0))
                {
                    m_ADSPlaying = false;
                    if (adType.Equals(1))
                    {
                        if (_isfinish != null)
                        {
                            _isfinish();
                        }
                    }
                }
                else
                {

                }
                break;
        }
    }

    private void SetADSState(int adType, bool state)
    {
        // Unknown ad types change nothing.
        switch (adType)
        {
            case 0:
                m_HasBanner = state;
                break;
            case 1:
                m_HasScreenADS = state;
                break;
            case 2:
                m_HasVideoADS = state;
                break;
        }
    }

    AndroidJavaClass player;
    AndroidJavaObject currentActivity;
    static AndroidJavaObject sdkLogic;

    /// <summary>
    /// Resolves the same native object as AndroidSDKMsgHandler.InvokeSDKFunc and caches it in
    /// sdkLogic for isTest and the focus and pause hooks.
    /// </summary>
    AndroidJavaObject sdkLogicInit()
    {
        player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass clz = new AndroidJavaClass("com.f.a.b.c.abc");
        sdkLogic = clz.CallStatic<AndroidJavaObject>("aa", new object[] { currentActivity });
        return sdkLogic;
    }
    private static bool isTest()
    {
        // Until sdkLogicInit runs, sdkLogic is null and every event is treated as non-test.
        if (sdkLogic != null)
        {
            return sdkLogic.Call<bool>("kk");
        }
        return false;
    }
    void OnApplicationFocus(bool focus)
    {
        // Native "jj" is called on regaining focus and "ii" on pausing; both are skipped until
        // sdkLogic exists.
        if (focus)
        {
            if (sdkLogic != null)
            {
                sdkLogic.Call("jj", new object[] { });
            }
        }
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (sdkLogic != null)
            {
                sdkLogic.Call("ii", new object[] { });
            }
        }
    }
}
