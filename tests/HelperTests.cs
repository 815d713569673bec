/*
 * Checks the game's helper code: money and time text, cost math, animation and panel helpers,
 * screen classes, grey materials, a timer log and new-player data. Most tests start from
 * `Game.NewGame`, which gives a fresh engine and data folder, and end with `Game.NoExceptions`,
 * which fails on any exception logged since that start. The cost test adds rows to the static
 * `m_ProductionMathfNew` list, which `Boot` does not clear. It therefore removes them in a
 * `finally`. The screen tests change the static screen size and set it back the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    [Fact]
    public void MoneyTextShortensWithTheUnitOfItsSize()
    {
        Game.NewGame();
        // `Boot` clears `unitLst`, so this reads the list that the started game filled; its last
        // entry is the largest unit.
        string last = GameDataUtils.unitLst[GameDataUtils.unitLst.Count - 1];
        Assert.Equal("0", GameDataUtils.getUnitOnePointString(0));
        // 1234 is shown as 1.234 with the K unit: up to three decimals are kept. 120000 becomes
        // "120K", so trailing zeros are dropped.
        Assert.Equal("1.234K", GameDataUtils.getUnitOnePointString(1234));
        Assert.Equal("120K", GameDataUtils.getUnitOnePointString(120000));
        Assert.Equal("1.234M", GameDataUtils.getUnitOnePointString(1234567));
        Assert.Equal("12.3B", GameDataUtils.getUnitOnePointString(12300000000));
        Assert.Equal("1T", GameDataUtils.getUnitOnePointString(BigInteger.Pow(10, 12)));
        Assert.Equal("1.234T", GameDataUtils.getUnitOnePointString(1234567890123));
        // Past T the units go on as letter pairs: 10^15 is "1aa".
        Assert.Equal("1aa", GameDataUtils.getUnitOnePointString(BigInteger.Pow(10, 15)));
        Assert.Equal("1" + last, GameDataUtils.getUnitOnePointString(BigInteger.Pow(10, 90)));
        Assert.Equal("1", GameDataUtils.getUnitOnePointString(BigInteger.Pow(10, 93)));

        // With the second argument 2, the value is shown one unit lower than the one-point form:
        // 1234567890123 is 1.234T but "1,234B", with the integer part grouped by commas.
        Assert.Equal("1,234B", GameDataUtils.getUnitSpaceString(1234567890123, 2));
        // 10^93 is 1000 times the 10^90 of the last unit, so it reads "1,000" followed by that
        // unit.
        Assert.Equal("1,000" + last, GameDataUtils.getUnitSpaceString(BigInteger.Pow(10, 93), 2));
        Assert.Equal("1" + string.Concat(Enumerable.Repeat(",000", 31)), GameDataUtils.getUnitSpaceString(BigInteger.Pow(10, 96), 2));
        Game.NoExceptions();
    }

    [Fact]
    public void CostMathReadsTheFactorTableOfItsCaller()
    {
        // The factors are scaled by `one` (a million). The products expected below stay in that
        // scale: 5*4*3*2*one, not one raised to the fourth power.
        BigInteger one = 1000000;
        Dictionary<int, BigInteger> factors = new Dictionary<int, BigInteger>
        {
            { 1, 5 * one }, { 4, 2 * one }, { 30, 3 * one }, { 200, 4 * one }, { 500, 7 }, { 1000, 5 * one }, { 10000, 9 * one },
        };
        // Production 0 gets its own one-entry table, so a call for caller 0 must read it and not
        // production 1's table.
        GameDataUtils.m_ProductionMathfNew.Add(new ProductionMathfNew { ProductionID = 0, MathfNub = new Dictionary<int, BigInteger> { { 500, 1 } } });
        GameDataUtils.m_ProductionMathfNew.Add(new ProductionMathfNew { ProductionID = 1, MathfNub = factors });
        try
        {
            // Level 500 is a key of production 1's table, and its raw entry of 7 comes back
            // unscaled.
            Assert.Equal(new BigInteger(7), GameDataUtils.SplitLevelGetCost(500, 1));
            // The same level for caller 0 reads that caller's single entry, 1.
            Assert.Equal(BigInteger.One, GameDataUtils.SplitLevelGetCost(500, 0));
            Assert.Equal(5 * 4 * 3 * 2 * one, GameDataUtils.BigIntegerPowMutil(1234, 1));
            // Level 0 lies below every key and gives the first factor, 5*one.
            Assert.Equal(5 * one, GameDataUtils.BigIntegerPowMutil(0, 1));
            Assert.Equal(9 * 5 * 5 * one, GameDataUtils.BigIntegerPowMutil(12000, 1));
        }
        finally
        {
            // The list is static and shared with later tests, so the added rows are removed even
            // when an assertion fails.
            GameDataUtils.m_ProductionMathfNew.Clear();
        }
        // Sqrt rounds down: the root of 10 is 3, and 0 gives 0.
        Assert.Equal(new BigInteger(3), GameDataUtils.Sqrt(10));
        Assert.Equal(BigInteger.Zero, GameDataUtils.Sqrt(0));
        // 10^40-1 is beyond the exact range of a double; its floor root is 10^20-1, one below
        // 10^20.
        Assert.Equal(BigInteger.Pow(10, 20) - 1, GameDataUtils.Sqrt(BigInteger.Pow(10, 40) - 1));
        // A negative input throws `ArithmeticException` instead of returning a value.
        Assert.Throws<ArithmeticException>(() => GameDataUtils.Sqrt(-4));
    }

    [Fact]
    public void TimeTextKeepsHoursMinutesAndSeconds()
    {
        Game.NewGame();
        GameController game = GameController._instance;
        // 45296 = 12*3600 + 34*60 + 56.
        Assert.Equal("12:34:56", game.NumToHMS(45296));
        Assert.Equal("00:00:07", game.NumToHMS(7));
        // 90061 = 25*3600 + 60 + 1: hours do not wrap at 24. The float and double overloads give
        // the same text.
        Assert.Equal("25:01:01", game.NumToHMS(90061f));
        Assert.Equal("25:01:01", game.NumToHMS(90061.0));
        // `NumToHMS_NotZore` drops leading zero fields: 3725 s is 1 h 2 min 5 s, 125 s is 2 min 5
        // s, and 5 s keeps only "05".
        Assert.Equal("01:02:05", game.NumToHMS_NotZore(3725));
        Assert.Equal("02:05", game.NumToHMS_NotZore(125));
        Assert.Equal("05", game.NumToHMS_NotZore(5));
        Assert.True(game.NotNetWork());
        Game.NoExceptions();
    }

    [Fact]
    public void AnimationHelpersPlayForwardBackwardAndStop()
    {
        Game.NewGame();
        GameController game = GameController._instance;
        Animation animation = new GameObject("t17_anim").AddComponent<Animation>();
        animation["close"].length = 0.5f;
        int done = 0;
        game.PlayForwardAnimation(animation, "open", () => done++);
        // The forward play's callback has already run once before any frame is stepped.
        Assert.Equal(1, done);
        Assert.Equal("open", animation.clip);
        Assert.Equal(1f, animation["open"].speed);
        game.PlayBackwardAnimation(animation, "close", () => done++);
        Assert.Equal(-1f, animation["close"].speed);
        Assert.Equal(0.5f, animation["close"].time);
        // After 0.4 s the backward clip has not reached 0, so its callback has not run; after 0.6
        // s in total it has.
        Game.Run(0.4f);
        Assert.Equal(1, done);
        Game.Run(0.2f);
        Assert.Equal(2, done);
        game.StopAnimation(animation, "close");
        // After the stop, speed and time sum to zero.
        Assert.Equal(0f, animation["close"].speed + animation["close"].time);
        // With a null animation the callback still runs at once.
        game.PlayForwardAnimation(null, "open", () => done++);
        Assert.Equal(3, done);
        Game.NoExceptions();
    }

    [Fact]
    public void PanelStackCallsCloseAndRestoreInOrder()
    {
        Game.NewGame();
        string settings = "UI_Canvas/UI/SettingPlanelUI";
        // `CloseSomePanel` hides both the settings and the main panel and leaves no current panel.
        GameController._instance.OpenSettingPannel();
        Assert.Equal("SettingPlanelUI", WindowSwitch.instance.CurPanel.name);
        PanelManager.instance.CloseSomePanel();
        Assert.False(Game.Active(settings));
        Assert.False(Game.Active(Game.Main));
        Assert.Null(WindowSwitch.instance.CurPanel);

        GameController._instance.OpenMainTableUI();
        GameController._instance.OpenSettingPannel();
        // `CloseAllPanel` hides the opened settings but leaves the main panel active, and also
        // leaves no current panel.
        PanelManager.instance.CloseAllPanel();
        Assert.False(Game.Active(settings));
        Assert.True(Game.Active(Game.Main));
        Assert.Null(WindowSwitch.instance.CurPanel);

        GameController._instance.OpenMainTableUI();
        // `PerOpenWindow` shows nothing: the gift panel stays inactive, and the main panel stays
        // active and current.
        WindowSwitch.instance.PerOpenWindow<PriceGiftPanelUI>("PriceGiftPanelUI", "Prefabs/UI/PriceGiftPanelUI");
        Assert.False(Game.Active("UI_Canvas/UI/PriceGiftPanelUI"));
        Assert.True(Game.Active(Game.Main));
        Assert.Equal("MainTableUI", WindowSwitch.instance.CurPanel.name);
        Game.NoExceptions();
    }

    // A view whose close animation reports its end later, through OnAnimEnd.
    class AnimatedView : BaseView
    {
        /// <summary>
        /// `OnExit` only hides the object and never calls `OnAnimEnd`, so the test reports the
        /// animation's end by hand.
        /// </summary>
        public override void OnExit()
        {
            gameObject.SetActive(false);
        }
    }

    [Fact]
    public void AnAnimatedCloseRunsOnceUntilTheViewReportsItsEnd()
    {
        Game.NewGame();
        GameObject panel = new GameObject("t17_panel");
        panel.transform.SetParent(PanelManager.instance.UITransform, false);
        AnimatedView view = panel.AddComponent<AnimatedView>();
        // `Open_NotDisable` leaves the main panel active underneath, so the later closes can be
        // seen acting on it.
        Assert.Same(view, PanelManager.instance.OpenPanel<AnimatedView>("t17_panel", "", OpenPanelType.Open_NotDisable));
        // The first animated close runs `OnExit`, and the main panel becomes current again.
        PanelManager.instance.CloseCurrentPanelWithAnim();
        Assert.False(panel.activeSelf);
        Assert.Equal("MainTableUI", WindowSwitch.instance.CurPanel.name);
        // A second close while the view has not reported its end does nothing: the main panel
        // stays active.
        PanelManager.instance.CloseCurrentPanelWithAnim();
        Assert.True(Game.Active(Game.Main));
        // Only after `OnAnimEnd` does the next close go through and hide the main panel.
        view.OnAnimEnd();
        PanelManager.instance.CloseCurrentPanelWithAnim();
        Assert.False(Game.Active(Game.Main));
        // With nothing current, and for a panel without a view, the animated close ends at once.
        Assert.Null(WindowSwitch.instance.CurPanel);
        // With no current panel the close must end without an exception, which `NoExceptions`
        // checks at the end.
        PanelManager.instance.CloseCurrentPanelWithAnim();
        GameObject plain = new GameObject("t14_plain");
        plain.transform.SetParent(PanelManager.instance.UITransform, false);
        // The object has no view component, so `OpenPanel` returns null, but the object still
        // becomes the panel that the next close hides.
        Assert.Null(PanelManager.instance.OpenPanel<BaseView>("t14_plain", ""));
        PanelManager.instance.CloseCurrentPanelWithAnim();
        Assert.False(plain.activeSelf);
        GameController._instance.OpenMainTableUI();
        PanelManager.instance.CloseCurrentPanelWithAnim();
        Assert.False(Game.Active(Game.Main));
        Game.NoExceptions();
    }

    [Theory]
    [InlineData(1080, 1920, ResolutionType.Screen_Large, true, false)]
    [InlineData(1536, 2048, ResolutionType.Screen_Large_Ipad, false, true)]
    [InlineData(768, 1024, ResolutionType.Screen_Large_IphoneX, false, false)]
    [InlineData(640, 960, ResolutionType.Screen_Small, true, false)]
    [InlineData(1136, 640, ResolutionType.Screen_Large_IphoneX, true, false)]
    public void DeviceClassesFollowTheScreen(int width, int height, ResolutionType type, bool is1136X640, bool is768)
    {
        // `Screen` is static state shared by all tests, so each row sets its size and the
        // `finally` puts back 720x1280 even when an assertion fails.
        Screen.SetResolution(width, height, true);
        try
        {
            // 1136x640 is landscape, yet it is classed like 768x1024. Only 1136x640 sets the
            // 1136X640 flag, and only 1536x2048 sets the 768 flag.
            Assert.Equal(type, DeviceUtil.ScreenType());
            Assert.Equal(is1136X640, DeviceUtil.UIResolutionType1136X640());
            Assert.Equal(is768, DeviceUtil.UIResolutionType768());
        }
        finally
        {
            Screen.SetResolution(720, 1280, true);
        }
    }

    [Theory]
    [InlineData(1080, 2160, 6f)]
    [InlineData(720, 1280, 5f)]
    public void TheUiCanvasFitsTheCameraToTheScreen(int width, int height, float size)
    {
        // The camera is fitted while the game starts, so the size is restored right after the
        // start; the camera keeps the fitted value asserted below.
        Screen.SetResolution(width, height, true);
        try
        {
            Game.NewGame();
        }
        finally
        {
            Screen.SetResolution(720, 1280, true);
        }
        Assert.NotNull(Game.Get<UICanvasAdptiveCom>("UI_Canvas"));
        // A 1080x2160 screen (2:1) gives an orthographic size of 6, and a 720x1280 screen (16:9)
        // gives 5.
        Assert.Equal(size, Camera.main.orthographicSize);
        Game.NoExceptions();
    }

    [Fact]
    public void SceneComponentHelpersSetUpTheirTargets()
    {
        Game.NewGame();
        GameObject box = new GameObject("t17_box");
        ((RectTransform)box.transform).sizeDelta = new Vector2(120, 40);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        box.AddComponent<SelfAdaption>();
        TrailSortingOrder trail = new GameObject("t17_trail").AddComponent<TrailSortingOrder>();
        trail.m_TrailRanderer = trail.gameObject.AddComponent<TrailRenderer>();
        trail.m_SortingOrder = 12;
        GameObject hair = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/PerEffects/hair_some"));
        SingleParticleSysCtrl particles = hair.AddComponent<SingleParticleSysCtrl>();
        Game.Run(0.05f);
        Assert.Equal(120f, collider.size.x);
        Assert.Equal(40f, collider.size.y);
        Assert.Equal(12, trail.m_TrailRanderer.sortingOrder);
        // `PlayAllEffect` starts the root system and its child system; the prefab holds two
        // systems in all.
        particles.PlayAllEffect();
        Assert.Same(hair.GetComponent<ParticleSystem>(), particles.MainParticleSystem);
        Assert.All(hair.GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
        Assert.Equal(2, hair.GetComponentsInChildren<ParticleSystem>().Length);
        Game.NoExceptions();
    }

    [Fact]
    public void GreyMaterialsAreSharedAndOutlinedTextCanReturnToItsOutline()
    {
        Game.NewGame();
        // The second map is locked at the start, so its lock button image already uses the grey
        // material.
        Image locked = Game.Get<Image>(Scenes.MapContentPath + "/MapGroupItem1/LockMap/Button/Image");
        Assert.Equal("Sprites/ImageGrey", locked.material.name);
        SpriteRenderer sprite = new GameObject("t17_sprite").AddComponent<SpriteRenderer>();
        // A sprite greyed afterwards gets the very same material instance, not a copy.
        ImageGrey.OnSpriteGrey(sprite);
        Assert.Same(locked.material, sprite.material);

        GameObject label = new GameObject("t17_label");
        Text text = label.AddComponent<Text>();
        mTextOutline outline = label.AddComponent<mTextOutline>();
        // Greying swaps the text material for TextGrey; `ResetTextOutlineMAt` puts back the shared
        // `ImageGrey.MtextOutlineMat`.
        ImageGrey.OnTextOutlineGrey(outline);
        Assert.Equal("Sprites/TextGrey", text.material.name);
        outline.ResetTextOutlineMAt();
        Assert.Same(ImageGrey.MtextOutlineMat, text.material);
        Assert.Equal("mTextPro/mTextOutline", text.material.name);
        Game.NoExceptions();
    }

    [Fact]
    public void TimerCounterLogsTheTimeSinceItsStart()
    {
        Game.NewGame();
        TimerCounter counter = new TimerCounter("t17_load");
        // Sleeping 20 ms sets the lower bound of the range checked below.
        System.Threading.Thread.Sleep(20);
        counter.Log();
        string line = Game.Logs.Last();
        Assert.StartsWith("Invoke:t17_load 耗时:", line);
        // The third colon-separated field, with its unit suffix removed, must be a number from 20
        // to 10000.
        Assert.InRange(double.Parse(line.Split(':')[2].Replace("毫秒", "")), 20, 10000);
        Game.NoExceptions();
    }

    [Fact]
    public void NewPlayerDataStartsAtLevelOneWithNothing()
    {
        Game.NewGame();
        // Non-default values are set first, so the reset to zero money and experience and level 1
        // can be seen.
        GameDataUtils.CurrentMoney = 500;
        GameDataUtils.CurrentExperence = 20;
        GameDataUtils.LevelNum = 3;
        new GameObject("t17_data").AddComponent<MainTableDateCtrl>().NewPlayer();
        Assert.Equal(BigInteger.Zero, GameDataUtils.CurrentMoney);
        Assert.Equal(BigInteger.Zero, GameDataUtils.CurrentExperence);
        Assert.Equal(1, GameDataUtils.LevelNum);
        Game.NoExceptions();
    }
}
