// The rules behind a table's level-up button and the upgrade panel's purchases.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Path of the upgrade panel that a table's levelUp button opens.
    /// </summary>
    const string Upgrade = "UI_Canvas/UI/UpgradePanelUI";

    [Fact]
    public void TableButtonShowsLevelCostOrMax()
    {
        Game.NewGame();
        string table1 = Game.Map0 + "/table/table1/levelUp";
        string table2 = Game.Map0 + "/table/table2/levelUp";
        // At the starting level, the locked second table shows the level it needs, and its button
        // is off and greyed by a material.
        Assert.Equal("Lv2", Game.Text(table2 + "/tips"));
        Assert.False(Game.Get<Button>(table2).interactable);
        Assert.NotNull(Game.Get<Image>(table2 + "/Image").material);
        // The click is refused because the button is not interactable.
        Assert.False(Game.Click(table2));

        GameDataUtils.LevelNum = 2;
        GameDataUtils.CurrentMoney = 150000;
        Game.Run(1f);
        // At level 2 the tips show the unlock price, $200K. The 150000 in hand is short of it, so
        // the button stays off.
        Assert.Equal("$200K", Game.Text(table2 + "/tips"));
        Assert.False(Game.Get<Button>(table2).interactable);
        Assert.NotNull(Game.Get<Image>(table2 + "/Image").material);
        // The unlocked first table can afford a next level: lit, no tips.
        Assert.Null(Game.Get<Image>(table1 + "/Image").material);
        Assert.True(Game.Active(table1 + "/levelUpTex"));

        // 250000 covers the price: the button lights and loses its material, while the lock stays
        // shown.
        GameDataUtils.CurrentMoney = 250000;
        Game.Run(1f);
        Assert.True(Game.Get<Button>(table2).interactable);
        Assert.Null(Game.Get<Image>(table2 + "/Image").material);
        Assert.True(Game.Active(table2 + "/lock"));

        // Seat 3, hair style 3 and barber 19 are the caps. With all three reached, the table shows
        // Max and greys out even though money is ample.
        GameDataUtils.seatLevel[0] = 3;
        GameDataUtils.hairStyleLevel[0] = 3;
        GameDataUtils.BarberLevel[0] = 19;
        GameDataUtils.CurrentMoney = 1000000000;
        Game.Run(1f);
        Assert.Equal("Max", Game.Text(table1 + "/tips"));
        Assert.True(Game.Active(table1 + "/tips"));
        Assert.False(Game.Active(table1 + "/levelUpTex"));
        Assert.NotNull(Game.Get<Image>(table1 + "/Image").material);
        Game.NoExceptions();
    }

    [Fact]
    public void UpgradeClicksCheckMoneyAndCapAgain()
    {
        Game.NewGame();
        GameDataUtils.CurrentMoney = 1000000;
        Game.Run(1f);
        Assert.True(Game.Click(Game.Map0 + "/table/table1/levelUp"));
        // Money dropped after the last refresh: the lit buttons charge nothing and turn grey.
        GameDataUtils.CurrentMoney = 40000;
        foreach (string item in new[] { "item1", "item2", "item3" })
        {
            // Each click checks money at click time, not the lit state from the last refresh, so
            // nothing is charged and no level rises.
            Assert.True(Game.Click(Upgrade + "/" + item + "/Button"));
            Assert.False(Game.Get<Button>(Upgrade + "/" + item + "/Button").interactable);
            Assert.NotNull(Game.Get<Image>(Upgrade + "/" + item + "/Button/ButtonImage").material);
        }
        Assert.Equal(40000, (int)GameDataUtils.CurrentMoney);
        Assert.Equal(0, GameDataUtils.seatLevel[0] + GameDataUtils.BarberLevel[0] + GameDataUtils.hairStyleLevel[0]);

        // At the caps, with money enough, the clicks still charge nothing and show Max.
        GameDataUtils.CurrentMoney = 1000000000;
        Game.Run(1f);
        // The levels are set after the refresh, so the buttons are still lit when clicked and only
        // the click itself finds the cap.
        GameDataUtils.seatLevel[0] = 3;
        GameDataUtils.BarberLevel[0] = 19;
        GameDataUtils.hairStyleLevel[0] = 3;
        foreach (string item in new[] { "item1", "item2", "item3" })
        {
            Assert.True(Game.Click(Upgrade + "/" + item + "/Button"));
            Assert.Equal("Max", Game.Text(Upgrade + "/" + item + "/cost"));
            Assert.False(Game.Get<Button>(Upgrade + "/" + item + "/Button").interactable);
        }
        Assert.Equal(1000000000, (int)GameDataUtils.CurrentMoney);
        // 3 + 19 + 3 = 25, so the clicks at the caps raised no level.
        Assert.Equal(25, GameDataUtils.seatLevel[0] + GameDataUtils.BarberLevel[0] + GameDataUtils.hairStyleLevel[0]);
        Game.Run(1f);
        // Barber level 19 reads as 20/20 on the next refresh.
        Assert.Equal("20/20", Game.Text(Upgrade + "/item2/level"));
        Assert.Equal("Max", Game.Text(Upgrade + "/item2/cost"));
        Game.NoExceptions();
    }
}
