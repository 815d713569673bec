/*
 * Offline earnings panel: SetLevelPricePanel estimates income from every unlocked map and table,
 * scales it by GameDataUtils.timeD_value divided by 72, and animates the amount. Claiming or
 * exiting adds that amount to the money and dispatches SetMainTableUIMoney before the panel
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using System.Numerics;



public class OutLinePanelUI : BaseView
{
    //标题文本
    private Text PanelTitle;
    private Button ExitBtn;
    private Button ClaimBtn;
    private Text PriceNumText;


    private BigInteger AddPriceNum;
    /// <summary>
    /// Barber levels per table; with 4 tables, each map spans 80 entries in barberLevelInfoList.
    /// </summary>
    private int barberLevelCout = 20;
    int hairStyleLevelCount = 4;
    private int _listCout = 21;
    BigInteger addExpAndGold;
    private CEventObj ceObj = new CEventObj();

    private void Awake()
    {
        PanelTitle = transform.Find("title").GetComponent<Text>();
        ExitBtn = transform.Find("Exit").GetComponent<Button>();
        ClaimBtn = transform.Find("ClaimBtn").GetComponent<Button>();
        PriceNumText = transform.Find("PriceNumTxt").GetComponent<Text>();
        ExitBtn.onClick.AddListener(ExitPanel);
        ClaimBtn.onClick.AddListener(CollectNormal);
    }

    public void SetLevelPricePanel()
    {
        BigInteger exPanAndGold = 0;
        for (int mapId = 0; mapId < GameDataUtils.MapNum; mapId++)
        {
            for (int tableId = 0; tableId < 4; tableId++)
            {
                exPanAndGold += FinishCutGetExpAndGold( tableId ,  mapId);//计算四个桌子，四个地图的收入
            }
        }
        // Multiplying before dividing keeps the BigInteger division from dropping digits early;
        // the result is still truncated, e.g. 100 * 5 / 72 = 6.
        exPanAndGold *= GameDataUtils.timeD_value;
        exPanAndGold /= 72;
        AddPriceNum = exPanAndGold;
        GameController._instance.GatherNumAnimation(AddPriceNum,PriceNumText);     
    }

    //计算收益
    public BigInteger FinishCutGetExpAndGold(int tableId , int _mapId)
    {
        // Locked maps earn nothing; table 0 of an unlocked map is always counted, the other tables
        // only when unlocked.
        if (!GameDataUtils.mapIsUnLock[_mapId])
        {
            return 0;
        }
        if (tableId != 0 && !GameDataUtils.tableIsUnLock[tableId + _mapId * 4])
        {
            return 0;
        }
        int _barberLv = GameDataUtils.BarberLevel[tableId + _mapId * 4];
        // E.g. map 1, table 2, barber level 5: 20*2 + 5 + 1*20*4 = 125.
        int barberIndex = barberLevelCout * tableId + _barberLv + _mapId * barberLevelCout * 4;
        BigInteger barberLevelAdd = GameDataUtils.barberLevelInfoList[barberIndex].value;
        int hairStyleLevel = GameDataUtils.hairStyleLevel[tableId + _mapId * hairStyleLevelCount] + 1;
        BigInteger addMoney = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenMoneyLevelList[_mapId] + _mapId * _listCout].money;
        // Income per cut is the barber value times (hair style level + 1), plus the money of the
        // map's profit level; the result is also kept in addExpAndGold.
        addExpAndGold = barberLevelAdd * hairStyleLevel + addMoney;
        return addExpAndGold;
    }

    public void ExitPanel()
    {
        // Closing through Exit also pays out the normal reward.
        CollectNormal();
    }

    // 正常收集
    public void CollectNormal()
    {
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.CurrentMoney += AddPriceNum;
        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        PanelManager.instance.CloseCurrentPanel();
    }

    // 双倍收集
    public void CollectDouble()
    {
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.CurrentMoney += AddPriceNum * 2;
        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        PanelManager.instance.CloseCurrentPanel();
    }
}
