/*
 * Acts as the scene-wide singleton that sets up the game and runs its per-frame logic. Awake
 * stores the instance, fetches sibling components, sets the frame rate and input options, then
 * registers the preloaded UI panels, initialises the map root and opens the main table panel. Each
 * Update drives the LogicScheduler with a frame counter; PlayBackwardAnimation also uses this
 * scheduler to delay its callback. Offline time is tracked through a timestamp string in
 * PlayerPrefs: it is saved on pause and quit, and on start and focus regain the elapsed seconds go
 * into GameDataUtils, buffs are reduced and an offline panel may open. The class also provides
 * shared panel helpers for event triggers, animations, time formatting and tweened money labels.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using GameAnalyticsSDK;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Numerics;
using DG.Tweening;
/***
 * 
 * 
 * 控制整个游戏逻辑
 * 游戏顶级管理器
 * 
 * 
***/
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so whichever GameController wakes last is the one other code reaches.
    /// </summary>
    public static GameController _instance;
    DateTime m_nowdatetime;//当前时间-1
    [HideInInspector]
    public Purchaser m_Purchaser;
    /// <summary>
    /// Frame counter. It is incremented after each scheduler tick in Update and exposed read-only
    /// through logicLoopIndex.
    /// </summary>
    int mLogicLoopIndex;//本地循环计数

    [Header("Editor Test")]
    public bool EditorTest;

    /// <summary>
    /// Ticked once per frame from OnLocalLoop with the current loop index. PlayBackwardAnimation
    /// queues its delayed callbacks here.
    /// </summary>
    public LogicScheduler mLogicScheduler = new LogicScheduler();//定点调度器

    [HideInInspector]
    public PanelManager m_Pm;
    //内存中界面的引用
    [HideInInspector]
    public BaseView currentView;

    /// <summary>
    /// 音频播放器
    /// </summary>
    [HideInInspector]
    public AudioSource m_AudioSource;

    public DateTime m_NowDateTime { get { return m_nowdatetime; } }

    public MapRoot m_MapRoot;

    /// <summary>
    /// endUnit, reslutA and reslutB are fields shared by both GatherNumAnimation overloads and are
    /// read by their tween callbacks, so a later call changes what a still-running tween writes to
    /// its label.
    /// </summary>
    string endUnit = string.Empty;

    float reslutA;
    float reslutB;

    public int logicLoopIndex
    {
        get { return mLogicLoopIndex; }
    }
    [HideInInspector]
    public WebRequestMonitor _webRequestMonitor;
    CommonFlowEventMonitor _eventMonitor;

    void Awake()
    {
        _instance = this;

        m_Purchaser= GetComponent<Purchaser>();
        m_AudioSource = GetComponent<AudioSource>();
        _webRequestMonitor = GetComponent<WebRequestMonitor>();

        // Unity ignores targetFrameRate while vSync is on, which is why vSyncCount is set to 0
        // just below.
        Application.targetFrameRate = TimeHelper.GameIndex;

        QualitySettings.vSyncCount = 0;
        Input.multiTouchEnabled = false;

        // Runs last so the components fetched above are already in place when panels and the map
        // start up.
        InitGameCtrl();
    }

    /// <summary>
    /// Collects every BaseView under the child UICanvasPerLoadPool, inactive ones included, keyed
    /// by GameObject name. When two share a name, the first found is kept. The dictionary is then
    /// handed to WindowSwitch.
    /// </summary>
    void InitUIPerPool()
    {
        Transform prefabPool = transform.Find("UICanvasPerLoadPool");
        Dictionary<string, BaseView> uiPerPool_dict = new Dictionary<string, BaseView>();
        BaseView[] temp = prefabPool.GetComponentsInChildren<BaseView>(true);

        for (int i = 0; i < temp.Length; i++)
        {
            if (!uiPerPool_dict.ContainsKey(temp[i].name))
            {
                uiPerPool_dict.Add(temp[i].name, temp[i]);
            }
        }
        WindowSwitch.instance.UIPerfabPool = uiPerPool_dict;
    }

    private void InitGameCtrl()
    {
        // m_Pm must be set before OpenMainTableUI, which opens its panel through it.
        m_Pm = PanelManager.instance;
        InitUIPerPool();

        _eventMonitor = new CommonFlowEventMonitor();
        m_MapRoot.initMapRoot();
        OpenMainTableUI();
    }

   
    
    private void Start()
    {
        CheckGatherShow();
    }

    private void Update()
    {
        // The scheduler sees the index before it is incremented, so the first frame ticks with 0.
        OnLocalLoop();
        mLogicLoopIndex += 1;
    }

    private void OnLocalLoop()
    {
        mLogicScheduler.OnLogicLoop(mLogicLoopIndex);
    }

    /// <summary>
    /// 界面的公用方法
    /// </summary>
    /// <param name="eventTri"></param>
    /// <param name="eventType"></param>
    /// <param name="myFunction"></param>
    public void AddEventTrigger(EventTrigger eventTri,EventTriggerType eventType, Callback<BaseEventData> myFunction)
    {
        // Each call appends a new entry, so registering the same callback twice makes it fire
        // twice.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        UnityEngine.Events.UnityAction<BaseEventData> callback = new UnityEngine.Events.UnityAction<BaseEventData>(myFunction);
        entry.callback.AddListener(callback);
        eventTri.triggers.Add(entry);
    }
    public void AddEventTrigger(Transform insObject, EventTriggerType eventType, Callback<BaseEventData> myFunction)
    {
        // The object must already carry an EventTrigger component; this overload does not add one.
        EventTrigger et = insObject.GetComponent <EventTrigger>();
        AddEventTrigger(et, eventType, myFunction);
    }

    /// <summary>
    /// 播放动画序列
    /// </summary>
    /// <param name="animationName"></param>
    public void PlayForwardAnimation(Animation animation, string animationName, Callback _callBack = null)
    {
        // A null animation still fires the callback, so callers can chain on it either way.
        if (animation == null)
        {
            if (_callBack != null)
            {
                _callBack();
            }
            return;
        }
        // Speed and time are reset so the clip plays from its start even after a backward play
        // left it reversed.
        animation[animationName].speed = 1;
        animation[animationName].time = 0;
        animation.Play(animationName);

        // The callback fires right after Play starts, not when the clip ends.
        // PlayBackwardAnimation behaves differently.
        if (_callBack != null)
        {
            _callBack();
        }
    }

    public void PlayBackwardAnimation(Animation animation, string animationName, Callback _callBack = null)
    {
        // The empty-name check avoids indexing the Animation with a missing state name.
        if (animation == null||animationName.Equals(string.Empty))
        {
            if (_callBack != null)
            {
                _callBack();
            }
            return;
        }
        // Speed -1 starting from the clip length runs the clip from its end back to its start. The
        // same length is then passed to the scheduler as the delay before the callback.
        float getLenTime = animation[animationName].length;
        animation[animationName].speed = -1;
        animation[animationName].time = getLenTime;
        animation.Play(animationName);

        mLogicScheduler.Schedule(() =>
        {
            if (_callBack != null)
            {
                _callBack();
            }
        }, getLenTime
        , string.Empty);
    }

    public void StopAnimation(Animation animation, string animationName)
    {
        if (animation == null|| animationName.Equals(string.Empty))
        {
            return;
        }
        // Rewinds the named state and freezes it with speed 0, then calls Play without a state
        // name.
        animation[animationName].time = 0;
        animation[animationName].speed = 0;
        animation.Play();
    }

    
    //下压按钮动画
    public void ButtonFeedback(Transform insObject,bool IsDown)
    {
        // Only the press plays the clip; release does nothing. The object must have an Animation
        // component.
        if (IsDown)
        {
            insObject.GetComponent<Animation>().Play();
        }
    }
    System.TimeSpan tempTimeSpan;
    //时间转换（数值转时间）
    public string NumToHMS(int time)
    {
        // Days are folded into hours and each part is zero-padded below 10. For example, 3725
        // gives 01:02:05 and 90000 gives 25:00:00. Hours of 100 or more print three digits.
        tempTimeSpan = TimeSpan.FromSeconds(time);
        int HIndex = (tempTimeSpan.Hours + tempTimeSpan.Days * 24);
        return string.Format("{0}:{1}:{2}", HIndex < 10 ? "0" + HIndex : HIndex + ""
                                           , tempTimeSpan.Minutes < 10 ? "0" + tempTimeSpan.Minutes : tempTimeSpan.Minutes + ""
                                           , tempTimeSpan.Seconds < 10 ? "0" + tempTimeSpan.Seconds : tempTimeSpan.Seconds + "");
    }
    public string NumToHMS(float time)
    {
        // Same format as the int overload. Seconds takes only the whole-second part, so 59.9 shows
        // as 00:00:59.
        tempTimeSpan = TimeSpan.FromSeconds(time);
        int HIndex = (tempTimeSpan.Hours + tempTimeSpan.Days * 24);
        return string.Format("{0}:{1}:{2}", HIndex < 10 ? "0" + HIndex : HIndex + ""
                                           , tempTimeSpan.Minutes < 10 ? "0" + tempTimeSpan.Minutes : tempTimeSpan.Minutes + ""
                                           , tempTimeSpan.Seconds < 10 ? "0" + tempTimeSpan.Seconds : tempTimeSpan.Seconds + "");
    }
    public string NumToHMS(double time)
    {
        tempTimeSpan = TimeSpan.FromSeconds(time);
        int HIndex = (tempTimeSpan.Hours + tempTimeSpan.Days*24);
        return string.Format("{0}:{1}:{2}", HIndex < 10 ? "0" + HIndex : HIndex + ""
                                           , tempTimeSpan.Minutes < 10 ? "0" + tempTimeSpan.Minutes : tempTimeSpan.Minutes + ""
                                           , tempTimeSpan.Seconds < 10 ? "0" + tempTimeSpan.Seconds : tempTimeSpan.Seconds + "");
    }
    string Hstr, Mstr, Sstr;
    public string NumToHMS_NotZore(long time)
    {
        // Any part equal to zero is left out, and Hours is only the 0–23 part, so whole days are
        // dropped. For example, 3605 gives 01:05, and 0 gives an empty string.
        tempTimeSpan = TimeSpan.FromSeconds(time);
        Hstr = tempTimeSpan.Hours < 10 ? "0" + tempTimeSpan.Hours : tempTimeSpan.Hours + "";
        Hstr += ":";
        Mstr = tempTimeSpan.Minutes < 10 ? "0" + tempTimeSpan.Minutes : tempTimeSpan.Minutes + "";
        Mstr += ":";
        Sstr = tempTimeSpan.Seconds < 10 ? "0" + tempTimeSpan.Seconds : tempTimeSpan.Seconds + "";
        return (tempTimeSpan.Hours < 1 ? "" : Hstr) + (tempTimeSpan.Minutes < 1 ? "" : Mstr) + (tempTimeSpan.Seconds < 1 ? "" : Sstr);
    }
    /// <summary>
    /// 联网状态
    /// </summary>
    /// <returns></returns>
    public bool NotNetWork()
    {
        // True only when there is no connection at all; mobile data or wifi both count as
        // connected.
        return Application.internetReachability == NetworkReachability.NotReachable;
    }

    /// <summary>
    /// 打开主界面
    /// </summary>
    public void OpenMainTableUI()
    {
        m_Pm.OpenPanel<MainTableUI>("MainTableUI"
            , "Prefabs/UI/MainTableUI", OpenPanelType.Open_NotDisable
            , true, null,false);

    }

    /// <summary>
    /// 打开设置界面
    /// </summary>
    public void OpenSettingPannel()
    {
        m_Pm.OpenPanel<SettingPlanelUI>("SettingPlanelUI"
            , "Prefabs/UI/SettingPlanelUI", OpenPanelType.Open_NotDisable
            , true, null, false);
    }
    /// <summary>
    /// 打开Ugrade界面
    /// </summary>
    /// <param name="tableId"></param>
    /// <param name="mapId"></param>
    public void OpenUgradePanel(int tableId,int mapId)
    {
        // The returned panel is configured right after opening, so this relies on OpenPanel
        // returning the instance.
        UpgradePanelUI _main = m_Pm.OpenPanel<UpgradePanelUI>("UpgradePanelUI"
            , "Prefabs/UI/UpgradePanelUI", OpenPanelType.Open_NotDisable
            , true, null, false);

        _main.UpdateUpgradeInfo(tableId, mapId);
    }

    /// <summary>
    /// 打开PriceGift界面
    /// </summary>
    public void OpenPriceGiftPanel()
    {
        PriceGiftPanelUI _main = m_Pm.OpenPanel<PriceGiftPanelUI>("PriceGiftPanelUI"
            , "Prefabs/UI/PriceGiftPanelUI", OpenPanelType.Open_NotDisable
            , true, null, false);

        _main.SetLevelPricePanel();
    }

    /// <summary>
    /// 打开OutLine界面
    /// </summary>
    public void OpenOutLinePanel()
    {
        OutLinePanelUI _main = m_Pm.OpenPanel<OutLinePanelUI>("OutLinePanelUI"
            , "Prefabs/UI/OutLinePanelUI", OpenPanelType.Open_NotDisable
            , true, null, false);

        _main.SetLevelPricePanel();
    }
    //*************************************************************

    private void OnApplicationQuit()
    {
        // Saving the stamp on quit lets the next launch measure how long the player was away.
        SaveGatherTime();
    }

    private void OnApplicationFocus(bool focusStatus)
    {

        if (focusStatus == true)
        {
            CheckGatherShow();
        }
    }
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // The stamp and the database are saved before the conditional below, so they are saved
            // on every pause whether or not WhenKillSendMesg runs.
            SaveGatherTime();
            SDKSupervisorDemo._ins._dBManager.SaveData();
            if (!SDKSupervisorDemo._ins.ADSPlaying && !GameDataUtils.isShowStop
            && !GameDataUtils.IsinGuidance && !GameDataUtils.isShowGuidedScore)
            {
                WhenKillSendMesg();
            }
        }
    }
    int currentTime=0;
    bool isTwomine=false;
    private void LateUpdate()
    {
        // currentTime grows by one every TimeHelper.GameIndex frames, which is one second at the
        // target frame rate. At 120 the flag is set and stays set.
        if (Time.frameCount % TimeHelper.GameIndex == 0)
        {
            currentTime++;
            if (currentTime.Equals(120))
            {
                isTwomine = true;
            }
        }
    }
    void WhenKillSendMesg()
    {
      
    }

    void CheckGatherShow()
    {
        // GetString returns an empty string for a missing key, so a first launch leaves here. A
        // stored value that is not numeric would make long.Parse throw.
        if (PlayerPrefs.GetString("GatherImdex").Equals(string.Empty) || PlayerPrefs.GetString("GatherImdex") == null)
        {
            return;
        }
        long nowstamp = NowTimeIndex();
        long lastsamp = long.Parse(PlayerPrefs.GetString("GatherImdex"));
        if (lastsamp <= 0)
        {
            return;
        }
        long stampD = nowstamp - lastsamp;
        // The absolute value is taken, so a clock moved backwards still counts as time away.
        if (stampD < 0) { stampD = -stampD; };
        // timeD_value is set before ReduceAllBuffTime runs and is clamped only afterwards, inside
        // the branch. For example, three hours away stores 10800 first, then 7200.
        GameDataUtils.timeD_value = stampD;
        m_MapRoot.ReduceAllBuffTime();
        if (!SDKSupervisorDemo._ins.ADSPlaying && !GameDataUtils.isShowStop
            && !GameDataUtils.IsinGuidance && !GameDataUtils.isShowGuidedScore)
        {
            if (GameDataUtils.timeD_value >= 7200L)
            {
                GameDataUtils.timeD_value = 7200L;
            }
            // The offline panel opens only after at least 60 seconds away and while a current
            // panel exists.
            if (stampD >= 60)
            {
                if (WindowSwitch.instance.CurPanel != null)
                {
                    OpenOutLinePanel();
                }
            }
            // The stamp is refreshed only inside this branch. Otherwise the old stamp stays, and
            // the next check measures from it again.
            SaveGatherTime();
        }
    }

    void SaveGatherTime()
    {
        long nowstamp = NowTimeIndex();
        PlayerPrefs.SetString("GatherImdex", nowstamp + "");
    }


    public  void GatherNumAnimation(BigInteger money,Text _mGlodLabel)
    {
        // Zero logs an error and leaves the label unchanged.
        if (money == 0)
        {
            Debug.LogError("Money 为0");
            return;
        }
        

        endUnit = string.Empty;
        string bMoney = GameDataUtils.getUnitOnePointString(money);

        
        reslutA = 0;
        // The number is parsed with the last character removed, falling back to the last two, so a
        // string such as 12.5K gives 12.5 and the unit K. The tween then counts from 0 up to that
        // value over 0.8 seconds, writing $12.5K at the end.
        if (!float.TryParse(bMoney.Substring(0, bMoney.Length - 1), NumberStyles.Float, CultureInfo.InvariantCulture, out reslutB))
        {
            reslutB = float.Parse(bMoney.Substring(0, bMoney.Length - 2), CultureInfo.InvariantCulture);
            endUnit = bMoney.Substring(bMoney.Length - 2, 2);
        }
        else
        {
            endUnit = bMoney.Substring(bMoney.Length - 1, 1);
        }

        DOTween.To(() => reslutA, x => reslutA = x, reslutB, 0.8f).OnUpdate(() =>
        {
            _mGlodLabel.text = "$" + reslutA.ToString("0.0") + endUnit;
        }
    );
    }

    public void GatherNumAnimation(BigInteger money, BigInteger Amoney,Text _mGlodLabel)
    {
        if (Amoney == 0)
        {
            return;
        }


        endUnit = string.Empty;
        string bMoney = GameDataUtils.getUnitOnePointString(money);
        string aMoney = GameDataUtils.getUnitOnePointString(Amoney);
        // "0" is handled on its own because it has no unit to strip; the tween then starts from
        // zero.
        if (bMoney == "0")
        {
            reslutA = 0;
        }
        else if (!float.TryParse(bMoney.Substring(0, bMoney.Length - 1), NumberStyles.Float, CultureInfo.InvariantCulture, out reslutA))
        {

            reslutA = float.Parse(bMoney.Substring(0, bMoney.Length - 2), CultureInfo.InvariantCulture);
        }
        // The unit comes only from Amoney, so the start value is shown with the target's unit.
        if (!float.TryParse(aMoney.Substring(0, aMoney.Length - 1), NumberStyles.Float, CultureInfo.InvariantCulture, out reslutB)){
            reslutB = float.Parse(aMoney.Substring(0, aMoney.Length - 2), CultureInfo.InvariantCulture);
            endUnit = aMoney.Substring(aMoney.Length - 2, 2);
        }
        else
        {
            endUnit = aMoney.Substring(aMoney.Length - 1, 1);
        }
        DOTween.To(() => reslutA, x => reslutA = x, reslutB, 0.8f).OnUpdate(() =>
        {
            _mGlodLabel.text = "$" + reslutA.ToString("0.0") + endUnit;
        }
    );
    }
    //获取现在的时间戳
    long NowTimeIndex()
    {
        DateTime now = System.DateTime.Now;
        return TimeHelper.ConvertDateTimeInt(now);
    }
    //测试用时间戳
    long NetTimeIndex(DateTime datetime)
    {
        // Seconds left until midnight of the given day. For example, 23:00:00 gives 3600.
        return (86400 - (datetime.Hour * 60 * 60 + datetime.Minute * 60 + datetime.Second));
    }

    //第一次加载进入游戏
    public void InitPlayerDate()
    {
       
    }
}
