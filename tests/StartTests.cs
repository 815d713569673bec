// The start: the loading scene counts to 100 %, the SDK object loads the data and the shop opens.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingRisesToHundredAndOpensTheMainPanel()
    {
        Game.NewPlayer();
        Game.Boot();
        // A device that writes a decimal comma still reads the data's and the money text's points.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Game.Run(0.5f);
        Assert.InRange(Game.Get<Slider>("Loading/Slider").value, 0.1f, 0.9f);
        Assert.Equal((int)(Game.Get<Slider>("Loading/Slider").value * 100 + 0.5f) + "%", Game.Text("Loading/Slider/Persent"));
        Game.Run(2f);
        Assert.Null(EngineHost.Find("Loading"));
        Assert.Equal(320, GameDataUtils.barberLevelInfoList.Count);
        Assert.True(Game.Active(Game.Main));
        Assert.Equal("1", Game.Text(Game.Main + "/top/level"));
        Assert.Equal("$0", Game.Text(Game.Main + "/top/money"));
        Assert.Equal(2.9f, GameDataUtils._mapbtnLevelUpInfoList[1].guest);
        GameDataUtils.CurrentMoney = 1234000;
        Game.Run(7f);
        Assert.Equal("$" + 1.249f.ToString("0.0") + "M", Game.Text(Game.Main + "/top/money"));
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Game.NoExceptions();
    }
}
