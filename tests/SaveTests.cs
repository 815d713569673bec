// What a second start restores, and the offline time rules checked at start.
using System;
using System.Numerics;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Path of the offline panel. In the under-a-minute case below, EngineHost.Find returns null
    /// for it because the panel is not created at all.
    /// </summary>
    const string Offline = "UI_Canvas/UI/OutLinePanelUI";

    [Fact]
    public void QuitSavesEverythingTheNextStartRestores()
    {
        Game.NewGame();
        GameDataUtils.CurrentMoney = BigInteger.Parse("123456789012345");
        GameDataUtils.CurrentExperence = 77;
        GameDataUtils.LevelNum = 6;
        GameDataUtils.tableIsUnLock[1] = true;
        GameDataUtils.mapIsUnLock[1] = true;
        GameDataUtils.tableIsUnLock[4] = true;
        GameDataUtils.seatLevel[1] = 2;
        GameDataUtils.BarberLevel[5] = 7;
        GameDataUtils.hairStyleLevel[15] = 3;
        GameDataUtils.currenGuestLevelList[0] = 3;
        GameDataUtils.currenCustomCutHairSpeedLevelList[1] = 4;
        GameDataUtils.currenMoneyLevelList[3] = 5;
        // The quit comes before the second Game.Start, so the asserts after the restart check what
        // was written on quit.
        EngineHost.SendQuit();
        Game.NoExceptions();

        Game.Start();
        Assert.Equal(BigInteger.Parse("123456789012345"), GameDataUtils.CurrentMoney);
        Assert.Equal(77, (int)GameDataUtils.CurrentExperence);
        Assert.Equal(6, GameDataUtils.LevelNum);
        // Only the first five entries are compared. Indexes 1 and 4 were set, index 0 also comes
        // back true, and 2 and 3 stay false.
        Assert.Equal(new[] { true, true, false, false, true }, GameDataUtils.tableIsUnLock.GetRange(0, 5));
        Assert.Equal(new[] { true, true, false, false }, GameDataUtils.mapIsUnLock);
        Assert.Equal(2, GameDataUtils.seatLevel[1]);
        Assert.Equal(7, GameDataUtils.BarberLevel[5]);
        Assert.Equal(3, GameDataUtils.hairStyleLevel[15]);
        Assert.Equal(new[] { 3, 0, 0, 0 }, GameDataUtils.currenGuestLevelList);
        Assert.Equal(new[] { 0, 4, 0, 0 }, GameDataUtils.currenCustomCutHairSpeedLevelList);
        Assert.Equal(new[] { 0, 0, 0, 5 }, GameDataUtils.currenMoneyLevelList);
        // One second of running lets the scene refresh, so the level text, the map lock, the
        // barber and the seat sprite all show the restored data.
        Game.Run(1f);
        Assert.Equal("6", Game.Text(Game.Main + "/top/level"));
        Assert.False(Game.Active(Scenes.MapContentPath + "/MapGroupItem1/LockMap"));
        Assert.True(Game.Active(Game.Map0 + "/table/table2/tableRoot/Barber1/barber_01"));
        Assert.Equal("sit", Game.Get<SpriteRenderer>(Game.Map0 + "/table/table2/tableRoot/tab3/Image").sprite.name);
        Game.NoExceptions();
    }

    [Fact]
    public void OfflineTimeIsCappedAtTwoHoursAndNeedsAMinute()
    {
        // The time is read once, so both cases measure their stamp offsets from the same moment.
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Game.NewPlayer();
        EngineHost.Reset();
        // A stamp three hours old is 10800 seconds, and start cuts it to the 7200 asserted next.
        PlayerPrefs.SetString("GatherImdex", (now - 3 * 3600).ToString());
        Game.Start();
        Assert.Equal(7200, GameDataUtils.timeD_value);
        Assert.True(Game.Active(Offline));
        Assert.True(Game.Click(Offline + "/ClaimBtn"));
        // Money starts at zero here, as the second case shows, so claiming leaves exactly 7200 *
        // 15000 / 72 = 1,500,000.
        Assert.Equal(7200 * 15000 / 72, (int)GameDataUtils.CurrentMoney);
        // The stamp was renewed: focusing again right away shows nothing.
        EngineHost.SendFocus(true);
        Assert.False(Game.Active(Offline));
        Game.NoExceptions();

        Game.NewPlayer();
        EngineHost.Reset();
        PlayerPrefs.SetString("GatherImdex", (now - 30).ToString());
        Game.Start();
        // The range allows for the seconds the test itself takes. Any value in it is under a
        // minute, so no panel is made and no money is paid.
        Assert.InRange(GameDataUtils.timeD_value, 30, 59);
        Assert.Null(EngineHost.Find(Offline));
        Assert.Equal(0, (int)GameDataUtils.CurrentMoney);
        Game.NoExceptions();
    }
}
