// The panel stack's open modes and closes (PanelManager over WindowSwitch) on the game's real panels.
using CommonWorkFlow.UIBase;
using UnityEngine;
using Xunit;

public class PanelTests
{
    const string Settings = "UI_Canvas/UI/SettingPlanelUI";
    const string Gift = "UI_Canvas/UI/PriceGiftPanelUI";

    /// <summary>
    /// Loads the panel from "Prefabs/UI/" plus its name and requires a view back; `destroy` is
    /// passed as the last argument.
    /// </summary>
    static void Open<T>(string name, OpenPanelType type, bool destroy = false) where T : BaseView
    {
        Assert.NotNull(PanelManager.instance.OpenPanel<T>(name, "Prefabs/UI/" + name, type, true, null, destroy));
    }

    /// <summary>
    /// Null when the stack has no current panel.
    /// </summary>
    static string Current()
    {
        return WindowSwitch.instance.CurPanel == null ? null : WindowSwitch.instance.CurPanel.name;
    }

    [Fact]
    public void MulHidesTheOutgoingPanelAndNotDisableKeepsIt()
    {
        Game.NewGame();
        Open<SettingPlanelUI>("SettingPlanelUI", OpenPanelType.Open_Mul);
        Assert.False(Game.Active(Game.Main));
        // `Open_Mul` records the main panel as the previous one and hides it.
        Assert.Equal("MainTableUI", WindowSwitch.instance.PrePanel.name);
        // Opening the current panel again records nothing.
        Open<SettingPlanelUI>("SettingPlanelUI", OpenPanelType.Open_Mul);
        PanelManager.instance.CloseCurrentPanel();
        Assert.False(Game.Active(Settings));
        Assert.True(Game.Active(Game.Main));
        Assert.Equal("MainTableUI", Current());

        Open<SettingPlanelUI>("SettingPlanelUI", OpenPanelType.Open_NotDisable);
        Assert.True(Game.Active(Game.Main));
        Assert.True(Game.Active(Settings));
        // Opened with `destroy` set, so its close removes the object instead of hiding it.
        Open<PriceGiftPanelUI>("PriceGiftPanelUI", OpenPanelType.Open_NotDisable, true);
        PanelManager.instance.CloseCurrentPanel();
        // A panel opened to be destroyed is gone after its close.
        Assert.Null(EngineHost.Find(Gift));
        // Closing goes back down the stack: gift, then settings, then main.
        Assert.Equal("SettingPlanelUI", Current());
        PanelManager.instance.CloseCurrentPanel();
        Assert.Equal("MainTableUI", Current());
        Assert.True(Game.Active(Game.Main));
        Game.Run(0.5f);
        Game.NoExceptions();
    }

    [Fact]
    public void SingleDropsTheHistoryAndWithFunctionSkipsTheReplacedPanel()
    {
        Game.NewGame();
        Open<SettingPlanelUI>("SettingPlanelUI", OpenPanelType.Open_NotDisable);
        // `Open_Single_WithFunction` leaves the settings active, but closing the gift goes back to
        // the main panel, not to the settings.
        Open<PriceGiftPanelUI>("PriceGiftPanelUI", OpenPanelType.Open_Single_WithFunction);
        Assert.True(Game.Active(Settings));
        PanelManager.instance.CloseCurrentPanel();
        Assert.False(Game.Active(Gift));
        Assert.Equal("MainTableUI", Current());

        Open<SettingPlanelUI>("SettingPlanelUI", OpenPanelType.Open_NotDisable);
        // `Open_Single` hides the settings and drops the history, so after the close no panel is
        // current.
        Open<PriceGiftPanelUI>("PriceGiftPanelUI", OpenPanelType.Open_Single);
        Assert.False(Game.Active(Settings));
        PanelManager.instance.CloseCurrentPanel();
        Assert.Null(Current());
        Assert.False(Game.Active(Settings));

        // The main panel's own button opens the settings again on an empty stack; one close empties it.
        Assert.True(Game.Click(Game.Main + "/top/setting"));
        Assert.Equal("SettingPlanelUI", Current());
        // A single `CloseAllPanel` empties the stack that the button opened.
        PanelManager.instance.CloseAllPanel();
        Assert.Null(Current());
        Game.Run(0.5f);
        Game.NoExceptions();
    }
}
