/*
 * These tests feed JSON messages to AndroidSDKMsgHandler.ReceiveMessage, the way the device sends
 * them, and read back SDKSupervisorDemo's ad flags and ADSPlaying. They count what
 * SDKSupervisorDemo sends by searching Game.Logs for "AndroidJava Call " lines. The order checked
 * is this: a msgType 0 message sets the load flag of its adType, ShowADS sends and clears that
 * flag and sets ADSPlaying, and a msgType 1 or 2 message then ends the play and may run the
 * callback. The analytics tests check the birthDay and CurrentDay keys in PlayerPrefs and which
 * design events reach the log.
 */
using System;
using CommonWorkFlow.SDKManager;
using UnityEngine;
using Xunit;

public class SdkTests
{
    // How many times the Android stand-in logged a call with this name and these arguments.
    static int Sent(string call)
    {
        // A match needs the prefix at the start and a dot plus the call text at the end. The JSON
        // arguments must therefore match character for character, key order included.
        return Game.Logs.FindAll(l => l.StartsWith("AndroidJava Call ") && l.EndsWith("." + call)).Count;
    }

    static void Message(string json)
    {
        // The message goes through the handler component on the SDK singleton's own object.
        SDKSupervisorDemo._ins.GetComponent<AndroidSDKMsgHandler>().ReceiveMessage(json);
    }

    static string Ad(int msgType, int adType, string field, int value)
    {
        // For example, Ad(0, 1, "hasAd", 1) gives
        // {"function":"receivedAdMsg","msgType":0,"adType":1,"hasAd":1}.
        return "{\"function\":\"receivedAdMsg\",\"msgType\":" + msgType + ",\"adType\":" + adType + ",\"" + field + "\":" + value + "}";
    }

    [Fact]
    public void AdsRequestsAndNativeMessagesGoThroughTheBridge()
    {
        Game.NewGame();
        SDKSupervisorDemo sdk = SDKSupervisorDemo._ins;
        bool finished = false;
        Message(Ad(0, 1, "hasAd", 1));
        Assert.True(sdk.HasScreenADS);
        // Showing uses up the loaded interstitial, so HasScreenADS drops while ADSPlaying rises
        // until a play-status message arrives.
        sdk.ShowADS(1, 3, () => finished = true);
        Assert.Equal(1, Sent("cc({\"adType\":1,\"adPlace\":3})"));
        Assert.False(sdk.HasScreenADS);
        Assert.True(sdk.ADSPlaying);
        // For this interstitial, adPlayStatus 0 ends the play and runs the callback given to
        // ShowADS.
        Message(Ad(2, 1, "adPlayStatus", 0));
        Assert.True(finished);
        Assert.False(sdk.ADSPlaying);

        sdk.FBDataUnlock(3);
        sdk.FBDataLevel(4);
        sdk.UnlockForADS("5");
        sdk.RemoveADS();
        // FBDataUnlock sends its level as a JSON number, while FBDataLevel sends it as a string.
        Assert.Equal(1, Sent("hh({\"type\":\"unlock\",\"level\":3})"));
        Assert.Equal(1, Sent("hh({\"type\":\"level\",\"level\":\"4\"})"));
        Assert.Equal(1, Sent("ff(5)"));
        Assert.Equal(1, Sent("dd({\"adType\":0})"));
        Game.NoExceptions();
    }

    [Fact]
    public void LoadMessagesSetTheFlagOfTheirAdTypeOnly()
    {
        Game.NewGame();
        SDKSupervisorDemo sdk = SDKSupervisorDemo._ins;
        Func<bool>[] flags = { () => sdk.HasBanner, () => sdk.HasScreenADS, () => sdk.HasVideoADS };
        // adType 0, 1 and 2 map to HasBanner, HasScreenADS and HasVideoADS in turn. hasAd 2 sets
        // only that flag, and hasAd 0 clears it again.
        for (int type = 0; type < 3; type++)
        {
            Message(Ad(0, type, "hasAd", 2));
            for (int other = 0; other < 3; other++)
            {
                Assert.Equal(other == type, flags[other]());
            }
            Message(Ad(0, type, "hasAd", 0));
            Assert.False(flags[type]());
        }
        // An adType outside 0 to 2 sets no flag.
        Message(Ad(0, 7, "hasAd", 1));
        Assert.False(sdk.HasBanner || sdk.HasScreenADS || sdk.HasVideoADS);
        Game.NoExceptions();
    }

    [Fact]
    public void RewardAndPlayEndMessagesRunTheCallbackOnlyWhenTheyShould()
    {
        Game.NewGame();
        SDKSupervisorDemo sdk = SDKSupervisorDemo._ins;
        int rewards = 0;
        sdk.ShowADS(2, 1, () => rewards++);
        // reward 0 neither pays nor ends the play.
        Message(Ad(1, 2, "reward", 0));
        Assert.Equal(0, rewards);
        Assert.True(sdk.ADSPlaying);
        // A message under a function name nobody registered is only logged.
        Message("{\"function\":\"rewardMsg\",\"msgType\":1,\"adType\":2,\"reward\":1}");
        Assert.Equal(0, rewards);
        Assert.Contains(Game.Logs, l => l.Contains("rewardMsg"));
        Message(Ad(1, 2, "reward", 1));
        Assert.Equal(1, rewards);
        Assert.False(sdk.ADSPlaying);

        sdk.ShowADS(2, 1, () => rewards++);
        // adPlayStatus 1 keeps the video playing. The 0 that follows ends it without running the
        // callback, so for a video only a reward of 1 pays.
        Message(Ad(2, 2, "adPlayStatus", 1));
        Assert.True(sdk.ADSPlaying);
        Message(Ad(2, 2, "adPlayStatus", 0));
        Assert.False(sdk.ADSPlaying);
        Assert.Equal(1, rewards);
        Game.NoExceptions();
    }

