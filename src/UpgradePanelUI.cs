/*
 * Drives the upgrade panel for one table on one map. UpdateUpgradeInfo stores the table and map,
 * fills in the barber name and the seat, barber and hairstyle rows, and schedules itself to run
 * again every second until ExitPanel cancels it. Each row has a UIInfo method that reads the
 * current level from GameDataUtils and computes an index into that row's level table. It then
 * shows the effect, level and next cost, and enables or greys the button. The three LevelUp
 * handlers use the stored _tableId and _mapId, check affordability and the level cap again, then
 * raise the level, subtract the cost, dispatch a money event and redraw their row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanelUI : CommonWorkFlow.UIBase.BaseView
{

    /// <summary>
    /// All UI references are found by child path in InitRoot, so renaming or moving a child in the
    /// prefab breaks the lookup.
    /// </summary>
    private Text barberName;
    private Button Exit;
    //牙椅等级
    private Image seatIcon;
    private Text seatValue;
    private Text seatLevelNum;
    private Button seatlevelBtn;
    private Text upgradeCost;
    //理发师等级
    private Image barberIcon;
    private Text barberValue;
    private Text barberlevelNum;
    private Button barberlevelBtn;
    private Text barberupgradeCost;
    //发型等级
    private Image hairStyleIcon;
    private Text hairStyleValue;
    private Text hairStylelNum;
    private Button hairStyleBtn;
    private Text hairStyleCost;
    /// <summary>
    /// These images sit inside each row's button; they are greyed when the upgrade is unavailable
    /// and have their material cleared when it is available.
    /// </summary>
    private Image BarberEffUpgradeImage;//理发师升级图标Img
    private Image SeatUpgradeImage;//座位升级图标Img
    private Image StyleUpgradeImage;//发型升级图标Img

    /// <summary>
    /// A single event payload is shared by all three purchases; its before and after money are
    /// overwritten on each purchase before dispatch.
    /// </summary>
    CommonWorkFlow.CEventObj ceObj = new CommonWorkFlow.CEventObj();
    
    
    /// <summary>
    /// Table and map currently shown; the LevelUp click handlers take no arguments and read these,
    /// so UpdateUpgradeInfo must run before any click.
    /// </summary>
    [SerializeField]
    int _tableId;
    [SerializeField]
    int _mapId;

    /// <summary>
    /// Each count is both a level cap and a stride: a row shows Max at level index count - 1, and
    /// its lvid grows by count per table and by four times count per map.
    /// </summary>
    int seatNum = 4;//牙椅等级最大值
    int barberLevelCout = 20;//BarberEff升级表长度
    int hairStyleLevelCount = 4;//styleLevel升级表长度

    void Awake()
    {
        // InitRoot must run first, because InitAddListener attaches handlers to the buttons it
        // finds.
        InitRoot();
        InitAddListener();
    }
    void Start()
    {
    }

    public void InitRoot()
    {
        barberName = transform.Find("title").GetComponent<Text>();
        Exit = transform.Find("Exit").GetComponent<Button>();

        seatIcon = transform.Find("item1/icon").GetComponent<Image>();
        seatValue = transform.Find("item1/itemPrice").GetComponent<Text>();
        seatLevelNum = transform.Find("item1/level").GetComponent<Text>();
        seatlevelBtn = transform.Find("item1/Button").GetComponent<Button>();
        upgradeCost = transform.Find("item1/cost").GetComponent<Text>();

        barberIcon = transform.Find("item2/icon").GetComponent<Image>();
        barberValue = transform.Find("item2/itemPrice").GetComponent<Text>();
        barberlevelNum = transform.Find("item2/level").GetComponent<Text>();
        barberlevelBtn = transform.Find("item2/Button").GetComponent<Button>();
        barberupgradeCost = transform.Find("item2/cost").GetComponent<Text>();

        hairStyleIcon = transform.Find("item3/icon").GetComponent<Image>();
        hairStyleValue = transform.Find("item3/itemPrice").GetComponent<Text>();
        hairStylelNum = transform.Find("item3/level").GetComponent<Text>();
        hairStyleBtn = transform.Find("item3/Button").GetComponent<Button>();
        hairStyleCost = transform.Find("item3/cost").GetComponent<Text>();

        BarberEffUpgradeImage = barberlevelBtn.transform.Find("ButtonImage").GetComponent<Image>();
        SeatUpgradeImage = seatlevelBtn.transform.Find("ButtonImage").GetComponent<Image>();
        StyleUpgradeImage = hairStyleBtn.transform.Find("ButtonImage").GetComponent<Image>();
    }
    public void InitAddListener()
    {
        Exit.onClick.AddListener(ExitPanel);
        seatlevelBtn.onClick.AddListener(SeatLevelUp);
        barberlevelBtn.onClick.AddListener(BarberLevelUp);
        hairStyleBtn.onClick.AddListener(HairStyleLevelUp);
    }
    public void ExitPanel()
    {
        // Cancels the refresh that UpdateUpgradeInfo registered under the same key, before the
        // panel closes.
        GameController._instance.mLogicScheduler.UnSchedule("UpdateUpgradeInfo");
        CommonWorkFlow.UIBase.PanelManager.instance.CloseCurrentPanel();
    }

    //刷新界面信息
    public void UpdateUpgradeInfo(int tableId, int mapId)
    {
        _tableId = tableId;
        _mapId = mapId;
        // The name list is indexed by table + map * 4, four entries per map; table 2 on map 1
        // reads entry 6.
        this.barberName.text = GameDataUtils.barberLevelUnLockInfoList[tableId + mapId * 4].BarberName;//理发师姓名初始化

        SeatLevelUpUIInfo(tableId, mapId);
        BarberLevelUIInfo(tableId, mapId);
        HairStyleUIInfo(tableId, mapId);

        // Registers this same call again under the key "UpdateUpgradeInfo" at a 1-second interval,
        // so the panel keeps redrawing with the same table and map and picks up money earned
        // meanwhile.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            UpdateUpgradeInfo(tableId, mapId);
        }, 1f, "UpdateUpgradeInfo");
    }

    //座位升级 images按钮bool
    public void SeatLevelUpUIInfo(int tableId, int mapId)
    {
        // Level index is table + map * 4, and the table row is lvid = 4 * table + level + map *
        // 16; for table 2, map 1, level 1 this reads seatLevel[6] and seatLevelInfoList[25], whose
        // lvUpCost is the price of the next level.
        _tableId = tableId;

        //当前等级
        int currentLv = GameDataUtils.seatLevel[_tableId + mapId * seatNum];
        //当前等级+升级等级
        int lvid = seatNum * _tableId + currentLv + _mapId * seatNum * 4;

        //下一等级升级花费
        System.Numerics.BigInteger lvUpCost = GameDataUtils.seatLevelInfoList[lvid].lvUpCost;
        seatValue.text = GameDataUtils.seatLevelInfoList[lvid].seatNum.ToString();
        // Levels are stored from 0, so the label adds 1: a stored 0 shows "1/4".
        seatLevelNum.text = (GameDataUtils.seatLevel[_tableId + mapId * seatNum] + 1).ToString() + "/" + seatNum;
        // 升级花费
        upgradeCost.text = "$" + GameDataUtils.getUnitOnePointString(lvUpCost);

        // Enabled only when the cost is affordable and the level is below cap index 3; at index 3
        // the cost text is replaced by Max.
        if (GameDataUtils.CurrentMoney >= lvUpCost && currentLv < seatNum - 1)
        {
            seatlevelBtn.interactable = true;
            // A null material returns the Image to its default material, which undoes an earlier
            // grey.
            SeatUpgradeImage.material = null;
        }
        else
        {
            seatlevelBtn.interactable = false;
            ImageGrey.OnImageGrey(SeatUpgradeImage);
            if (currentLv == seatNum - 1)
            {
                upgradeCost.text = "Max";
            }

        }
    }
    //座位升级(GameData映射更改数值--同父类同步更新)
    public void SeatLevelUp()
    {
        //当前等级
        int currentLv = GameDataUtils.seatLevel[_tableId + _mapId * seatNum];
        //当前等级+升级等级
        int lvid = seatNum * _tableId + currentLv + _mapId * seatNum*4;
        System.Numerics.BigInteger lvUpCost = GameDataUtils.seatLevelInfoList[lvid].lvUpCost;

        // State is checked again at click time because money or level may have changed since the
        // last once-a-second refresh; a failed check only redraws the button and returns without
        // charging.
        if (GameDataUtils.CurrentMoney >= lvUpCost && currentLv < seatNum -1)
        {
            seatlevelBtn.interactable = true;
            SeatUpgradeImage.material = null;
        }
        else
        {
            seatlevelBtn.interactable = false;
            ImageGrey.OnImageGrey(SeatUpgradeImage);
            if (currentLv == seatNum -1 )
            {
                upgradeCost.text = "Max";
            }
            return;
        }

        // beforeMoney is captured before the subtraction so SetMainTableUIMoney listeners receive
        // both the old and the new balance.
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;
    

        // The level is changed in place in GameDataUtils, so every other reader of seatLevel sees
        // the new value.
        GameDataUtils.seatLevel[_tableId + _mapId * 4]++;//GameData映射更改数值
        GameDataUtils.CurrentMoney -= lvUpCost;

        ceObj.afterMoney = GameDataUtils.CurrentMoney;

        CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);//金币映射更改

        // Redraws only the seat row; the other rows, whose affordability also depends on money,
        // update on the next scheduled refresh.
        SeatLevelUpUIInfo(_tableId, _mapId);
    }

    //理发师升级 职业初始化按钮bool 等级初始化按钮bool
    public void BarberLevelUIInfo(int tableId, int mapId)
    {
        // For table 2, map 1, level 1, lvid = 20 * 2 + 1 + 1 * 20 * 4 = 121. The effect shown is
        // that entry's value times (hairstyle level + 1), so a stored hairstyle level of 2 triples
        // it.
        _tableId = tableId;
        //当前等级
        int currentLv = GameDataUtils.BarberLevel[_tableId + _mapId*4];
        //当前等级+升级等级
        int lvid = barberLevelCout * _tableId + currentLv + _mapId * barberLevelCout * 4;//升级表id
        //下一等级升级花费
        System.Numerics.BigInteger lvUpCost = GameDataUtils.barberLevelInfoList[lvid].lvUpCost;
        //额外加成value
        int hairlevel = GameDataUtils.hairStyleLevel[_tableId + _mapId * hairStyleLevelCount] + 1;

        //职业效果 BarberLevelVaue
        barberValue.text = GameDataUtils.getUnitOnePointString(GameDataUtils.barberLevelInfoList[lvid].value * hairlevel);
        //等级
        barberlevelNum.text = (GameDataUtils.BarberLevel[_tableId + _mapId*4] + 1).ToString() + "/" + barberLevelCout;
        //升级花费
        barberupgradeCost.text = "$" + GameDataUtils.getUnitOnePointString(lvUpCost);


        // The cap index is 19; at that index the label reads 20/20 and the cost reads Max.
        if (GameDataUtils.CurrentMoney >= lvUpCost && currentLv < barberLevelCout -1)
        {
            barberlevelBtn.interactable = true;
            BarberEffUpgradeImage.material = null;
        }
        else//按键设置
        {
            barberlevelBtn.interactable = false;
            ImageGrey.OnImageGrey(BarberEffUpgradeImage);
            if (currentLv == barberLevelCout -1 )
            {
                barberupgradeCost.text = "Max";
            }
        }
    }
    //理发师升级
    public void BarberLevelUp()
    {
        //当前等级
        int currentLv = GameDataUtils.BarberLevel[_tableId + _mapId * 4];
        //当前等级+升级等级
        int lvid = barberLevelCout * _tableId + currentLv + _mapId * barberLevelCout * 4;
        //下一等级升级花费
        System.Numerics.BigInteger lvUpCost = GameDataUtils.barberLevelInfoList[lvid].lvUpCost;

        // Re-checks money and cap at click time, as SeatLevelUp does, and returns without charging
        // if either fails.
        if (GameDataUtils.CurrentMoney >= lvUpCost && currentLv < barberLevelCout -1)
        {
            barberlevelBtn.interactable = true;
            BarberEffUpgradeImage.material = null;
        }
        else//按键设置
        {
            barberlevelBtn.interactable = false;
            ImageGrey.OnImageGrey(BarberEffUpgradeImage);
            if (currentLv == barberLevelCout -1)
            {
                barberupgradeCost.text = "Max";
            }
            return;
        }
        ceObj.beforeMoney = GameDataUtils.CurrentMoney;

        // Only the stored level and the money change here; the row's effect and cost are
        // recomputed from them by BarberLevelUIInfo.
        GameDataUtils.BarberLevel[_tableId + _mapId * 4]++;
        GameDataUtils.CurrentMoney -= lvUpCost;

        ceObj.afterMoney = GameDataUtils.CurrentMoney;

        CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);//金币映射更改

        BarberLevelUIInfo(_tableId, _mapId);
    }

    //发型升级 发型初始化按钮bool 等级初始化按钮bool
    public void HairStyleUIInfo(int tableId, int mapId)
    {
        // For table 2, map 1, level 1, lvid = 4 * 2 + 1 + 1 * 4 * 4 = 25; the row shows that
        // entry's ratio as the effect.
        _tableId = tableId;
        //当前等级
        int currentLv = GameDataUtils.hairStyleLevel[_tableId + _mapId * hairStyleLevelCount];
        //当前等级+升级等级
        int lvid = hairStyleLevelCount * _tableId + currentLv + _mapId * hairStyleLevelCount * 4;//升级表id
        //下一等级升级花费
        System.Numerics.BigInteger lvUpCost = GameDataUtils.styleLevelInfoList[lvid].lvUpCost;

        //发型效果 HairStyleLevelVaue
        hairStyleValue.text = GameDataUtils.styleLevelInfoList[lvid].ratio.ToString();
        //等级
        hairStylelNum.text = (GameDataUtils.hairStyleLevel[_tableId + _mapId*4] + 1).ToString() + "/" + hairStyleLevelCount;
        //升级花费
        hairStyleCost.text = "$" + GameDataUtils.getUnitOnePointString(lvUpCost);


        // Same rule as the other rows, with cap index 3.
        if (GameDataUtils.CurrentMoney >= lvUpCost && currentLv < hairStyleLevelCount -1)
        {
            hairStyleBtn.interactable = true;
            StyleUpgradeImage.material = null;
        }
        else//按键设置
        {
            hairStyleBtn.interactable = false;
            ImageGrey.OnImageGrey(StyleUpgradeImage);
            if (currentLv == hairStyleLevelCount -1)
            {
                hairStyleCost.text = "Max";
            }
        }
    }
    //发型升级
    public void HairStyleLevelUp()
    {
        //当前等级
        int currentLv = GameDataUtils.hairStyleLevel[_tableId + _mapId* hairStyleLevelCount];
        //当前等级+升级等级
        int lvid = hairStyleLevelCount * _tableId + currentLv + _mapId * hairStyleLevelCount *4 ;//升级表id
        //下一等级升级花费
        System.Numerics.BigInteger lvUpCost = GameDataUtils.styleLevelInfoList[lvid].lvUpCost;

        // Re-checks money and cap at click time and returns without charging if either fails.
        if (GameDataUtils.CurrentMoney >= lvUpCost && currentLv < hairStyleLevelCount -1)
        {
            hairStyleBtn.interactable = true;
            StyleUpgradeImage.material = null;
        }
        else//按键设置
        {
            hairStyleBtn.interactable = false;
            ImageGrey.OnImageGrey(StyleUpgradeImage);
            if (currentLv == hairStyleLevelCount -1)
            {
                hairStyleCost.text = "Max";
            }
            return;
        }

        ceObj.beforeMoney = GameDataUtils.CurrentMoney;

        // Raising this level also raises the barber effect, which multiplies by hairstyle level +
        // 1, but the barber row is redrawn only on the next refresh.
        GameDataUtils.hairStyleLevel[_tableId + _mapId*4]++;
        GameDataUtils.CurrentMoney -= lvUpCost;

        ceObj.afterMoney = GameDataUtils.CurrentMoney;

        // Notifies listeners with the same shared payload used by the other two purchases.
        CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetMainTableUIMoney", ceObj);//金币映射更改

        HairStyleUIInfo(_tableId, _mapId);
    }

}
