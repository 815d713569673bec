/*
 * Drives one map's four barber tables: initMapId caches each table's controller and level-up UI
 * and wires their buttons, and Start then launches repeating LogicScheduler jobs. Those jobs
 * refresh the level-up buttons every second, add arriving customers to a booking queue, and hand
 * queued customers to free tables one table per 0.1 s tick. Unlock, level and cost state live in
 * GameDataUtils arrays, where a table's global index is its local index 0 to 3 plus 4 times
 * _mapId. Maps other than 0 also show a lock panel that is rechecked each second until paid for.
 * initMapId must run before Start, because every loop reads the lists it creates.
 */
using System.Collections;
using System.Collections.Generic;
using CommonWorkFlow;
using System.Numerics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class MapGroupItem : MonoBehaviour
{
    /// <summary>
    /// Map index; selects this map's slice of every GameDataUtils array and makes each scheduler
    /// key unique per map.
    /// </summary>
    [SerializeField]
    public int _mapId;

    private List<MineBarberCtrl> mineBarberCtrlList;
    private List<Image> _LevelUpBtnImageList;
    private CommonWorkFlow.CEventObj ceEobj;
    private List<Transform> _tableleelUpTextList;
    private List<Transform> _tableleelUpLockList;
    private List<Text> _UnlockTipTextList;
    /// <summary>
    /// Customers waiting for a seat, capped at 99 entries; its count is shown in the booking desk
    /// text.
    /// </summary>
    private Queue<CustomOrderInfor> _CustomOrderInforQueue;
    [HideInInspector]
    public List<Button> LevelUpBtnList;
    [HideInInspector]
    public List<Button> ClickAddSpeedList;

    /// <summary>
    /// Returned by DeQueueCustomOrderInforQueue when the queue is empty; LoopCheckBarberSeatMap
    /// compares against it to tell no customer from a real one.
    /// </summary>
    CustomOrderInfor nullOrderInfor;
    //是否可以解锁地图
    private Transform LockMapRoot;
    private Image lockMapImg;
    private Button UnLockBtn;
    private Text unLockText;


    //預約台部分
    private Animation _animBookTable;
    private Transform BookDesk;
    //点击预约按钮加速部分

    public float BookerBarDelayTime = 0.15f;

    /// <summary>
    /// Nonzero while a booking-desk tap boost is active, which makes loopCutomInComeBooker use
    /// BookerBarDelayTime instead of the level-based arrival interval; set back to 0 one second
    /// after the last tap.
    /// </summary>
    private float CurrBookSpeedUpTimes;
    private Text _BookTex;

    private List<Animation> AnimlevelBtn;
    /// <summary>
    /// Value passed to MineBarberCtrl.AddSpeed on every tap of a table's speed-up button.
    /// </summary>
    private float duringTime = 0.5f;
    /// <summary>
    /// Local index 0 to 3 of the table LoopCheckBarberSeatMap checks next; wraps back to 0 after 3.
    /// </summary>
    [SerializeField]
    private int CurCheckTableIndex;

    /// <summary>
    /// Level counts per table for the barber, hair style and seat tracks. Each is both the stride
    /// into its level-info list and the cap: level count - 1 counts as max, so barber level 19 is
    /// max.
    /// </summary>
    private int barberLevelCout = 20;
    private int hairStyleLevelCount = 4;
    private int seatNum = 4;


    private int temptableindex;
    private bool isLocktable;

    /// <summary>
    /// Booking desk taps, capped at 6, which limits the boost value to 3.
    /// </summary>
    private int clickCount;

    /// <summary>
    /// Flags for whether the barber, hair style and seat upgrades are affordable and not maxed;
    /// cleared again for each table in CheckTableLockInfo.
    /// </summary>
    private bool[] isCanUpgrade = new bool[3];


    public void initMapId()
    {
        mineBarberCtrlList = new List<MineBarberCtrl>();
        LevelUpBtnList = new List<Button>();
        ClickAddSpeedList = new List<Button>();
        _LevelUpBtnImageList = new List<Image>();
        _tableleelUpTextList = new List<Transform>();
        _tableleelUpLockList = new List<Transform>();
        _UnlockTipTextList = new List<Text>();
        AnimlevelBtn = new List<Animation>();
        // Tables are found by name table1 to table4 under table; each controller gets the map id
        // before Init is called.
        for (int i = 0; i < 4; i++)
        {
            MineBarberCtrl t = transform.Find("table/table" + (i + 1).ToString()).GetComponent<MineBarberCtrl>();
            t.SetMapId(_mapId);
            t.Init();
            mineBarberCtrlList.Add(t);
            LevelUpBtnList.Add(mineBarberCtrlList[i].transform.Find("levelUp").GetComponent<Button>());
            ClickAddSpeedList.Add(transform.Find("table/table" + (i + 1).ToString() + "/ClickAddSpeed").GetComponent<Button>());
            _LevelUpBtnImageList.Add(LevelUpBtnList[i].transform.Find("Image").GetComponent<Image>());
            _tableleelUpTextList.Add(LevelUpBtnList[i].transform.Find("levelUpTex"));
            _tableleelUpLockList.Add(LevelUpBtnList[i].transform.Find("lock"));
            _UnlockTipTextList.Add(LevelUpBtnList[i].transform.Find("tips").GetComponent<Text>());
        }
        //点击加速1号理发台
        ClickAddSpeedList[0].onClick.AddListener(delegate ()
        {
            ClickAddSpeed(0);
        });
        //点击加速2号理发台
        ClickAddSpeedList[1].onClick.AddListener(delegate ()
        {
            ClickAddSpeed(1);
        });
        //点击加速3号理发台
        ClickAddSpeedList[2].onClick.AddListener(delegate ()
        {
            ClickAddSpeed(2);
        });
        //点击加速4号理发台
        ClickAddSpeedList[3].onClick.AddListener(delegate ()
        {
            ClickAddSpeed(3);
        });
        //点击打开1号理发台升级
        LevelUpBtnList[0].onClick.AddListener(delegate ()
        {
            OpenUgradePanel(0);
        });
        //点击打开2号理发台升级
        LevelUpBtnList[1].onClick.AddListener(delegate ()
        {
            OpenUgradePanel(1);
        });
        //点击打开3号理发台升级
        LevelUpBtnList[2].onClick.AddListener(delegate ()
        {
            OpenUgradePanel(2);
        });
        //点击打开4号理发台升级
        LevelUpBtnList[3].onClick.AddListener(delegate ()
        {
            OpenUgradePanel(3);
        });

        // Animations come from the same four level-up buttons, so AnimlevelBtn indices match the
        // table index OpenUgradePanel receives.
        AnimlevelBtn.Add(LevelUpBtnList[0].GetComponent<Animation>());
        AnimlevelBtn.Add(LevelUpBtnList[1].GetComponent<Animation>());
        AnimlevelBtn.Add(LevelUpBtnList[2].GetComponent<Animation>());
        AnimlevelBtn.Add(LevelUpBtnList[3].GetComponent<Animation>());
        ceEobj = new CommonWorkFlow.CEventObj();

        // Map 0 has no lock panel; only other maps look up and wire the unlock button, so
        // LockMapRoot and UnLockBtn stay null for map 0.
        if (_mapId != 0)
        {
            LockMapRoot = transform.Find("LockMap");
            UnLockBtn = transform.Find("LockMap/Button").GetComponent<Button>();
            lockMapImg = UnLockBtn.transform.Find("Image").GetComponent<Image>();
            unLockText = UnLockBtn.transform.Find("levelUnLock").GetComponent<Text>();
            UnLockBtn.onClick.AddListener(ClickUnlockMap);
        }
        _CustomOrderInforQueue = new Queue<CustomOrderInfor>();


        nullOrderInfor = default(CustomOrderInfor);

        //顧客到達邏輯 
        _animBookTable = transform.Find("BookSeat").GetComponent<Animation>();
        BookDesk = transform.Find("BookSeat/desk");
        _BookTex = transform.Find("BookSeat/bookNumBg/bookNum").GetComponent<Text>();
        // Fires on pointer down anywhere on the desk and speeds up customer arrival.
        GameController._instance.AddEventTrigger(BookDesk, EventTriggerType.PointerDown, ClickBookSpeedUp);

        // Every map's init marks map 0 and its first table as unlocked, so the starting table is
        // always playable.
        GameDataUtils.mapIsUnLock[0] = true;
        GameDataUtils.tableIsUnLock[0] = true;
    }

    void Start()
    {
        // Each of these calls reschedules itself, so calling them once here starts the repeating
        // jobs.
        CheckTableLockInfo();
        loopCutomInComeBooker();
        LoopCheckBarberSeatMap();
        if (_mapId != 0)
        {
            CheckUnLockButton();
        }
    }
    //加速
    public void ClickAddSpeed(int tableId)
    {
        mineBarberCtrlList[tableId].AddSpeed(duringTime);
    }
    //升级
    public void OpenUgradePanel(int tableId)
    {
       AnimlevelBtn[tableId].Play();
       OpenBarLevelPanel(tableId, _mapId);
    }

    //校验当前锁的关卡
  public void CheckUnLockButton()
    {
        // The required player level and price come from this map's entry in MapUnLockInfoList.
        int levelNum =GameDataUtils.MapUnLockInfoList[_mapId].UnLockLevelNum;
        BigInteger unLockCost = GameDataUtils.MapUnLockInfoList[_mapId].UnLockCost;
        SetgameObjSetActive(LockMapRoot.gameObject, true);
        //第一大关卡已被解锁，隐藏解锁图标
        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            // Already unlocked: hide the panel and return without rescheduling, which ends this
            // one-second check.
            SetgameObjSetActive(LockMapRoot.gameObject, false);
            return;
        }
        unLockText.text = "lv" + levelNum;
        //等级满足
        if (GameDataUtils.LevelNum >= levelNum)
        {
            // Level met: the label shows unlock when money covers the cost, otherwise a $ price
            // with a grey, disabled button; e.g. level 5 required, player level 6 and money below
            // cost shows the formatted price.
            UnLockBtn.interactable = true;
            lockMapImg.material = null;
            //钱满足，解锁
            if (GameDataUtils.CurrentMoney >= unLockCost)
            {
                unLockText.text = "unlock";
                lockMapImg.material = null;
                UnLockBtn.interactable = true;
            }
            else//钱不满足，灰
            {
                unLockText.text = "$" + GameDataUtils.getUnitOnePointString(unLockCost);
                ImageGrey.OnImageGrey(lockMapImg);
                UnLockBtn.interactable = false;
            }
        }
        else//等级不满足
        {
            // Level not met: the button stays disabled and grey, with the lv requirement label set
            // above.
            UnLockBtn.interactable = false;
            ImageGrey.OnImageGrey(lockMapImg);
        }
        
        // Rechecks once per second under a per-map key until the map is unlocked or ClickUnlockMap
        // cancels it.
        GameController._instance.mLogicScheduler.Schedule(CheckUnLockButton, 1, "CheckUnLockButton" + _mapId);
    }
    //点击解锁
    public void ClickUnlockMap()
    {
        //钱不够（按钮刷新前钱已减少）
        if (GameDataUtils.CurrentMoney < GameDataUtils.MapUnLockInfoList[_mapId].UnLockCost)
        {
            return;
        }
        // Unlocking also opens the map's first table, global index 4 * _mapId, and stops the
        // periodic lock check before the price is deducted.
        SetgameObjSetActive(LockMapRoot.gameObject, false);
        GameDataUtils.mapIsUnLock[_mapId] = true;
        GameDataUtils.tableIsUnLock[ 4* _mapId] = true;
        GameController._instance.mLogicScheduler.UnSchedule("CheckUnLockButton" + _mapId);
        // Money before and after the deduction travels in ceEobj with the SetMainTableUIMoney
        // event.
        this.ceEobj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.CurrentMoney -= GameDataUtils.MapUnLockInfoList[_mapId].UnLockCost;
        Debug.LogError(GameDataUtils.MapUnLockInfoList[_mapId].UnLockCost);
        this.ceEobj.afterMoney = GameDataUtils.CurrentMoney;
        CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", this.ceEobj);
    }
    //解锁理髮台
    public void OpenBarLevelPanel(int tableid, int MapId)
    {

        // An unlocked table opens the upgrade panel; a locked one is bought directly when money
        // covers its unlock cost, and otherwise the tap does nothing. The level requirement is not
        // checked here; UnlockLevel and UnlockCostGrey keep the button disabled instead.
        if (isUnLocked(tableid, MapId))
        {
            GameController._instance.OpenUgradePanel(tableid, MapId);
        }
        else if (GameDataUtils.CurrentMoney >= GameDataUtils.barberLevelUnLockInfoList[tableid + MapId * 4].UnLockCost)
        {
            // Example: map 1, table 2 uses global index 2 + 1 * 4 = 6 for both the unlock flag and
            // the cost.
            GameDataUtils.tableIsUnLock[tableid + MapId * 4] = true;
            LevelUpCanUpgrad(tableid);
            ceEobj.beforeMoney = GameDataUtils.CurrentMoney;
            GameDataUtils.CurrentMoney -= GameDataUtils.barberLevelUnLockInfoList[tableid + MapId * 4].UnLockCost;
            ceEobj.afterMoney = GameDataUtils.CurrentMoney;
            CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceEobj);
        }
    }

    //左侧按钮置灰
    public void LevelUpTurnGreyBtn(int table)
    {
        SetgameObjSetActive(_tableleelUpLockList[table].gameObject, true);
        SetgameObjSetActive(_tableleelUpTextList[table].gameObject, false);
        ImageGrey.OnImageGrey(_LevelUpBtnImageList[table]);
        LevelUpBtnList[table].interactable = false;
        SetgameObjSetActive(_UnlockTipTextList[table].gameObject, false);
    }

    //左侧按钮置亮锁住
    public void LevelUpTurnGreenBtn(int table)
    {
        SetgameObjSetActive(_tableleelUpLockList[table].gameObject, true);
        SetgameObjSetActive(_tableleelUpTextList[table].gameObject, false);
        _LevelUpBtnImageList[table].material = null;
        LevelUpBtnList[table].interactable = true;
        SetgameObjSetActive(_UnlockTipTextList[table].gameObject, false);
    }
    //左侧按钮置亮能升级
    public void LevelUpCanUpgrad(int table)
    {
        // State for an unlocked table with at least one affordable upgrade: lock hidden, upgrade
        // label shown, button enabled.
        SetgameObjSetActive(_tableleelUpLockList[table].gameObject, false);
        SetgameObjSetActive(_tableleelUpTextList[table].gameObject, true);
        _LevelUpBtnImageList[table].material = null;
        LevelUpBtnList[table].interactable = true;
        SetgameObjSetActive(_UnlockTipTextList[table].gameObject, false);
    }
    //左侧按钮置灰解锁
    public void LevelUpCanUpgradTurnGrey(int table)
    {
        // Unlocked but nothing affordable: the label stays and the image is greyed, yet the button
        // stays clickable so the upgrade panel can still open.
        SetgameObjSetActive(_tableleelUpLockList[table].gameObject, false);
        SetgameObjSetActive(_tableleelUpTextList[table].gameObject, true);
        ImageGrey.OnImageGrey(_LevelUpBtnImageList[table]);
        LevelUpBtnList[table].interactable = true;
        SetgameObjSetActive(_UnlockTipTextList[table].gameObject, false);
    }
    //顯示解鎖等級
    public void UnlockLevel(int table, string costTips)
    {
        // The given text is shown after Lv; CheckTableLockInfo passes the required level number.
        _UnlockTipTextList[table].text = "Lv" + costTips;
        LevelUpBtnList[table].interactable = false;
        ImageGrey.OnImageGrey(_LevelUpBtnImageList[table]);
        SetgameObjSetActive(_UnlockTipTextList[table].gameObject, true);
        SetgameObjSetActive(_tableleelUpTextList[table].gameObject, false);
    }
    //點亮解鎖力度
    public void UnlockCostGreen(int table, string levelTips)
    {
        // The given text is shown after $; CheckTableLockInfo passes the formatted unlock cost.
        _LevelUpBtnImageList[table].material = null;
        LevelUpBtnList[table].interactable = true;
        _UnlockTipTextList[table].text = "$" + levelTips;
        SetgameObjSetActive(_UnlockTipTextList[table].gameObject, true);
        SetgameObjSetActive(_tableleelUpTextList[table].gameObject, false);
    }
    //变灰色
    public void UnlockCostGrey(int table, string levelTips)
    {
        SetgameObjSetActive(_UnlockTipTextList[table].gameObject, true);
        SetgameObjSetActive(_tableleelUpTextList[table].gameObject, false);
        ImageGrey.OnImageGrey(_LevelUpBtnImageList[table]);
        _UnlockTipTextList[table].text = "$" + levelTips;
        LevelUpBtnList[table].interactable = false;
    }

    //判断是否已经解锁
    public bool isUnLocked(int table, int MapId)
    {
        // Global table index is table + MapId * 4; map 2, table 3 reads index 11.
        return GameDataUtils.tableIsUnLock[table+MapId*4];
    }

    //隐藏对象
    public void SetgameObjSetActive(GameObject obj, bool isOpen)
    {
        // SetActive is called only when the active state actually changes; asking for the current
        // state does nothing.
        if (isOpen)
        {
            if (!obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(isOpen);

            }
            else
            {
                return;
            }
        }

        if (!isOpen)
        {
            if (obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(isOpen);
            }
            else
            {
                return;
            }
        }
    }

    //检查当前理发馆状态
    public void CheckTableLockInfo()
    {
        // Visits all four tables each second and chooses one of the button states from unlock
        // status, player level and money.
        for (int i = 0; i < 4; i++)
        {
            //那个理发馆已经解锁
            if (GameDataUtils.tableIsUnLock[i+_mapId*4]||(_mapId == 0 && i == 0))
            {
                //理发馆等级升级部分
                int barLevel = GameDataUtils.BarberLevel[i+_mapId*4];
                // Index into the flat barber level list: 20 entries per table, 80 per map. Map 1,
                // table 2 at level 5 gives 20 * 2 + 5 + 1 * 20 * 4 = 125.
                int barIndex = barberLevelCout * i + barLevel + _mapId * barberLevelCout * 4;
                BigInteger barLevelCost = GameDataUtils.barberLevelInfoList[barIndex].lvUpCost;


                //发型等级升级部分
                int HairStyleLevel = GameDataUtils.hairStyleLevel[i + _mapId*4];
                // Same layout with 4 levels per table: map 1, table 2 at hair level 3 gives 4 * 2
                // + 3 + 16 = 27; seats below use the same layout.
                int HairIndex = hairStyleLevelCount * i + HairStyleLevel + _mapId * hairStyleLevelCount * 4;
                BigInteger HairStyleCost = GameDataUtils.styleLevelInfoList[HairIndex].lvUpCost;

                //座位等级升级部分
                int seatLevel = GameDataUtils.seatLevel[i + _mapId*4];
                int seatIndex = seatNum * i + seatLevel + _mapId * seatNum * 4;
                BigInteger seatCost = GameDataUtils.seatLevelInfoList[seatIndex].lvUpCost;
                //每张桌子重新判断
                isCanUpgrade[0] = isCanUpgrade[1] = isCanUpgrade[2] = false;
                //三个等级中有一个钱足够
                if (GameDataUtils.CurrentMoney >= barLevelCost
                    || GameDataUtils.CurrentMoney >= seatCost
                    || GameDataUtils.CurrentMoney >= HairStyleCost)
                {
                    //按钮设置为绿色
                    //理发馆等级
                    if (GameDataUtils.CurrentMoney >= barLevelCost && barLevel < barberLevelCout-1)
                    {
                        // LevelUpCanUpgrad may run up to three times for one table; each call sets
                        // the same state.
                        LevelUpCanUpgrad(i);
                        isCanUpgrade[0] = true;
                    }
                    else if (barLevel >= barberLevelCout-1)
                    {
                        isCanUpgrade[0] = false;
                    }
                    //发型等级
                    if (GameDataUtils.CurrentMoney >= HairStyleCost && HairStyleLevel < hairStyleLevelCount-1)
                    {
                        isCanUpgrade[1] = true;
                        LevelUpCanUpgrad(i);
                    }
                    else if (HairStyleLevel >= hairStyleLevelCount-1)
                    {
                        isCanUpgrade[1] = false;
                    }
                    //座椅
                    if (GameDataUtils.CurrentMoney >= seatCost && seatLevel < seatNum-1)
                    {
                        isCanUpgrade[2] = true;
                        LevelUpCanUpgrad(i);
                    }
                    else if(seatLevel >= seatNum-1)
                    {
                        isCanUpgrade[2] = false;
                    }
                    // Reached when a cost is covered only for a maxed track, e.g. money covers the
                    // barber cost but barber level is already 19 and the other two are too
                    // expensive.
                    if (!isCanUpgrade[0] && !isCanUpgrade[1] && !isCanUpgrade[2])
                    {
                        //按钮设置为灰色
                        LevelUpCanUpgradTurnGrey(i);
                        //三个等级都已满级
                        if (barLevel >= barberLevelCout-1 && HairStyleLevel >= hairStyleLevelCount-1 && seatLevel >= seatNum-1)
                        {
                            // All three tracks maxed shows Max in the tip text in place of the
                            // upgrade label.
                            SetgameObjSetActive(_UnlockTipTextList[i].gameObject, true);
                            SetgameObjSetActive(_tableleelUpTextList[i].gameObject, false);
                            _UnlockTipTextList[i].text = "Max";
                        }
                    }
                }
                else
                {
                    //按钮设置为灰色
                    LevelUpCanUpgradTurnGrey(i);
                }
            }
            else //理发馆没有解锁
            {
                //满足等级
                if (GameDataUtils.LevelNum >= GameDataUtils.barberLevelUnLockInfoList[i + _mapId*4].UnLockLevelNum)
                {
                    // Level met: the lock-state button turns green, then the tip shows the price,
                    // green and clickable only when money is strictly greater than the cost.
                    LevelUpTurnGreenBtn(i);
                    BigInteger unlockCost = GameDataUtils.barberLevelUnLockInfoList[i + _mapId*4].UnLockCost;
                    //满足解锁要求的钱数
                    if (GameDataUtils.CurrentMoney > unlockCost)
                    {
                        UnlockCostGreen(i, GameDataUtils.getUnitOnePointString(unlockCost));
                    }
                    else { UnlockCostGrey(i, GameDataUtils.getUnitOnePointString(unlockCost)); }
                }
                else
                {
                    // Level not met: the tip shows the required level and the button is disabled.
                    UnlockLevel(i, GameDataUtils.barberLevelUnLockInfoList[i + _mapId*4].UnLockLevelNum.ToString());
                }
            }
        }
        // Reschedules itself every second under a per-map key.
        GameController._instance.mLogicScheduler.Schedule(CheckTableLockInfo, 1, "CheckTableLockInfo" + _mapId);
    }


    //顧客到達邏輯
    public void EnQueueCustomOrderInforQueue()
    {
        // At 99 waiting customers no more are added, but the count text is still refreshed.
        if (_CustomOrderInforQueue.Count < 99)
        {
            CustomOrderInfor t = new CustomOrderInfor();
            // The order records only the map id as text.
            t.OrderInfor = string.Empty + _mapId;
            _CustomOrderInforQueue.Enqueue(t);
        }
        _BookTex.text = string.Empty + _CustomOrderInforQueue.Count;
    }

    public CustomOrderInfor DeQueueCustomOrderInforQueue()
    {
        if (_CustomOrderInforQueue.Count > 0)
        {
            CustomOrderInfor t = _CustomOrderInforQueue.Dequeue();
            _BookTex.text = string.Empty + _CustomOrderInforQueue.Count;
            return t;
        }
        // An empty queue returns the nullOrderInfor sentinel without touching the count text.
        return nullOrderInfor;
    }

    float CurCheckSeatSpeed = 0.1f; //遍历检查顾客是否预约间隙时间

    //顾客进门循环逻辑 
    void loopCutomInComeBooker()
    {
        // Each run adds one customer first, then picks the delay until the next run.
        EnQueueCustomOrderInforQueue();
        float barberGuestInTime = 0;
        // While a tap boost is active the next customer comes after BookerBarDelayTime, 0.15 s by
        // default; otherwise the interval comes from the guest level table, indexed by this map's
        // current guest level.
        if (CurrBookSpeedUpTimes != 0)
        {
            barberGuestInTime = BookerBarDelayTime;
        }
        else
        {
            barberGuestInTime = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenGuestLevelList[_mapId]].guest;
        }
        GameController._instance.mLogicScheduler.Schedule(loopCutomInComeBooker, barberGuestInTime, "loopCutomInComeBooker" + _mapId);
    }

    //遍历检查理发店的座位
    void LoopCheckBarberSeatMap()
    {
        //理发馆座位下标
        temptableindex = CurCheckTableIndex + _mapId * 4;
        
        MineBarberCtrl t = mineBarberCtrlList[CurCheckTableIndex];
        //判断理发馆是否解锁，锁住或0号理发馆
        isLocktable = temptableindex == 0 ? false : GameDataUtils.tableIsUnLock[temptableindex] ? false : true;
        //条件满足，解锁为未解锁    或者为第一个理发店有空位 
        if (!isLocktable)
        {
            //理发馆有空位
            if (t.isseatReady())
            {
                //判断是否有客户
                if (!DeQueueCustomOrderInforQueue().Equals(nullOrderInfor))
                {
                    // A customer is dequeued only when the table reports a free seat, so customers
                    // stay queued while tables are busy.
                    t.LoopCheckBarberSeat();
                }
            }
            else//检查是否增加理发馆状态
            {
                t.InCreateCurCheckSeatIndex();
            }
        }

        // Round robin over the four tables, one per tick, so with a 0.1 s tick each table is
        // visited every 0.4 s; locked tables still use up their tick.
        CurCheckTableIndex++;
        if (CurCheckTableIndex >= 4)
        {
            CurCheckTableIndex = 0;
        }
        GameController._instance.mLogicScheduler.Schedule(LoopCheckBarberSeatMap, CurCheckSeatSpeed, "LoopCheckBarberSeatMap" + _mapId);
    }

    //点击预约台加速
    void ClickBookSpeedUp(BaseEventData arg1)
    {
        _animBookTable.Play();
        clickCount++;
        if (clickCount >= 6)
        {
            clickCount = 6;
        }
        // With the cap the boost value ranges from 0.5 to 3; only whether it is nonzero is read,
        // in loopCutomInComeBooker.
        CurrBookSpeedUpTimes = clickCount * 0.5f;
        // The pending arrival is cancelled and run now, so each tap adds a customer at once and
        // restarts the timer with the short boosted delay.
        GameController._instance.mLogicScheduler.UnSchedule("loopCutomInComeBooker" + _mapId);
        loopCutomInComeBooker();
        // Cancelling and rescheduling the reset on every tap makes the boost end one second after
        // the last tap, not the first.
        GameController._instance.mLogicScheduler.UnSchedule("ClickBookSpeedUpReductTime" + _mapId);
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            CurrBookSpeedUpTimes = 0;
        }, 1, "ClickBookSpeedUpReductTime" + _mapId);
    }
}
