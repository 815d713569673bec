using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingRisesToHundredAndOpensTheMainPanel()
    {
        Game.NewPlayer();
        EngineHost.Reset();
        Scenes.Register();
        EngineHost.LoadScene(0);
        EngineHost.RunSeconds(0.5f);
        Assert.InRange(Game.Get<Slider>("Loading/Slider").value, 0.1f, 0.9f);
        EngineHost.RunSeconds(2f);
        Assert.Null(EngineHost.Find("Loading"));
        Assert.Equal("1", Game.Text(Game.Main + "/top/level"));
        Assert.Equal("$0", Game.Text(Game.Main + "/top/money"));
        Assert.True(GameDataUtils.barberLevelInfoList.Count == 320);
        Game.NoExceptions();
    }
}
