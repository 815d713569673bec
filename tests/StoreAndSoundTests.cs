/*
 * These tests reach Purchaser through GameController's instance and MSoundManager through its
 * static calls. They read the results from callback answers, from Game.Logs and from the
 * AudioSource components on the EazySoundManager object. A purchase starts with DoIapPurchase,
 * which answers 0 when the store declines. A later ProcessPurchase for a paid product calls the
 * same callback with 1 and logs both an Umeng pay line and an hh call with the price. Sounds must
 * be registered by name before they play, and the global volumes set by the switches are found in
 * PlayerPrefs after a restart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonWorkFlow.SoundManager;
using Hellmade.Sound;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreAndSoundTests
{
    [Fact]
    public void TheStoreStartsWithSevenProductsAnswersUnpaidAndCannotRestore()
    {
        Game.NewGame();
        Purchaser purchaser = GameController._instance.m_Purchaser;
        // There is one entry for each product id, and the loop below buys ids 0 to 6.
        Assert.Equal(7, purchaser.DayPrices.Count);
        List<int> answers = new List<int>();
        for (int id = 0; id < 7; id++)
        {
            purchaser.DoIapPurchase(id, answers.Add);
        }
        // Every decline is answered before DoIapPurchase returns, so the list is full right after
        // the loop.
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0 }, answers);
        // Counting distinct lines shows that each id declined a different product whose name
        // starts with cr.
        Assert.Equal(7, new HashSet<string>(Game.Logs.FindAll(l => l.StartsWith("Store: purchase of cr.") && l.EndsWith(" declined"))).Count);

        bool restored = false;
        // Restoring is refused on Android and the callback never runs.
        purchaser.RestorePurchases(() => restored = true);
        Assert.False(restored);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Game.Logs);
        Game.NoExceptions();
    }

    [Fact]
    public void APaidPurchaseAnswersOneAndIsReported()
    {
        Game.NewGame();
        Purchaser purchaser = GameController._instance.m_Purchaser;
        List<int> answers = new List<int>();
        // Id 2 is declined first and answers 0. The paid purchase built next then answers the same
        // callback with 1.
        purchaser.DoIapPurchase(2, answers.Add);
        // Only the tests can build a paid purchase: the store stand-in never answers paid.
        PurchaseEventArgs paid = new PurchaseEventArgs(new Product(new ProductDefinition("cr.gold.600", ProductType.Consumable)));
        // The report's JSON keeps a decimal point on a device that writes a decimal comma.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(PurchaseProcessingResult.Complete, purchaser.ProcessPurchase(paid));
            // The expected price is the float 19.99 widened to double and written in the current
            // German culture, so this log line carries a decimal comma.
            Assert.Contains("Umeng: Pay " + (double)19.99f + " 22 1", Game.Logs);
        }
        finally
        {
            // The culture is restored in finally because CurrentCulture is shared with whatever
            // runs next on this thread.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }
        Assert.Equal(new[] { 0, 1 }, answers);
        // The hh JSON still writes 19.99 with a point, although the culture was German when it was
        // sent.
        Assert.Contains(Game.Logs, l => l.StartsWith("AndroidJava Call ") && l.EndsWith(".hh({\"type\":\"purchase\",\"price\":19.99,\"status\":1})"));
        Game.NoExceptions();
    }

    [Fact]
    public void SoundsPlayByNameMusicLoopsAndVolumesAreSwitchedAndKept()
    {
        Game.NewGame();
        // Before any volume is saved, sound is on, as it plays.
        Assert.True(MSoundManager.isAllVolumeOn());
        AudioClip hit = new AudioClip { name = "t16_hit" };
        AudioClip tap = new AudioClip { name = "t16_tap" };
        AudioClip bgm = new AudioClip { name = "t16_bgm" };
        MSoundManager.AddSoundDemoAudioData("t16_hit", hit);
        MSoundManager.AddSoundDemoAudioData("t16_tap", tap);
        MSoundManager.AddSoundDemoAudioData("t16_bgm", bgm);
        MSoundManager.PlaySound("t16_hit");
        MSoundManager.PlayUISound("t16_tap", 0.5f);
        MSoundManager.PlayMusic("t16_bgm");
        // An unregistered name plays nothing, and its name shows up in the log, as checked below.
        MSoundManager.PlaySound("t16_none");
        AudioSource[] sources = Game.Object("EazySoundManager").GetComponents<AudioSource>();
        // Each registered clip ends up on exactly one source.
        Assert.Equal(3, Array.FindAll(sources, s => s.clip == hit || s.clip == tap || s.clip == bgm).Length);
        AudioSource sound = Array.Find(sources, s => s.clip == hit);
        AudioSource music = Array.Find(sources, s => s.clip == bgm);
        Assert.True(sound.isPlaying && !sound.loop);
        // PlaySound does not loop, but PlayMusic does.
        Assert.True(music.isPlaying && music.loop);
        // The second argument of PlayUISound becomes that source's volume.
        Assert.Equal(0.5f, Array.Find(sources, s => s.clip == tap).volume);
        Assert.Contains(Game.Logs, l => l.Contains("t16_none"));

        try
        {
            // Stopping sets all three global volumes to 0, which isAllVolumeOn then reports as
            // off.
            MSoundManager.StopAllSound();
            Assert.Equal(new[] { 0f, 0f, 0f }, new[] { EazySoundManager.GlobalVolume, EazySoundManager.GlobalMusicVolume, EazySoundManager.GlobalSoundsVolume });
            Assert.False(MSoundManager.isAllVolumeOn());
            MSoundManager.OpenAllSound();
            Assert.Equal(new[] { 1f, 1f, 1f }, new[] { EazySoundManager.GlobalVolume, EazySoundManager.GlobalMusicVolume, EazySoundManager.GlobalSoundsVolume });
            Assert.True(MSoundManager.isAllVolumeOn());
            // These switches change only the music and sound volumes, and the global volume stays
            // at 1.
            MSoundManager.SwitchBGM(0.5f);
            MSoundManager.SwitchSound(0.25f);
            Assert.Equal(0.5f, EazySoundManager.GlobalMusicVolume);
            Assert.Equal(0.25f, EazySoundManager.GlobalSoundsVolume);
            // After the restart, PlayerPrefs holds the three volumes, and 0.5 and 0.25 still count
            // as on.
            Game.Start();
            Assert.Equal(new[] { 1f, 0.5f, 0.25f }, new[] { PlayerPrefs.GetFloat("GlobalVolume"), PlayerPrefs.GetFloat("GlobalBGM"), PlayerPrefs.GetFloat("GlobalSound") });
            Assert.True(MSoundManager.isAllVolumeOn());
        }
        finally
        {
            // Reopening in finally leaves every volume at 1 for later tests.
            MSoundManager.OpenAllSound();
        }
        Game.NoExceptions();
    }
}
