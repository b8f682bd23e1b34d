/*
 * Shop tests open scene 3 from the menu, then complete purchases through
 * UnityPurchasing.CompletePurchaseForTest. They check the credited coins, the owned badges, the
 * saved PlayerPrefs and the ad counting. Money is read both from the shown text and from what was
 * saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Objects the shop activates once a non-consumable is owned.
    /// </summary>
    static readonly string[] Badges = { "AdsMoneyDone", "NoAdsDone", "DoubleMoneyDone" };

    static void Shop()
    {
        Host.Menu();
        Host.Run("click Shop", "wait 1.5");
        Assert.Equal(3, Host.Scene);
    }

    [Fact]
    public void TheShopListsTheProductsAnswersAPressUnpaidAndCreditsAPurchaseATestCompletes()
    {
        Shop();
        // Reads the private static store controller by reflection, so the products' registered
        // types can be checked.
        var store = (IStoreController)typeof(Purchaser).GetField("storeController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Assert.All("money_660 money_1380 money_3000 money_7000 money_15000 no_ads ads_money double_money".Split(' '),
            id => Assert.Equal(id.StartsWith("money") ? ProductType.Consumable : ProductType.NonConsumable, store.products.WithID(id).definition.type));
        // A press on its own credits nothing; only a completed purchase adds the 600 coins.
        Host.Run("click money_660");
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
        UnityPurchasing.CompletePurchaseForTest("money_660");
        Assert.Contains("Money: 600", Host.Run("show"));
    }

    [Theory]
    [InlineData("money_1380", 2160, "")]
    [InlineData("money_3000", 7800, "")]
    [InlineData("money_7000", 16800, "")]
    [InlineData("money_15000", 27000, "")]
    [InlineData("no_ads", 0, "Noads NoAdsDone")]
    [InlineData("ads_money", 3600, "Noads Noads+money AdsMoneyDone NoAdsDone")]
    [InlineData("double_money", 0, "double_money DoubleMoneyDone")]
    public void EachProductCreditsItsRewardSavedWithTheShopRefreshed(string id, int money, string granted)
    {
        Shop();
        UnityPurchasing.CompletePurchaseForTest(id);
        // For example, 2160 formats as "2,160" and 0 as "0".
        Assert.Contains("Money: " + money.ToString("###,##0") + "\n", Host.Run("show"));
        Assert.All(Badges, b => Assert.Equal(granted.Contains(b), Host.Object(b).activeSelf));
        PlayerPrefs.FilePath = PlayerPrefs.FilePath; // read back what was saved
        Assert.Equal(money, PlayerPrefs.GetInt("Money"));
        // Splits into whole keys, because the substring "Noads" would otherwise also match inside
        // "Noads+money".
        Assert.All(new[] { "Noads", "Noads+money", "double_money" }, k => Assert.Equal(granted.Split(' ').Contains(k) ? 1 : 0, PlayerPrefs.GetInt(k)));
    }

    [Fact]
    public void ForgedAndForeignReceiptsCreditNothing()
    {
        Shop();
        // A receipt with the wrong key and one made for another app both credit nothing.
        UnityPurchasing.CompletePurchaseForTest("ads_money", key: new byte[32]);
        UnityPurchasing.CompletePurchaseForTest("ads_money", "com.other.game");
        Assert.Contains("Money: 0\n", Host.Run("show"));
        Assert.All(Badges, b => Assert.False(Host.Object(b).activeSelf));
        Assert.Equal(0, PlayerPrefs.GetInt("Money") + PlayerPrefs.GetInt("Noads") + PlayerPrefs.GetInt("Noads+money") + PlayerPrefs.GetInt("double_money"));
    }

    [Fact]
    public void RestoreAsksTheStoreOnlyOnApplePlatforms()
    {
        Shop();
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        // Redirects standard error so the restore log can be read, and puts it back in finally
        // together with the platform.
        Console.SetError(log);
        try
        {
            Host.Run("click Restore");
            Assert.DoesNotContain("RestorePurchases", log.ToString());
            foreach (RuntimePlatform apple in new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.OSXPlayer })
            {
                log.GetStringBuilder().Clear();
                Application.platform = apple;
                Host.Run("click Restore");
                Assert.Contains("RestorePurchases continuing: True", log.ToString());
            }
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
            Console.SetError(error);
        }
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void TheInterstitialCountCarriesAcrossRunsSoElevenDeathsShowTheAdButNoneWithNoads(int noads)
    {
        Host.Menu();
        PlayerPrefs.SetInt("Noads", noads);
        Advertisement.shown.Clear();
        Host.Run("click Play");
        for (int death = 0; death < 11; death++)
        {
            Host.Run("wait 4", death % 2 == 0 ? "click Retry" : "click Home");
            if (death % 2 == 1)
            {
                Host.Run("wait 1.5", "click Play");
            }
        }
        // The first Play plus eleven replays, each by Retry or by Home then Play, give 12.
        Assert.Equal(12, PlayerPrefs.GetInt("PlayCount"));
        Assert.Equal(noads == 0, Advertisement.shown.Contains("video"));
    }

    [Fact]
    public void TheAdWaitsForTheCountToPassADrawOf4To9ThenCountsAgain()
    {
        Host.Menu();
        UnityAdsHelper ads = GameController.instance.GetComponent<UnityAdsHelper>();
        Advertisement.shown.Clear();
        UnityEngine.Random.InitState(3);
        // Range excludes its maximum, so this threshold falls between 4 and 9.
        int draw = UnityEngine.Random.Range(4, 10);
        for (int i = 0; i < draw; i++)
        {
            ads.AdsCountUp();
        }
        // Reseeding before each call makes ShowDefaultAd draw the same threshold; a count equal to
        // it shows nothing, and one more shows the ad.
        UnityEngine.Random.InitState(3);
        ads.ShowDefaultAd();
        Assert.Empty(Advertisement.shown);
        UnityEngine.Random.InitState(3);
        ads.ShowDefaultAd();
        Assert.Single(Advertisement.shown);
        for (int i = 0; i < 5; i++)
        {
            ads.ShowDefaultAd(); // counts 0 to 4 pass no draw
        }
        Assert.Single(Advertisement.shown);
    }
}
