// The game played through its own objects, as a player plays it.
using System;
using System.Numerics;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    const string Table1 = Game.Map0 + "/table/table1";
    const string Buttons = Game.Main + "/mainButton/";
    const string Upgrade = "UI_Canvas/UI/UpgradePanelUI";
    const string Gift = "UI_Canvas/UI/PriceGiftPanelUI";
    const string Offline = "UI_Canvas/UI/OutLinePanelUI";

    /// <summary>
    /// The booking desk's counter text, read as the number of customers waiting.
    /// </summary>
    static int Queue()
    {
        return int.Parse(Game.Text(Game.Map0 + "/BookSeat/bookNumBg/bookNum"));
    }

    [Fact]
    public void ShopServesCustomersAndEarnsByItself()
    {
        Game.NewGame();
        bool timerShown = false;
        string firstMoney = null;
        // 13 s of frames at 60 frames per second, the rate the speed test also assumes (12 frames
        // per 0.2 s).
        for (int frame = 0; frame < 60 * 13; frame++)
        {
            EngineHost.RunFrame();
            timerShown |= Game.Active(Table1 + "/tableRoot/Barber1/bar");
            // The money text is recorded while the total is exactly 15000, after the first cut and
            // before the second.
            if (GameDataUtils.CurrentMoney == 15000)
            {
                firstMoney = Game.Text(Game.Main + "/top/money");
            }
        }
        // Two cuts of barber value 10 x hairstyle 1 + profit 5: the first customer left the only seat.
        Assert.True(timerShown);
        Assert.Equal("$15.0K", firstMoney);
        Assert.Equal(30000, (int)GameDataUtils.CurrentMoney);
        Assert.Equal(GameDataUtils.CurrentMoney, GameDataUtils.CurrentExperence);
        Assert.Equal("+15K", Game.Text(Table1 + "/tableRoot/Barber1/priceTex"));
        Assert.Equal("sit", Game.Get<SpriteRenderer>(Table1 + "/tableRoot/tab1/Image").sprite.name);
        Assert.True(Queue() >= 1);
        // A cut and a purchase that cross between T and aa show the new amount's unit.
        GameDataUtils.CurrentMoney = BigInteger.Pow(10, 15) - 15000;
        Game.Run(8f);
        Assert.Equal("$1.0aa", Game.Text(Game.Main + "/top/money"));
        // The first profit level costs 150K (see the main panel test), so 10^15 + 50K drops to
        // 10^15 - 100K. That is shown in T and rounds to "1000.0T".
        GameDataUtils.CurrentMoney = BigInteger.Pow(10, 15) + 50000;
        Assert.True(Game.Click(Buttons + "profit"));
        Game.Run(1f);
        Assert.Equal("$1000.0T", Game.Text(Game.Main + "/top/money"));
        Game.NoExceptions();
    }

    [Fact]
    public void PressingTheBookingDeskSpeedsUpArrivals()
    {
        Game.NewGame();
        // The first 3.5 s are skipped so the queue has settled before the normal rate is measured.
        Game.Run(3.5f);
        int before = Queue();
        Game.Run(1f);
        // Without the desk, at most one customer arrives in a second.
        Assert.InRange(Queue() - before, 0, 1);
        before = Queue();
        Assert.True(EngineHost.PointerDown(Game.Get<EventTrigger>(Game.Map0 + "/BookSeat/desk")));
        Game.Run(1f);
        Assert.True(Queue() - before >= 5, "queue grew by " + (Queue() - before));
        Game.NoExceptions();
    }

    [Fact]
    public void TheSpeedButtonShortensTheCut()
    {
        Game.NewGame();
        string bar = Table1 + "/tableRoot/Barber1/bar";
        // Waits up to 600 frames for the first cut's timer bar to appear.
        for (int frame = 0; frame < 600 && !Game.Active(bar); frame++)
        {
            EngineHost.RunFrame();
        }
        Assert.True(Game.Active(bar));
        // A cut takes 4 s at speed level 0; tapping keeps the barber fast.
        int frames = 0;
        // Taps every 0.2 s, counted as 12 frames. Untapped, a 4 s cut would reach the 240-frame
        // cap; tapped, it must end within 60 to 150 frames, that is 1 to 2.5 s.
        while (Game.Active(bar) && frames < 240)
        {
            Assert.True(Game.Click(Table1 + "/ClickAddSpeed"));
            Game.Run(0.2f);
            frames += 12;
        }
        Assert.InRange(frames, 60, 150);
        // Exactly one cut, worth 15K, was paid while tapping.
        Assert.Equal(15000, (int)GameDataUtils.CurrentMoney);
        Game.NoExceptions();
    }

    [Fact]
    public void UnlockingATableChargesItsCostAndStartsItsBarber()
    {
        Game.NewGame();
        string table2 = Game.Map0 + "/table/table2";
        // Level 2 and a million are set first, so the second table's 200K price can be both shown
        // and paid.
        GameDataUtils.LevelNum = 2;
        GameDataUtils.CurrentMoney = 1000000;
        Game.Run(1f);
        Assert.Equal("$200K", Game.Text(table2 + "/levelUp/tips"));
        Assert.True(Game.Click(table2 + "/levelUp"));
        Assert.True(GameDataUtils.tableIsUnLock[1]);
        // 1,000,000 - 200,000: the unlock charges the shown price and opens no panel.
        Assert.Equal(800000, (int)GameDataUtils.CurrentMoney);
        Assert.Null(EngineHost.Find(Upgrade));
        // Once unlocked, the same button opens the table's upgrade panel.
        Assert.True(Game.Click(table2 + "/levelUp"));
        Assert.Equal("Barber 1-2", Game.Text(Upgrade + "/title"));
        // Opening the panel charges nothing.
        Assert.Equal(800000, (int)GameDataUtils.CurrentMoney);
        Game.Run(0.5f);
        Assert.True(Game.Active(table2 + "/tableRoot/Barber1/barber_01"));
        Assert.Equal("sit", Game.Get<SpriteRenderer>(table2 + "/tableRoot/tab1/Image").sprite.name);
        Game.NoExceptions();
    }

    [Fact]
    public void TheUpgradePanelRaisesSeatBarberAndHairstyleThenExits()
    {
        Game.NewGame();
        GameDataUtils.CurrentMoney = 1000000;
        Game.Run(1f);
        // The first table is unlocked from the start: the first tap opens its panel.
        Assert.True(Game.Click(Table1 + "/levelUp"));
        Assert.Equal("Barber 1-1", Game.Text(Upgrade + "/title"));
        Assert.Equal("1/4", Game.Text(Upgrade + "/item1/level"));
        Assert.Equal("$100K", Game.Text(Upgrade + "/item1/cost"));
        Assert.True(Game.Click(Upgrade + "/item1/Button"));
        Assert.True(Game.Click(Upgrade + "/item2/Button"));
        Assert.True(Game.Click(Upgrade + "/item3/Button"));
        Assert.True(Game.Click(Upgrade + "/item3/Button"));
        // The charges in thousands: seat 100, barber 50, hairstyle 150 and then 600 for its next
        // level. That leaves 100K.
        Assert.Equal((1000 - 100 - 50 - 150 - 600) * 1000, (int)GameDataUtils.CurrentMoney);
        Assert.Equal("2/4", Game.Text(Upgrade + "/item1/level"));
        Assert.Equal("2/20", Game.Text(Upgrade + "/item2/level"));
        // Two hairstyle purchases raise it from 1 to 3, while seat and barber each rose by one.
        Assert.Equal("3/4", Game.Text(Upgrade + "/item3/level"));
        // 100 left: every next level is out of reach after the next refresh.
        Game.Run(1f);
        foreach (string item in new[] { "item1", "item2", "item3" })
        {
            Assert.False(Game.Get<Button>(Upgrade + "/" + item + "/Button").interactable);
            Assert.NotNull(Game.Get<Image>(Upgrade + "/" + item + "/Button/ButtonImage").material);
        }
        // The seat upgrade makes the second seat show the "sit" sprite.
        Assert.Equal("sit", Game.Get<SpriteRenderer>(Table1 + "/tableRoot/tab2/Image").sprite.name);
        Assert.True(Game.Click(Upgrade + "/Exit"));
        Assert.False(Game.Active(Upgrade));
        Assert.Equal("MainTableUI", WindowSwitch.instance.CurPanel.name);
        // The exit cancelled the panel's refresh.
        GameDataUtils.CurrentMoney = 100000000;
        // 1.5 s is longer than the 1 s after which the refresh showed its result above.
        Game.Run(1.5f);
        Assert.False(Game.Get<Button>(Upgrade + "/item1/Button").interactable);
        Game.NoExceptions();
    }

    [Fact]
    public void MainPanelUpgradesServiceSpeedAndProfit()
    {
        Game.NewGame();
        GameDataUtils.CurrentMoney = 1000000;
        Game.Run(0.6f);
        // Before any purchase the service reads "A/3s" and costs 100K.
        Assert.Equal("A/3s", Game.Text(Buttons + "service/lv"));
        Assert.Equal("100K", Game.Text(Buttons + "service/cost"));
        Assert.True(Game.Click(Buttons + "service"));
        Assert.True(Game.Click(Buttons + "speed"));
        Assert.True(Game.Click(Buttons + "profit"));
        // Service 100K, speed 120K and profit 150K are taken from the million.
        Assert.Equal((1000 - 100 - 120 - 150) * 1000, (int)GameDataUtils.CurrentMoney);
        Assert.Equal("A/2.9s", Game.Text(Buttons + "service/lv"));
        Assert.Equal("lv2", Game.Text(Buttons + "speed/lv"));
        Assert.Equal("$10K/one", Game.Text(Buttons + "profit/lv"));
        Game.Run(1f);
        // 1,000,000 - 370,000 = 630,000, shown with one decimal.
        Assert.Equal("$630.0K", Game.Text(Game.Main + "/top/money"));
        // The next cut pays barber 10 + profit 10.
        Game.Run(7f);
        Assert.Equal("+20K", Game.Text(Table1 + "/tableRoot/Barber1/priceTex"));
        Game.NoExceptions();
    }

    [Fact]
    public void FullExperienceLevelsUpAndTheGiftIsAdded()
    {
        Game.NewGame();
        string levelButton = Game.Main + "/top/LevelBtn";
        // The level button is hidden until experience is full.
        Assert.False(Game.Active(levelButton));
        // 100000 fills level 1, so one tap raises the level to 2 and resets experience to 0.
        GameDataUtils.CurrentExperence = 100000;
        Game.Run(0.6f);
        Assert.True(Game.Click(levelButton));
        Assert.Equal(2, GameDataUtils.LevelNum);
        Assert.Equal(0, (int)GameDataUtils.CurrentExperence);
        Assert.False(Game.Active(levelButton));
        Assert.True(Game.Active(Gift));
        Game.Run(1f);
        // The level-up gift for this level is 200K, and claiming it adds exactly that amount.
        Assert.Equal("$200.0K", Game.Text(Gift + "/PriceNumTxt"));
        BigInteger before = GameDataUtils.CurrentMoney;
        Assert.True(Game.Click(Gift + "/ClaimBtn"));
        Assert.Equal(before + 200000, GameDataUtils.CurrentMoney);
        Assert.False(Game.Active(Gift));
        // Level 2 needs 400; closing the gift panel pays as well.
        GameDataUtils.CurrentExperence = 400000;
        Game.Run(0.6f);
        Assert.True(Game.Click(levelButton));
        before = GameDataUtils.CurrentMoney;
        Assert.True(Game.Click(Gift + "/Exit"));
        // The second gift, 450K, is paid by the Exit button as well, and the level text then reads
        // 3.
        Assert.Equal(before + 450000, GameDataUtils.CurrentMoney);
        Assert.False(Game.Active(Gift));
        Game.Run(0.6f);
        Assert.Equal("3", Game.Text(Game.Main + "/top/level"));
        Game.NoExceptions();
    }

    [Fact]
    public void SettingsPanelOpensAndCloses()
    {
        Game.NewGame();
        string settings = "UI_Canvas/UI/SettingPlanelUI";
        Assert.True(Game.Click(Game.Main + "/top/setting"));
        Assert.True(Game.Active(settings));
        Assert.True(Game.Active(Game.Main));
        Assert.Equal("SettingPlanelUI", WindowSwitch.instance.CurPanel.name);
        Assert.True(Game.Click(settings + "/Exit"));
        Assert.False(Game.Active(settings));
        Assert.Equal("MainTableUI", WindowSwitch.instance.CurPanel.name);
        Game.NoExceptions();
    }

    [Fact]
    public void ScrollingChangesTheMapAndAMapUnlocks()
    {
        Game.NewGame();
        RectTransform content = (RectTransform)Game.Object(Scenes.MapContentPath).transform;
        string lockMap = Scenes.MapContentPath + "/MapGroupItem1/LockMap";
        // At y 6000 the second map, still locked, sets the buttons: service locked, profit "-",
        // and its lock asks for level 5.
        content.anchoredPosition = new Vector2(0, 6000);
        Game.Run(0.5f);
        Assert.True(Game.Active(Buttons + "service/lock"));
        Assert.Equal("-", Game.Text(Buttons + "profit/lv"));
        Assert.False(Game.Get<Button>(Buttons + "service").interactable);
        Assert.Equal("lv5", Game.Text(lockMap + "/Button/levelUnLock"));
        // Below level 5 the lock button does not respond.
        Assert.False(Game.Click(lockMap + "/Button"));

        GameDataUtils.LevelNum = 5;
        GameDataUtils.CurrentMoney = 20000000;
        // The map's own price is charged, not its first table's.
        MapUnlockInfo map = GameDataUtils.MapUnLockInfoList[1];
        // The entry is read, changed and stored back, which works whether or not the list hands
        // out a copy.
        map.UnLockCost = 10000000;
        GameDataUtils.MapUnLockInfoList[1] = map;
        Game.Run(1f);
        Assert.Equal("unlock", Game.Text(lockMap + "/Button/levelUnLock"));
        Assert.True(Game.Click(lockMap + "/Button"));
        Assert.False(Game.Active(lockMap));
        Assert.True(GameDataUtils.mapIsUnLock[1]);
        // Only the map's 10M is charged from 20M.
        Assert.Equal(20000000 - 10000000, (int)GameDataUtils.CurrentMoney);
        Game.Run(0.5f);
        Assert.False(Game.Active(Buttons + "service/lock"));
        // Once unlocked, the second map shows a $50K/one profit, and its first barber starts.
        Assert.Equal("$50K/one", Game.Text(Buttons + "profit/lv"));
        Assert.True(Game.Get<Button>(Buttons + "service").interactable);
        Assert.True(Game.Active(Scenes.MapContentPath + "/MapGroupItem1/table/table1/tableRoot/Barber1/barber_01"));

        content.anchoredPosition = new Vector2(0, 4000);
        Game.Run(0.5f);
        // At y 4000 the profit reads "-". At y 7000 it reads $5K/one, the same as the first map's
        // profit.
        Assert.Equal("-", Game.Text(Buttons + "profit/lv"));
        content.anchoredPosition = new Vector2(0, 7000);
        Game.Run(0.5f);
        Assert.Equal("$5K/one", Game.Text(Buttons + "profit/lv"));
        Game.NoExceptions();
    }

    [Fact]
    public void OfflineEarningsShowOnFocusAfterAMinuteAway()
    {
        Game.NewGame();
        Assert.Null(EngineHost.Find(Offline));
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // `GatherImdex` holds the time of the last leave in Unix seconds; 600 s ago is well past a
        // minute.
        PlayerPrefs.SetString("GatherImdex", (now - 600).ToString());
        // The second table and second map are unlocked here, so they count in the payout.
        GameDataUtils.tableIsUnLock[1] = true;
        GameDataUtils.mapIsUnLock[1] = true;
        EngineHost.SendFocus(true);
        Assert.True(Game.Active(Offline));
        // The upper bound of 605 allows for the time the test itself takes.
        Assert.InRange(GameDataUtils.timeD_value, 600, 605);
        // Map 0's two tables and map 1's first earn 15K, 25K and 100K a cut, paid once per 72 s
        // away; map 1's locked second table earns nothing.
        BigInteger before = GameDataUtils.CurrentMoney;
        Assert.True(Game.Click(Offline + "/ClaimBtn"));
        // 140000 * 600 / 72 = 1,166,666 in integer division.
        Assert.Equal(before + 140000 * 600 / 72, GameDataUtils.CurrentMoney);
        Assert.False(Game.Active(Offline));
        Assert.Equal("MainTableUI", WindowSwitch.instance.CurPanel.name);
        Game.NoExceptions();
    }

    [Fact]
    public void ProgressSavedOnPauseIsBackOnTheNextStart()
    {
        Game.NewGame();
        GameDataUtils.CurrentMoney = 1000000;
        Game.Run(0.6f);
        Assert.True(Game.Click(Buttons + "service"));
        // The pause writes the progress into the data folder that `Game.Start` keeps.
        EngineHost.SendPause(true);
        Game.NoExceptions();

        Game.Start();
        // 1,000,000 minus the 100K service purchase.
        Assert.Equal(900000, (int)GameDataUtils.CurrentMoney);
        Assert.Equal("$900K", Game.Text(Game.Main + "/top/money"));
        Game.Run(0.6f);
        Assert.Equal("A/2.9s", Game.Text(Buttons + "service/lv"));
        // Almost no time passed since the pause, so no offline panel opens.
        Assert.Null(EngineHost.Find(Offline));
        Game.NoExceptions();
    }
}
