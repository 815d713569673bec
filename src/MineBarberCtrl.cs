/*
 * Runs one table: a barber and four customer seats, with parallel lists indexed 0 to 3. Once
 * UnLockTable finds the table unlocked, it starts loopBarberCutAction. This loop scans the seats
 * in a back-and-forth order every 0.2 s, sends the barber to a seated customer who is ready, and
 * pays out when the cut finishes. Seats are filled by LoopCheckBarberSeat after isseatReady.
 * _barBerSeat is true while a seat is occupied, and it is shared with the customers so they can
 * clear it when they leave.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;
using CommonWorkFlow;

public class MineBarberCtrl : MonoBehaviour
{
    private List<CustomBase> _customsList;//定义顾客列表
    private List<bool> _barBerSeat;//定义理发师状态列表
    private BarberBase _curBarber;//定义理发师基类
    private List<Vector2> _seatPosList; //定义座椅坐标列表
    private float BarberCutActionSpeed = 0.2f;//理发动作间隔时间
    private string strTableID;//存储桌子ID
    private int tableId;//存储桌子ID
    private int Indexdir = 1;//下一个座位id的方向 -1为向前 1为向后

    private int _mapId;
    private CEventObj ceObj = new CEventObj();
    public int DelayTime;//延迟时间
    [HideInInspector]
    public bool isUnLockTable = false;//是否解锁座位判断

    /// <summary>
    /// The number of barberLevelInfoList entries per table, used to work out barberIndex.
    /// </summary>
    private int barberLevelCout = 20;
    private int hairStyleLevelCount = 4;
    /// <summary>
    /// The number of _mapbtnLevelUpInfoList entries per map, used to offset the money lookup.
    /// </summary>
    private int _listCout = 21;
    /// <summary>
    /// The _mapbtnLevelUpInfoList index that AddSpeed treats as the top level.
    /// </summary>
    private int maxLevel = 20;

    private LogicScheduler _mScheduler;

    [SerializeField]
    private int CurCheckSeatIndex;
    private float customerSpeed;
    private float custommoveAddSpeed;

    [SerializeField]
    private int CurSeatIndex;
    private float currentCutHairSpeed;
    private float currentBarberMoveSpeed;
    private float barberAddSpeed;
    private int table;

    void Start()
    {
        UnLockTable();
    }

    public void Init()
    {
        _mScheduler = GameController._instance.mLogicScheduler;
        this._barBerSeat = new List<bool>();
        this._seatPosList = new List<Vector2>();
        this._customsList = new List<CustomBase>();
        // All four seats start free. Their indices match _seatPosList and _customsList.
        this._barBerSeat.Add(false);
        this._barBerSeat.Add(false);
        this._barBerSeat.Add(false);
        this._barBerSeat.Add(false);
        this._seatPosList.Add(transform.Find("tableRoot/tab1").GetComponent<RectTransform>().anchoredPosition);
        this._seatPosList.Add(transform.Find("tableRoot/tab2").GetComponent<RectTransform>().anchoredPosition);
        this._seatPosList.Add(transform.Find("tableRoot/tab3").GetComponent<RectTransform>().anchoredPosition);
        this._seatPosList.Add(transform.Find("tableRoot/tab4").GetComponent<RectTransform>().anchoredPosition);
        this._curBarber = transform.Find("tableRoot/Barber1").GetComponent<BarberBase>();
        this._customsList.Add(transform.Find("tableRoot/Customer1").GetComponent<CustomBase>());
        this._customsList.Add(transform.Find("tableRoot/Customer2").GetComponent<CustomBase>());
        this._customsList.Add(transform.Find("tableRoot/Customer3").GetComponent<CustomBase>());
        this._customsList.Add(transform.Find("tableRoot/Customer4").GetComponent<CustomBase>());
        strTableID = transform.name;
        // For example, "table2" gives tableId 2.
        tableId=int.Parse( strTableID.Substring(5));
        for (int i = 0; i < _customsList.Count; i++)
        {
            // _mapId is passed here, so SetMapId must come before Init for customers and barber to
            // get the right map.
            _customsList[i].GetTableIdMapId(strTableID,_mapId);
        }
        _curBarber.GetTableIdMapId(strTableID, _mapId);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SeatLevelUp"+strTableID, SeatLevelUp);
    }

    public void SetMapId(int mapId)
    {
        this._mapId = mapId;
    }
    /// <summary>
    /// 座椅升级
    /// </summary>
    private void SeatLevelUp(string keyName, CEventObj CEventObj)
    {
    }

    public void DelayTimeToOpen()
    {
        loopBarberCutAction();
    }

    public void InCreateCurCheckSeatIndex()
    {
        CurCheckSeatIndex++;
        if (CurCheckSeatIndex >= 4)
        {
            CurCheckSeatIndex = 0;
        }
    }

    public bool isseatReady()
    {
        // A seat is ready only when it is not occupied and the barber's seatIsLock entry for it is
        // false.
        if (_barBerSeat[CurCheckSeatIndex] == false && _curBarber.seatIsLock[CurCheckSeatIndex] == false)
        {
            return true;
        }
        return false;
    }

    public void LoopCheckBarberSeat()
    {
        // The seat is marked occupied before the customer starts walking, so the next check cannot
        // hand it out again. The speed comes from this map's current speed level.
        _barBerSeat[CurCheckSeatIndex] = true;
        customerSpeed = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].custemerBarberMoveSpeed;
        _customsList[CurCheckSeatIndex].SetCurrentCustomer("Walk", _seatPosList[CurCheckSeatIndex], customerSpeed, 0.2f, CurCheckSeatIndex);
        InCreateCurCheckSeatIndex();
    }

    /// <summary>
    /// 理发师理发循环逻辑
    /// </summary>
    private void loopBarberCutAction()
    {
        // An empty seat, or one whose customer is leaving, is skipped, and the loop moves to the
        // next index.
        if (_barBerSeat[CurSeatIndex] && _customsList[CurSeatIndex].isLeave == false)
        {
            // If the customer has not sat down yet, or the barber is busy, the same seat is
            // checked again after 0.2 s.
            if (_customsList[CurSeatIndex].isCanCut && _curBarber.IsCutting == false)
            {
                currentCutHairSpeed = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].cutSpeed;
                currentBarberMoveSpeed = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].custemerBarberMoveSpeed;
                // The callback is set before Walk, so the barber starts cutting on arrival. This
                // path schedules nothing, so the loop pauses until the cut's callback pays out and
                // calls AgainLoopBarberCutAction. Because of that, CurSeatIndex still names this
                // seat when the lambdas run.
                _curBarber.BarberMoveFinish = () => {
                    _curBarber.Cutiing(_customsList[CurSeatIndex], CurSeatIndex, _barBerSeat, () => {
                        FinishCutGetExpAndGold();
                        AgainLoopBarberCutAction();

                    }, currentCutHairSpeed);

                };
                _curBarber.Walk(CurSeatIndex, currentBarberMoveSpeed);
            }
            else
                AgainLoopBarberCutActionNotIndex();
        }
        else
        {
            AgainLoopBarberCutAction();
        }
    }
    /// <summary>
    /// 理发师理发调度
    /// </summary>
    private void AgainLoopBarberCutActionNotIndex()
    {
        _mScheduler.Schedule(loopBarberCutAction, BarberCutActionSpeed, "loopBarberCutAction" + strTableID+_mapId);
    }


    /// <summary>
    /// 理发师理发调度
    /// </summary>
    private void AgainLoopBarberCutAction()
    {
        // The order runs 0, 1, 2, 3, 2, 1, 0, 1, and so on. For example, at 2 going forward the
        // index becomes 3 and the direction turns to -1; at 1 going back it becomes 0 and turns to
        // 1.
        CurSeatIndex += Indexdir;
        if (CurSeatIndex >= 3)
        {
            CurSeatIndex = 3;
            Indexdir = -1;
        }
        if (CurSeatIndex <= 0)
        {
            CurSeatIndex = 0;
            Indexdir = 1;
        }
        _mScheduler.Schedule(loopBarberCutAction, BarberCutActionSpeed, "loopBarberCutAction" + strTableID+_mapId);

    }

    /// <summary>
    /// 派发完成理发事件
    /// </summary>
	public void FinishCutGetExpAndGold()
    {
        // The table number becomes zero-based. The per-table arrays hold four entries per map, so
        // table 2 on map 1 reads index 1 + 4 = 5.
        table = tableId - 1;
        int barberLevel = GameDataUtils.BarberLevel[table + _mapId * 4];
        // For example, tableId 2 (table 1) at barber level 3 on map 0 gives 20×1 + 3 + 0 = 23.
        int barberIndex = barberLevelCout * table + barberLevel + _mapId * barberLevelCout * 4;
        BigInteger barberLevelAdd = GameDataUtils.barberLevelInfoList[barberIndex].value;

        int barberstyle =GameDataUtils.hairStyleLevel[table + _mapId * hairStyleLevelCount] + 1;
        BigInteger addHairStyleCoin = barberstyle;

        BigInteger addMoney = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenMoneyLevelList[_mapId] + _mapId * _listCout].money;

        // The total is the barber value times the style factor, plus the map money. For example,
        // 10×3 + 5 = 35, and both experience and money grow by it.
        BigInteger totalValue = barberLevelAdd* addHairStyleCoin + addMoney;

        // The money before and after is sent with the event so the UI can show the change.
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.CurrentExperence += totalValue;
        GameDataUtils.CurrentMoney += totalValue;
        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        _curBarber.OpenGoldText("+" + GameDataUtils.getUnitOnePointString(totalValue) );
    }

    public bool UnlockReady()
    {
        int table = tableId - 1;
        // The first table of map 0 always counts as unlocked. Every other table uses its
        // tableIsUnLock entry at table + map×4.
        if (table == 0 && _mapId == 0)
        {
            return true;
        }
        else if (GameDataUtils.tableIsUnLock[table + _mapId * 4] == true)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// 解锁桌面显示
    /// </summary>
    public void UnLockTable()
    {
        // When unlocked, the barber loop starts and the polling stops. Otherwise the seat is
        // locked, the barber is hidden, and the check repeats every 0.25 s.
        if (UnlockReady())
        {
            _curBarber.BarberBodyImageIsOpen(true);
            _curBarber.ControlUnlockSeatIcon(this._mapId);
            DelayTimeToOpen();
        }
        else
        {
            _curBarber.LockSeat();
            _curBarber.BarberBodyImageIsOpen(false);
            _mScheduler.Schedule(UnLockTable, 0.25f, "UnLockTable" + strTableID+_mapId);
        }
    }
    public void AddSpeed(float duringTime)
    {
        // The boost is the difference to the max-level values. customerSpeed is the value last set
        // in LoopCheckBarberSeat and stays 0 until a customer has been sent.
        custommoveAddSpeed = GameDataUtils._mapbtnLevelUpInfoList[maxLevel].custemerBarberMoveSpeed - customerSpeed;
     
        barberAddSpeed = GameDataUtils._mapbtnLevelUpInfoList[maxLevel].cutSpeed - GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].barberAnimationSpeed;
        
        _curBarber.AddSpeed(barberAddSpeed,custommoveAddSpeed, duringTime);
    }

}
