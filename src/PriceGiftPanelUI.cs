/*
 * Level reward panel: SetLevelPricePanel reads the gift money of the current level and animates
 * it. Claiming or exiting adds that gift to the money, dispatches SetMainTableUIMoney for the HUD
 * and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using System.Numerics;



public class PriceGiftPanelUI : BaseView
{
    //标题文本
    private Text PanelTitle;
    private Button ExitBtn;
    private Button ClaimBtn;
    private Text PriceNumText;


    private BigInteger AddPriceNum;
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
        // Uses whatever LevelNum holds at call time; MainTableUI.LevelUp raises it before opening
        // this panel.
        AddPriceNum = GameDataUtils.levelCost[GameDataUtils.LevelNum].GiftMoney;
        GameController._instance.GatherNumAnimation(AddPriceNum, PriceNumText);     
    }


    public void ExitPanel()
    {
        CollectNormal();
    }

    // 正常收集
    public void CollectNormal()
    {
        // The before and after totals let the HUD animate from the old money to the new money.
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
