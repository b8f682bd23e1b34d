/*
 * Skin tests open the skin scene with seeded coins and owned keys, then drive the roulette and the
 * page scroller. Roll fixes Random beforehand so that each draw gives a known result. Ownership
 * lives in string PlayerPrefs keys of the form rank + "Skin" + number, read as "true" or "False".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SkinTests
{
    /// <summary>
    /// Seeds the coins, marks each given key as owned, then opens the skin scene and returns its
    /// manager.
    /// </summary>
    static SkinManager Skins(int money, params string[] owned)
    {
        Host.Menu();
        PlayerPrefs.SetInt("Money", money);
        foreach (string key in owned)
        {
            PlayerPrefs.SetString(key, "true");
        }
        Host.Run("click Skins", "wait 1.5");
        return SkinManager.instance;
    }

    /// <summary>
    /// Seeds Random so that its next calls of Range(min, max) give these values.
    /// </summary>
    static void Roll(int min, int max, params int[] values)
    {
        // Tries seeds 0 to 9998 and keeps the first one whose next calls of Range(min, max) match
        // every value in order. If none matches, First throws.
        Random.InitState(Enumerable.Range(0, 9999).First(n => { Random.InitState(n); return values.All(v => Random.Range(min, max) == v); }));
    }

    [Fact]
    public void TurnTakes300CoinsShowsTheGlowThenTheNewSkin()
    {
        SkinManager s = Skins(400);
        GameController.instance.korean = true;
        Host.Run("click Draw", "wait 0.5");
        // A roll of 10 out of 0–99 lands in the Common rank.
        Roll(0, 100, 10);
        Host.Run("click Turn", "wait 1.5");
        // 400 coins minus one 300-coin turn leaves 100; the second turn below is refused for lack
        // of coins.
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        Assert.True(s.touchCommon.activeSelf);
        Assert.False(s.rulletTurnButton.activeSelf || s.backButton.activeSelf || s.moneyPanel.activeSelf || s.resultButton.activeSelf);
        Host.Run("wait 1.5");
        Assert.True(s.backButton.activeSelf && s.resultButton.activeInHierarchy && s.resultNewImage.enabled);
        SkinData d = s.skinDatas.Single(x => x.newImage.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString(d.rating + "Skin" + d.skinNumber));
        Assert.Contains("ResultName: " + d.koreanName, Host.Run("show"));
        Assert.Same(d.image.sprite, s.resultImage.sprite);
        Host.Run("click Result", "click Draw", "wait 0.5", "click Turn");
        Assert.True(s.rulletTurnButton.activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void TheRollPicksTheRankAndOnlyASkinStoredFalseBecomesNew()
    {
        SkinManager s = Skins(0);
        // Only the exact string "False" counts as unowned, so "True" gives no new skin.
        PlayerPrefs.SetString("LegendSkin1", "True");
        Roll(1, 3, 1);
        s.GetSkin("Legend", 3);
        Assert.False(s.skinDatas[27].newImage.activeSelf || s.resultNewImage.enabled);
        PlayerPrefs.SetString("LegendSkin1", "False");
        Roll(1, 3, 1);
        s.GetSkin("Legend", 3);
        Assert.Equal("true", PlayerPrefs.GetString("LegendSkin1"));
        Assert.True(s.skinDatas[27].newImage.activeSelf && s.resultNewImage.enabled);

        // Rank bounds: 0–49 Common, 50–74 Epic, 75–89 Unique, 90–99 Legend.
        foreach ((int roll, string rank) in new[] { (49, "Common"), (50, "Epic"), (74, "Epic"), (75, "Unique"), (89, "Unique"), (90, "Legend"), (99, "Legend") })
        {
            Roll(0, 100, roll);
            s.GetRandomSkin();
            Assert.Equal(rank, s.slotRank);
        }
        PlayerPrefs.SetString("CommonSkin1", "False");
        // With the next two draws of Range(1, 14) both 1, GetSkin("Common", 0) leaves CommonSkin1
        // unchanged. Passing 3 explicitly below marks EpicSkin3 and not EpicSkin1.
        Roll(1, 14, 1, 1);
        s.GetSkin("Common", 0);
        Assert.Equal("False", PlayerPrefs.GetString("CommonSkin1"));
        s.GetSkin("Epic", 1, 3);
        Assert.Equal("true", PlayerPrefs.GetString("EpicSkin3"));
        Assert.Equal("False", PlayerPrefs.GetString("EpicSkin1"));
    }

    [Fact]
    public void TheDrawButtonsHideOnceAll29DrawableSkinsAreOwned()
    {
        // Presets 13 + 8 + 6 + 1 = 28 keys; the draw of 2 from Range(1, 3) supplies the 29th.
        string[] keys = new[] { ("Common", 13), ("Epic", 8), ("Unique", 6), ("Legend", 1) }.SelectMany(r => Enumerable.Range(1, r.Item2).Select(i => r.Item1 + "Skin" + i)).ToArray();
        SkinManager s = Skins(0, keys);
        Assert.True(s.rulletButton.activeSelf);
        Host.Run("click Draw", "wait 0.5");
        Roll(1, 3, 2);
        s.GetSkin("Legend", 3);
        Assert.False(s.rulletButton.activeSelf || s.rulletTurnButton.activeSelf);
        Host.Run("click Back", "wait 1.5", "click Skins", "wait 1.5");
        Assert.False(SkinManager.instance.rulletButton.activeSelf);
    }

    [Fact]
    public void ElevenOvenTapsArmTheHiddenDrawOnlyWhileHiddenSkin2IsFalse()
    {
        // 600 coins cover two 300-coin turns.
        SkinManager s = Skins(600);
        Host.Run("click Draw", "wait 0.5");
        Host.Run(Enumerable.Repeat("click Oven", 10).ToArray());
        Assert.False(s.hiddenOn);
        Host.Run("click Oven", "click Turn", "wait 3");
        Assert.Equal(("Hidden", "true"), (s.slotRank, PlayerPrefs.GetString("HiddenSkin2")));
        Assert.Contains("ResultName: Alien", Host.Run("show"));
        Host.Run("click Result", "click Draw", "wait 0.5");
        // With HiddenSkin2 now "true", eleven taps no longer arm the hidden draw.
        Host.Run(Enumerable.Repeat("click Oven", 11).ToArray());
        Assert.False(s.hiddenOn);
    }

    [Fact]
    public void PagesSnapShowTheSkinAndSelectStoresItForTheNextRun()
    {
        SkinManager s = Skins(0, "CommonSkin2");
        RectTransform content = (RectTransform)Host.Object("Content").transform;
        Assert.False(s.selectButton.activeSelf);
        s.skinDatas[1].ShowNewImage();
        Host.Run("click Next", "wait 1");
        // One Next moves the content to about x -1920.
        Assert.InRange(content.anchoredPosition.x, -1921, -1919);
        Assert.Contains("SkinName: Ox\nSkinRank: Common", Host.Run("show"));
        Assert.Equal(Color.green, s.skinRank.color);
        Assert.False(s.skinDatas[1].newImage.activeSelf);
        Assert.True(s.skinDatas[1].skinImageObject.localScale.x > 1.8f && s.skinDatas[0].skinImageObject.localScale.x < 1.2f);
        Host.Run("click Next", "wait 1");
        Assert.False(s.selectButton.activeSelf);
        s.scrollData.OnBeginDrag(new PointerEventData());
        s.scrollData.OnDrag(new PointerEventData());
        // While dragging, the position is left alone; on release, -2500 is 580 away from -1920 and
        // 1340 from -3840, so it snaps to the nearer -1920.
        content.anchoredPosition = new Vector2(-2500, 0);
        Host.Run("wait 0.5");
        Assert.Equal(-2500, content.anchoredPosition.x);
        s.scrollData.OnEndDrag(new PointerEventData());
        Host.Run("wait 1");
        Assert.InRange(content.anchoredPosition.x, -1921, -1919);
        Assert.True(s.selectButton.activeSelf);
        Host.Run("click Select");
        Assert.Equal("Ox", PlayerPrefs.GetString("CurrentSkin"));
        Assert.False(s.selectButton.activeSelf);
        Host.Run("click Back", "wait 1.5", "click Play", "wait 1.5");
        Assert.Equal(1, Host.Scene);
        Assert.NotNull(Host.Object("Ox(Clone)"));
    }

    [Fact]
    public void EachSlotSeedsItsKeyAndShowsOwnedSkinsInColourAndMissingOnesAsSilhouettes()
    {
        SkinManager s = Skins(0);
        SkinData rat = s.skinDatas[0], ox = s.skinDatas[1];
        Assert.Equal("False", PlayerPrefs.GetString("EpicSkin3"));
        Assert.Equal(("Rat", 1f, false), (rat.skinTextName, rat.image.color.a, rat.whiteImage.activeSelf));
        // An unowned slot shows "?", a nearly transparent image and a white silhouette.
        Assert.Equal(("?", 0.01f, true), (ox.skinTextName, ox.image.color.a, ox.whiteImage.activeSelf));
        GameController.instance.korean = true;
        s.RefreshSkin();
        Assert.Equal("쥐", rat.skinTextName);
    }

    [Fact]
    public void GiftAdAdds300CoinsAndRefreshesTheBalance()
    {
        Skins(0);
        Host.Run("click GiftAd");
        Assert.Equal(300, PlayerPrefs.GetInt("Money"));
        Assert.Contains("Money: 300", Host.Run("show"));
    }
}
