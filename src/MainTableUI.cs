/*
 * Drives the main HUD: money, level and an experience bar on top, and three upgrade buttons
 * (service, speed, profit) for the current map. Awake finds the child widgets, then wires the
 * clicks and two named event listeners. Start calls UpdatUIData, which refreshes everything and
 * schedules itself again. Each upgrade charges the cost of the current level from GameDataUtils,
 * raises that map's level, and dispatches SetMainTableUIMoney. This same view receives that event
 * in SetMoney to animate the money text. SetMapIdEvent switches _mapId and re-checks the three
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using System.Numerics;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class MainTableUI : BaseView
{
    private Button SettingBtn;
    private Text MoneyText;
    private Text LevelText;
    private Slider experenceBar;

    private Button GuestBtn;
    private Button CustomerCutHairSpeedBtn;
    private Button MoneyBtn;
    /// <summary>
    /// Shared event payload reused by every upgrade; its before and after money are overwritten on
    /// each dispatch.
    /// </summary>
    private CEventObj ceObj = new CEventObj();
    private Text gusetLevel;
    private Text customerCutHairLevel;
    private Text moneyLevel;
    private Text gusetCost;
    private Text customerCutHairCost;
    private Text moneyCost;
    /// <summary>
    /// Index of the map whose upgrades are shown; it stays 0 until a SetMapIdEvent arrives.
    /// </summary>
    private int _mapId;
    private Button LevelUpBtn;
    private Image serviceImage;
    private Image speedImage;
    private Image profitImage;
    /// <summary>
    /// Number of entries per map in GameDataUtils._mapbtnLevelUpInfoList; the row for level L is at
    /// L + _mapId * 21, so map 1 level 3 is index 24. Level 20 (_listCout - 1) is treated as the
    /// maximum by the check methods.
    /// </summary>
    private int _listCout = 21;
    private Sprite greyBtnImage;
    private Sprite normalBtnImage;
    private Image serviceBtnLockImg;
    private Image speedBtnLockImg;
    private Image profitBtnLockImg;
    private Color greyColor;

    private void Awake()
    {
        // InitRoot must run before InitAddListener, which adds listeners to the buttons InitRoot
        // finds.
        InitRoot();
        InitAddListener();
    }

    private void Start()
    {
        UpdatUIData();
        // Sets the money text once without animation; later changes arrive through SetMoney.
        MoneyText.text =  "$" + GameDataUtils.getUnitOnePointString ( GameDataUtils.CurrentMoney);
    }

    /// <summary>
    /// Every path is relative to this view; a missing child makes Find return null and the chained
    /// GetComponent throw here, before any listener is added.
    /// </summary>
    public void InitRoot()
    {
        greyColor = HexColor.HexToColor("5E747Bff"); 
        SettingBtn = transform.Find("top/setting").GetComponent<Button>();
        MoneyText = transform.Find("top/money").GetComponent<Text>();
        LevelText = transform.Find("top/level").GetComponent<Text>();
        experenceBar = transform.Find("top/experenceBar").GetComponent<Slider>();
        GuestBtn = transform.Find("mainButton/service").GetComponent<Button>();
        CustomerCutHairSpeedBtn = transform.Find("mainButton/speed").GetComponent<Button>();
        MoneyBtn = transform.Find("mainButton/profit").GetComponent<Button>();
        gusetLevel = GuestBtn.transform.Find("lv").GetComponent<Text>();
        customerCutHairLevel = CustomerCutHairSpeedBtn.transform.Find("lv").GetComponent<Text>();
        moneyLevel = MoneyBtn.transform.Find("lv").GetComponent<Text>();
        gusetCost = GuestBtn.transform.Find("cost").GetComponent<Text>();
        customerCutHairCost = CustomerCutHairSpeedBtn.transform.Find("cost").GetComponent<Text>();
        moneyCost = MoneyBtn.transform.Find("cost").GetComponent<Text>();
        LevelUpBtn = transform.Find("top/LevelBtn").GetComponent<Button>();
        serviceImage = GuestBtn.transform.Find("serviceImage").GetComponent<Image>();
        speedImage = CustomerCutHairSpeedBtn.transform.Find("speedImage").GetComponent<Image>();
        profitImage = MoneyBtn.transform.Find("profitImage").GetComponent<Image>();
        greyBtnImage = PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.MultipleMode), "lvup2");
        normalBtnImage = PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.MultipleMode), "lvUp1");
        serviceBtnLockImg = GuestBtn.transform.Find("lock").GetComponent<Image>();
        speedBtnLockImg = CustomerCutHairSpeedBtn.transform.Find("lock").GetComponent<Image>();
        profitBtnLockImg = MoneyBtn.transform.Find("lock").GetComponent<Image>();
    }

    public void InitAddListener()
    {
        SettingBtn.onClick.AddListener(OpenSetting);
        GuestBtn.onClick.AddListener(GuestLvUp);
        CustomerCutHairSpeedBtn.onClick.AddListener(CustomCutHairSpeedLvUp);
        MoneyBtn.onClick.AddListener(MoneyLvUp);
        LevelUpBtn.onClick.AddListener(LevelUp);
        // These listeners connect by event-name strings, which must match the strings used by the
        // dispatchers, such as the upgrade methods below and the reward panels.
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SetMainTableUIMoney", SetMoney);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SetMapIdEvent", SetMapId);
    }
     
    private void SetMapId(string keyName, CEventObj CEventObj)
    {
        _mapId = CEventObj.MapId;
        // Refreshes all three buttons at once instead of waiting for the next scheduled
        // UpdatUIData.
        GuestCheckInfo();
        moneyCheckInfo();
        CustomerCutSpeedCheckInfo();
    }

    private void SetMoney(string keyName, CEventObj CEventObj)
    { 
        // Animates the money text from the old total to the new one rather than setting it
        // directly.
        GameController._instance.GatherNumAnimation(CEventObj.beforeMoney, CEventObj.afterMoney,MoneyText);
    }

    /// <summary>
    /// Refreshes the experience bar, level text and all three buttons, then schedules itself again,
    /// so one call from Start keeps the HUD updating.
    /// </summary>
    public void UpdatUIData()
    {
        BigInteger nowExpenence = GameDataUtils.CurrentExperence;
        BigInteger needExpenence = GameDataUtils.levelCost[GameDataUtils.LevelNum].exp;
        // Divides both values by 100 until the requirement is at most 100, so their ratio fits a
        // float cast; integer division drops digits, e.g. 12,000 of 25,000 becomes 1 of 2 and
        // shows 0.5 instead of 0.48.
        while (needExpenence > 100)
        {
            nowExpenence = nowExpenence / 100;
            needExpenence = needExpenence / 100;
        }
        float expProgress = (float)nowExpenence / (float)needExpenence;
        DOTween.To(() => experenceBar.value, x => experenceBar.value = x, expProgress, 0.5f).SetEase(Ease.InOutBack);
        // The button is only shown here; LevelUp is what hides it again.
        if (expProgress >= 1)
        {
            LevelUpBtn.gameObject.SetActive(true);
        }
        LevelText.text = GameDataUtils.LevelNum.ToString();

        // Pulses the button labels only when the map differs from the one last pulsed.
        SetDoDweenUi(gusetLevel, gusetCost, serviceBtnLockImg, customerCutHairLevel, customerCutHairCost, speedBtnLockImg, moneyLevel, moneyCost, profitBtnLockImg);

        GuestCheckInfo();
        moneyCheckInfo();
        CustomerCutSpeedCheckInfo();
        GameController._instance.mLogicScheduler.Schedule(UpdatUIData, 0.5f, string.Empty);
    }

    public void LevelUp()
    {
        // Raises the level and zeroes the experience, hides the button, then asks GameController
        // to open the level reward panel.
        GameDataUtils.LevelNum ++;
        GameDataUtils.CurrentExperence = 0;
        LevelUpBtn.gameObject.SetActive(false);
        GameController._instance.OpenPriceGiftPanel();
    }
    public void OpenSetting()
    {
        GameController._instance.OpenSettingPannel();
    }

    public void GuestCheckInfo()
    {
        // BtnIsLock runs first and sets the lock state; for an unlocked map the checks below then
        // decide interactability from money and max level, overriding BtnIsLock's enable.
        BtnIsLock(GuestBtn, serviceImage, serviceBtnLockImg, gusetCost, gusetLevel);
        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            BigInteger moneyCount = GameDataUtils.CurrentMoney;
            // Cost and label are both read from the row of the current guest level inside this
            // map's block of the table.
            BigInteger NeedMoney = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenGuestLevelList[_mapId]+_mapId * _listCout].guestLvUpCost;
            int levelInt = GameDataUtils.currenGuestLevelList[_mapId];
            gusetLevel.text = "A/"+ GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenGuestLevelList[_mapId] + _mapId * _listCout].guest+"s";
            gusetCost.text = GameDataUtils.getUnitOnePointString(NeedMoney);
            if (moneyCount >= NeedMoney && levelInt < _listCout - 1)
            {
                GuestBtn.interactable = true;
                ButtonTurnNormal(serviceImage, gusetCost);
            }
            else
            {
                // At level 20 the cost text reads max whatever the money.
                if (levelInt >= _listCout - 1)
                    gusetCost.text = "max";
                GuestBtn.interactable = false;
                ButtonTurnToGrey(serviceImage, gusetCost);

            }
        }
    }

    public void GuestLvUp()
    {
        // Reads the cost before raising the level, so the price charged is the current level's.
        // The money event dispatched below reaches SetMoney on this view.
        int levelInt = GameDataUtils.currenGuestLevelList[_mapId];
        BigInteger NeedMoney = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenGuestLevelList[_mapId] + _mapId * _listCout].guestLvUpCost;
        if (levelInt > _listCout-1 || GameDataUtils.CurrentMoney < NeedMoney)
            return;
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.currenGuestLevelList[_mapId]++;
        GameDataUtils.CurrentMoney -= NeedMoney;
        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        GuestBtn.interactable = false;
        // Recomputes the label, cost and enabled state for the new level and balance.
        GuestCheckInfo();
    }

    public void ButtonTurnToGrey(Image img, Text Tex)
    {
        // Both states swap the sprite and the text color together; BtnIsLock also applies the grey
        // state to the level text of a locked map.
        img.sprite = greyBtnImage;
        Tex.color = greyColor;
    }

    public void ButtonTurnNormal(Image img, Text Tex)
    {
        img.sprite = normalBtnImage;
        Tex.color = Color.white;
    }

    public void CustomerCutSpeedCheckInfo()
    {
        BtnIsLock(CustomerCutHairSpeedBtn, speedImage, speedBtnLockImg, customerCutHairCost, customerCutHairLevel);
        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            BigInteger moneyCount = GameDataUtils.CurrentMoney;
            BigInteger NeedMoney = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId] + _mapId * _listCout].cutSpeedLvCost;
            int levelInt = GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId];
            // Levels are stored from 0, so a stored 0 is displayed as lv1.
            customerCutHairLevel.text ="lv" + (GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]+1);
            customerCutHairCost.text = GameDataUtils.getUnitOnePointString(NeedMoney);
            if (moneyCount >= NeedMoney && levelInt < _listCout - 1)
            {
                CustomerCutHairSpeedBtn.interactable = true;
                ButtonTurnNormal(speedImage, customerCutHairCost);
            }
            else
            {
                if (levelInt >= _listCout - 1)
                    customerCutHairCost.text = "max";
                CustomerCutHairSpeedBtn.interactable = false;
                ButtonTurnToGrey(speedImage, customerCutHairCost);
            }
        }
    }

    public void CustomCutHairSpeedLvUp()
    {
        // Same flow as GuestLvUp, except that the money is deducted before the level is raised;
        // the cost was captured first, so the amount is the same.
        int levelInt = GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId];
        BigInteger NeedMoney = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId] + _mapId * _listCout].cutSpeedLvCost;
        if (levelInt > _listCout - 1 || GameDataUtils.CurrentMoney < NeedMoney)
            return;
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.CurrentMoney -= NeedMoney;
        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]++;
        CustomerCutHairSpeedBtn.interactable = false;
        CustomerCutSpeedCheckInfo();
    }


    public void moneyCheckInfo()
    {
        BtnIsLock(MoneyBtn, profitImage, profitBtnLockImg, moneyCost, moneyLevel);
        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            BigInteger moneyCount = GameDataUtils.CurrentMoney;
            BigInteger NeedMoney = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenMoneyLevelList[_mapId] + _mapId * _listCout].moneyLvUpCost;
            int levelInt = GameDataUtils.currenMoneyLevelList[_mapId];
            // Shows the per-customer income of the current profit level, not the level number.
            moneyLevel.text = "$"+GameDataUtils.getUnitOnePointString(GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenMoneyLevelList[_mapId] + _mapId * _listCout].money)+ "/one";
            moneyCost.text = GameDataUtils.getUnitOnePointString(NeedMoney);
            if (moneyCount >= NeedMoney && levelInt < _listCout - 1)
            {
                MoneyBtn.interactable = true;
                ButtonTurnNormal(profitImage, moneyCost);
            }
            else
            {
                if (levelInt >= _listCout - 1)
                    moneyCost.text = "max";
                MoneyBtn.interactable = false;
                ButtonTurnToGrey(profitImage, moneyCost);
            }
        }
    }

    public void MoneyLvUp()
    {
        int levelInt = GameDataUtils.currenMoneyLevelList[_mapId];
        BigInteger NeedMoney = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenMoneyLevelList[_mapId] + _mapId * _listCout].moneyLvUpCost;
        if (levelInt > _listCout - 1 || GameDataUtils.CurrentMoney < NeedMoney)
            return;
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
        GameDataUtils.CurrentMoney -= NeedMoney;
        GameDataUtils.currenMoneyLevelList[_mapId]++;
        ceObj.afterMoney = GameDataUtils.CurrentMoney;
        CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);
        
        MoneyBtn.interactable = false;
        moneyCheckInfo();
    }

    public void BtnIsLock(Button btn,Image btnBgImg ,Image lockImg,Text costText,Text levelTex)
    {
        // Locked maps disable the button, show the lock icon, blank the cost and show "-" as the
        // level; unlocked maps only hide the lock and enable the button, leaving the rest to the
        // caller.
        if (GameDataUtils.mapIsUnLock[_mapId])
        {
            btn.interactable = true;
            lockImg.gameObject.SetActive(false);
        }
        else
        {
            btn.interactable = false;
            lockImg.gameObject.SetActive(true);
            costText.text = string.Empty;
            levelTex.text = "-";
            ButtonTurnToGrey(btnBgImg, levelTex);
        }
    }
    /// <summary>
    /// Each pulse grows an element to targetScale over timeCount seconds, then shrinks it back to
    /// Vector3.one.
    /// </summary>
    private float timeCount = 0.15f;
    private Vector3 targetScale = new Vector3(1.2f, 1.2f, 0);
    public void DoDweenBtn(Text levelText , Text costText , Image lockImg)
    {
        // Tweens the three elements up to 1.2 scale, then schedules a second set of tweens back to
        // Vector3.one using the same timeCount, giving a short grow and shrink.
        DOTween.To(() => levelText.transform.localScale, x => levelText.transform.localScale = x, targetScale, timeCount);
        DOTween.To(() => costText.transform.localScale, x => costText.transform.localScale = x, targetScale, timeCount);
        DOTween.To(() => lockImg.transform.localScale, x => lockImg.transform.localScale = x, targetScale, timeCount);
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            DOTween.To(() => levelText.transform.localScale, x => levelText.transform.localScale = x, Vector3.one, timeCount);
            DOTween.To(() => costText.transform.localScale, x => costText.transform.localScale = x, Vector3.one, timeCount);
            DOTween.To(() => lockImg.transform.localScale, x => lockImg.transform.localScale = x, Vector3.one, timeCount);
        }, timeCount, string.Empty);
    }
    /// <summary>
    /// The value -1 matches no array index used as a map id, so the first refresh always pulses.
    /// </summary>
    private int tempMapId = -1;
    public void SetDoDweenUi(Text levelText1, Text costText1, Image lockImg1,Text levelText2, Text costText2, Image lockImg2, Text levelText3, Text costText3, Image lockImg3)
    {
        if (tempMapId != _mapId)
        {
            DoDweenBtn(levelText1, costText1, lockImg1);
            DoDweenBtn(levelText2, costText2, lockImg2);
            DoDweenBtn(levelText3, costText3, lockImg3);
            tempMapId = _mapId;
        }
    }
}