    [Fact]
    public void AnInterstitialNeedsALoadedAdAndThenWaitsOutTheCoolDown()
    {
        Game.NewGame();
        SDKSupervisorDemo sdk = SDKSupervisorDemo._ins;
        string call = "cc({\"adType\":1,\"adPlace\":0})";
        sdk.ShowADS(1, 0);
        // No load message has come yet, so nothing is sent.
        Assert.Equal(0, Sent(call));
        Message(Ad(0, 1, "hasAd", 1));
        sdk.ShowADS(1, 0);
        Message(Ad(0, 1, "hasAd", 1));
        sdk.ShowADS(1, 0);
        // Of the two shows after loads, only the first is sent, because the second falls inside
        // the cool-down.
        Assert.Equal(1, Sent(call));
        Game.Run(28f);
        sdk.ShowADS(1, 0);
        Assert.Equal(1, Sent(call));
        // After 28 seconds the cool-down still holds, and after 30 in all the next show is sent.
        // The wait is therefore over 28 and at most 30 seconds.
        Game.Run(2f);
        sdk.ShowADS(1, 0);
        Assert.Equal(2, Sent(call));
        Game.NoExceptions();
    }

    [Fact]
    public void RemovedAdsStopBannersAndInterstitialsButNotVideos()
    {
        Game.NewGame();
        SDKSupervisorDemo sdk = SDKSupervisorDemo._ins;
        Message(Ad(0, 0, "hasAd", 1));
        Message(Ad(0, 1, "hasAd", 1));
        GameDataUtils.removeAds = true;
        try
        {
            sdk.ShowADS(0, 2);
            sdk.ShowADS(1, 2);
            sdk.ShowADS(2, 2);
        }
        finally
        {
            // The flag is reset in finally because it is static game data that later tests also
            // read.
            GameDataUtils.removeAds = false;
        }
        Assert.Equal(0, Sent("cc({\"adType\":0,\"adPlace\":2})") + Sent("cc({\"adType\":1,\"adPlace\":2})"));
        Assert.Equal(1, Sent("cc({\"adType\":2,\"adPlace\":2})"));
        // The refused shows leave the loaded banner and interstitial in place.
        Assert.True(sdk.HasBanner && sdk.HasScreenADS);
        Game.NoExceptions();
    }

    [Fact]
    public void AnalyticsKeepTheFirstPlayDayCountDaysAndSendNoDesignEventsWhileTheCheckRefuses()
    {
        Game.NewGame();
        string today = DateTime.Now.ToString("yyyyMMdd");
        Assert.Equal(today, PlayerPrefs.GetString("birthDay"));
        Assert.Equal("", PlayerPrefs.GetString("CurrentDay"));
        Assert.Contains("GameAnalytics: SetCustomDimension01 newPlayer", Game.Logs);
        // While ComPare returns false, neither a GameAnalytics Initialize line nor any Umeng line
        // is logged.
        Assert.False(EndGame.ComPare());
        Assert.DoesNotContain(Game.Logs, l => l == "GameAnalytics: Initialize" || l.StartsWith("Umeng:"));

        Game.Logs.Clear();
        SDKSupervisorDemo.GADesignEvent("LevelUp", "2");
        SDKSupervisorDemo.GADesignEvent("NoSuchKey");
        SDKSupervisorDemo.GADesignEvent_NoKey("Shop:buy");
        Assert.Empty(Game.Logs);
        SDKSupervisorDemo.GADesignEvent("Player:Level", 2f);
        // Of the design-event calls above, only the overload with a float value reached the log.
        Assert.Equal(new[] { "GameAnalytics: NewDesignEvent Player:Level 2" }, Game.Logs);

        // Moving birthDay three days back and restarting turns the player old and writes today
        // into CurrentDay.
        PlayerPrefs.SetString("birthDay", DateTime.Now.AddDays(-3).ToString("yyyyMMdd"));
        Game.Start();
        Assert.Equal(today, PlayerPrefs.GetString("CurrentDay"));
        Assert.Contains("GameAnalytics: SetCustomDimension01 oldPlayer", Game.Logs);
        Game.NoExceptions();
    }

    /// <summary>
    /// At 0 days back nothing is written. At 1 through 7 days back today's date is written, and at
    /// 8 CurrentDay stays empty.
    /// </summary>
    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    [InlineData(7, true)]
    [InlineData(8, false)]
    public void TheDayCountIsWrittenFromTheSecondToTheEighthDay(int daysAgo, bool written)
    {
        Game.NewPlayer();
        EngineHost.Reset();
        PlayerPrefs.SetString("birthDay", DateTime.Now.AddDays(-daysAgo).ToString("yyyyMMdd"));
        Game.Start();
        Assert.Equal(written ? DateTime.Now.ToString("yyyyMMdd") : "", PlayerPrefs.GetString("CurrentDay"));
        Assert.Contains("GameAnalytics: SetCustomDimension01 " + (daysAgo == 0 ? "newPlayer" : "oldPlayer"), Game.Logs);
        Game.NoExceptions();
    }
}
