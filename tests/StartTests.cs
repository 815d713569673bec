// Job 1: the loading scene counts to 100 %, the SDK object loads the data and the shop opens.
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
        Game.Run(0.5f);
        Assert.InRange(Game.Get<Slider>("Loading/Slider").value, 0.1f, 0.9f);
        Assert.Equal((int)(Game.Get<Slider>("Loading/Slider").value * 100 + 0.5f) + "%", Game.Text("Loading/Slider/Persent"));
        Game.Run(2f);
        Assert.Null(EngineHost.Find("Loading"));
        Assert.Equal(320, GameDataUtils.barberLevelInfoList.Count);
        Assert.True(Game.Active(Game.Main));
        Assert.Equal("1", Game.Text(Game.Main + "/top/level"));
        Assert.Equal("$0", Game.Text(Game.Main + "/top/money"));
        Game.NoExceptions();
    }
}
