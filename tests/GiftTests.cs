/*
 * Exercises the gift chest from the main menu through host commands, checking its timer text, the
 * sounds logged on the effects source, the saved prefs and the money counter. The first test
 * follows one opening from the click to the saved total. The second back-dates the last opening to
 * check the cooldown display in English and Korean, and how it ends.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GiftTests
{
    /// <summary>
    /// Reads whichever live object named GiftTimer is found first, whether in the gift scene or
    /// back in the menu.
    /// </summary>
    static string Timer => Host.Find<Text>("GiftTimer").text;

    static int Played(string clip) => AudioController.instance.SFX_AudioScource.played.Count(c => c.name == clip);

    [Fact]
    public void TheChestOpensItsCoinsFlyToTheCounterAndTheTotalIsSaved()
    {
        Host.Menu();
        PlayerPrefs.SetInt("Money", 10);
        Host.Run("click Gift", "wait 1.5");
        GiftManager gift = Host.Find<GiftManager>("GiftManager");
        Assert.True(gift.giftButton.interactable);
        Assert.Equal("", Timer);
        // The tick counts read before and after the click bracket the saved LastGiftOpen, which
        // must be a DateTime.Now tick count.
        long before = DateTime.Now.Ticks;
        Host.Run("click Gift");
        Assert.InRange(long.Parse(PlayerPrefs.GetString("LastGiftOpen")), before, DateTime.Now.Ticks);
        Assert.False(gift.backButton.activeSelf);
        Assert.Equal("Start", Assert.Single(gift.animator.triggers));
        Assert.True(gift._particleSystem.isPlaying);
        Assert.Equal(1, Played("gift_rise"));
        Host.Run("wait 1.9");
        Assert.True(gift.giftButton.interactable);
        Host.Run("wait 0.2");
        Assert.False(gift.giftButton.interactable);
        Assert.Equal(1, Played("gift_result"));
        Assert.Matches("^1m 3[89]s$", Timer);
        Assert.Equal("10", Host.Find<Text>("Money").text);
        // The counter rises by 100 within 2.5 s with 50 coin_up sounds, while the saved Money
        // changes only 1.6 s later.
        Host.Run("wait 2.5");
        Assert.Equal("110", Host.Find<Text>("Money").text);
        Assert.Equal(50, Played("coin_up"));
        Assert.Equal(10, PlayerPrefs.GetInt("Money"));
        Assert.False(gift.backButton.activeSelf);
        Host.Run("wait 1.6");
        Assert.Equal(110, PlayerPrefs.GetInt("Money"));
        Assert.True(gift.backButton.activeSelf);
        Assert.Contains("no active button", Host.Run("click Gift"));
    }

    [Theory]
    [InlineData(false, "^1m [789]s$", "Money!")]
    [InlineData(true, "^1분 [789]초$", "선물받아랑")]
    public void WhileTheCooldownRunsBothTimersCountDownAndTheChestComesBackAfter(bool korean, string left, string ready)
    {
        Host.Menu();
        GameController.instance.korean = korean;
        Host.Run("wait 0.1");
        Assert.Equal(ready, Timer);
        PlayerPrefs.SetString("LastGiftOpen", (DateTime.Now.Ticks - 30500 * TimeSpan.TicksPerMillisecond).ToString());
        Host.Run("click Gift", "wait 1.5");
        GiftManager gift = Host.Find<GiftManager>("GiftManager");
        Assert.False(gift.giftButton.interactable);
        Assert.Matches(left, Timer);
        // 30000 ms is below the 30.5 s that the back-dating already counts, so the next tick finds
        // the chest ready.
        gift.msToWait = 30000;
        Host.Run("wait 0.1");
        Assert.True(gift.giftButton.interactable);
        Assert.Equal("", Timer);
        Host.Run("click Back", "wait 1.5");
        // The menu's timer still shows the old cooldown, so msToWait set on the gift scene's
        // manager does not reach it.
        Assert.Equal(0, Host.Scene);
        Assert.Matches(left, Timer);
    }
}
