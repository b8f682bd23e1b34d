/*
 * Scene-flow tests cover the first launch and GameController's covered scene moves. Host.Launch
 * returns a save path, and passing it back starts a later launch on the same saved prefs. A move
 * raises papapanel and enables the canvas raycaster at once, switches scene between 0.45 and 0.55
 * s, turns the raycaster off by 1.05 s and drops the panel by 1.35 s, all with the same
 * GameController instance.
 */
using System;
using UnityEngine;
using Xunit;

public class SceneMoveTests
{
    [Fact]
    public void FirstLaunchSeedsTheDefaultsAndOpensTheTutorialThenLaterLaunchesStayOnTheMenu()
    {
        string path = Host.Launch();
        Host.Run("wait 1");
        Assert.Equal(4, Host.Scene);
        Assert.Equal("Rat", PlayerPrefs.GetString("CurrentSkin"));
        Assert.Equal(5, PlayerPrefs.GetInt("RadiusLineCount"));
        // The default of -1 shows that PlayCount was actually written as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("PlayCount", -1));
        Assert.Single(Engine.LiveObjects, go => go.name == "GameController(Clone)");
        Host.Launch(path);
        Assert.Contains("scene 0\nNumber: Number:5", Host.Run("show"));
    }

    [Theory]
    [InlineData(0, "MainScene")]
    [InlineData(1, "GameStart")]
    [InlineData(2, "SkinScene")]
    [InlineData(3, "ShopScene")]
    [InlineData(4, "TutorialScene")]
    [InlineData(5, "GiftScene")]
    public void EachMoveCoversTheScreenLoadsItsSceneAndUncovers(int scene, string move)
    {
        Host.Menu();
        GameController game = GameController.instance;
        // Calls the public move method named by the case, through reflection.
        typeof(GameController).GetMethod(move).Invoke(game, null);
        Assert.True(game.papapanel.activeSelf);
        Assert.True(game.canvasRaycaster.enabled);
        Host.Run("wait 0.45");
        Assert.Equal(0, Host.Scene);
        Host.Run("wait 0.1");
        Assert.Equal(scene, Host.Scene);
        Host.Run("wait 0.5");
        Assert.False(game.canvasRaycaster.enabled);
        Assert.True(game.papapanel.activeSelf);
        Host.Run("wait 0.3");
        Assert.False(game.canvasRaycaster.enabled);
        Assert.False(game.papapanel.activeSelf);
        Assert.Same(game, GameController.instance);
        // The tutorial is checked further: its commands print nothing, and a tap advances it to
        // page 1.
        if (scene == 4)
        {
            // The tutorial's first page stops time; the cover lifts on the unscaled clock.
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("", Host.Run("click OK", "tap 860 540", "wait 3"));
            Assert.Equal(1, Host.Find<TutorialTouchExplode>("TutorialTouchExplode").currentPage);
        }
    }

    [Fact]
    public void ASecondRequestMidMoveIsIgnoredAndGameStartCountsAPlayWithTheInGameMusicUntilHome()
    {
        Host.Menu();
        // The second Play during the move reports "covered", and the Shop request below is also
        // dropped, so the game scene still loads.
        Assert.Contains("covered", Host.Run("click Play", "click Play"));
        GameController.instance.ShopScene();
        Host.Run("wait 1.5");
        Assert.Equal(1, Host.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayCount"));
        Assert.Equal("ingame_bgm", AudioController.instance.BGM_AudioScource.clip.name);
        Assert.True(AudioController.instance.BGM_AudioScource.isPlaying);
        Host.Run("wait 3", "click Home", "wait 1");
        Assert.Equal("main_bgm", AudioController.instance.BGM_AudioScource.clip.name);
        Assert.True(AudioController.instance.BGM_AudioScource.isPlaying);
    }
}
