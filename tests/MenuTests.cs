/*
 * Checks the main menu after a second launch. Covered are the saved values shown, the radius line
 * toggle with its text, sprite, size and pulse, the Korean texts, the logo sounds and sliding
 * strips, the options panel fade, the hidden-skin taps, clearing data, and the volume sliders and
 * mutes. Results are read through MainUIController, the host's show output, the prefs and the
 * AudioMixer's stored parameters.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static MainUIController Ui => MainUIController.instance;

    [Fact]
    public void TheMenuShowsTheSavesAndTheRadiusLineTogglesWithItsPulse()
    {
        Host.Menu();
        PlayerPrefs.SetInt("Money", 1234567);
        // The refresh makes the new Money value show, with thousands separators, without a new
        // launch.
        Ui.RefreshScene();
        string shown = Host.Run("show");
        Assert.Contains("Money: 1,234,567", shown);
        Assert.Contains("Number: Number:5", shown);
        Assert.Contains("Use: INACTIVE", shown);
        // The English button text is 40 points off and 45 on; in Korean it is 45 off and 50 on.
        Assert.Equal(40, Ui.useText.fontSize);
        Host.Run("click RadiusLine");
        Assert.Equal(1, PlayerPrefs.GetInt("RadiusLineActive"));
        Assert.Equal("ACTIVE", Ui.useText.text);
        Assert.Equal(45, Ui.useText.fontSize);
        Assert.Same(Ui.activeImage, Ui.useImage.sprite);
        Color before = Ui.radiusImage.color;
        Host.Run("wait 0.25");
        // While on, the radius image's colour changes within 0.25 s. Turning it off leaves alpha 0
        // and the pulse stopped.
        Assert.NotEqual(before, Ui.radiusImage.color);
        Host.Run("click RadiusLine");
        Assert.Equal(0, PlayerPrefs.GetInt("RadiusLineActive"));
        Assert.Equal("INACTIVE", Ui.useText.text);
        Assert.Same(Ui.inactiveImage, Ui.useImage.sprite);
        Assert.Equal(0, Ui.radiusImage.color.a);
        Assert.False(Ui.imagePulse);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(-1, 1)]
    public void TheRadiusLineTurnsOnOnlyWhileLinesAreLeft(int count, int active)
    {
        Host.Menu();
        PlayerPrefs.SetInt("RadiusLineCount", count);
        Host.Run("click RadiusLine");
        // A count of 0 keeps the line off, while -1 still lets it turn on.
        Assert.Equal(active, PlayerPrefs.GetInt("RadiusLineActive"));
        Assert.Equal(active == 1, Ui.imagePulse);
    }

    [Fact]
    public void TheKoreanToggleShowsTheKoreanTextsAndSizes()
    {
        Host.Menu();
        Host.Run("click Options", "click Korean", "click Skins", "wait 1.5");
        Assert.Contains("SkinName: 쥐", Host.Run("show"));
        Host.Run("click Back", "wait 1");
        Assert.Contains("Number: 개수:5", Host.Run("show"));
        Assert.Equal("사용하기", Ui.useText.text);
        Assert.Equal(45, Ui.useText.fontSize);
        Host.Run("click RadiusLine");
        Assert.Equal("사용중", Ui.useText.text);
        Assert.Equal(50, Ui.useText.fontSize);
    }

    [Fact]
    public void TheLogoPlaysItsTwoClipsAndTheStripsSlideAndWrap()
    {
        Host.Menu();
        var played = AudioController.instance.SFX_AudioScource.played;
        // The first logo clip is the last sound at the menu's arrival, and the second follows
        // within 0.3 s.
        Assert.Equal("logo_1", played[^1].name);
        Host.Run("wait 0.3");
        Assert.Equal("logo_2", played[^1].name);
        RectTransform strip = (RectTransform)Host.Object("Pattern1").transform;
        float x = strip.anchoredPosition.x;
        Host.Run("wait 0.1");
        // The strip moves 18 units, 6 * 3, in 0.1 s. Placed at 1372, the next step carries it past
        // its wrap point, and it lands exactly at -1373.
        Assert.Equal(x + 6 * 3, strip.anchoredPosition.x, 3);
        strip.anchoredPosition = new Vector2(1372, 0);
        Host.Run("wait 0.02");
        Assert.Equal(-1373, strip.anchoredPosition.x);
    }

    [Fact]
    public void OptionsFadeInAndOutAndToggleVisibleShowsAndHides()
    {
        Host.Menu();
        GameObject panel = Host.Object("OptionsPanel");
        Host.Run("click Options");
        Assert.True(panel.activeSelf);
        Image slider = Host.Find<Image>("BgmButton");
        Assert.True(slider.color.a < 0.1f);
        // Opening fades the button from alpha under 0.1 to over 0.9 within 0.4 s. Closing clears
        // panelActive at once but leaves the panel active until its fade-out ends. ToggleVisible
        // flips it with no fade.
        Host.Run("wait 0.4");
        Assert.True(slider.color.a > 0.9f);
        Host.Run("click Options");
        Assert.False(panel.GetComponent<PanelInfo>().panelActive);
        Assert.True(panel.activeSelf);
        Host.Run("wait 0.4");
        Assert.False(panel.activeSelf);
        GameController.instance.ToggleVisible(panel);
        Assert.True(panel.activeSelf);
        GameController.instance.ToggleVisible(panel);
        Assert.False(panel.activeSelf);
    }

    [Theory]
    [InlineData("False", 11, "true")]
    [InlineData("False", 10, "False")]
    [InlineData(null, 11, "")]
    public void ElevenLogoTapsUnlockTheFirstHiddenSkinOnlyFromFalse(string stored, int taps, string after)
    {
        Host.Menu();
        if (stored != null)
        {
            PlayerPrefs.SetString("HiddenSkin1", stored);
        }
        for (int i = 0; i < taps; i++)
        {
            Host.Run("click Logo");
        }
        // Only the exact stored "False" becomes "true", and only on the eleventh tap. With nothing
        // stored, GetString gives "" both before and after.
        Assert.Equal(after, PlayerPrefs.GetString("HiddenSkin1"));
    }

    [Fact]
    public void ClearDataMakesTheNextLaunchSeedTheDefaultsAndOpenTheTutorial()
    {
        Host.Menu();
        PlayerPrefs.SetInt("Money", 900);
        // Money 900 is saved to the file before clearing, so the relaunch shows that ClearData
        // removed it from disk too.
        PlayerPrefs.Save();
        Host.Run("click Options", "wait 0.4", "click ClearData");
        PlayerPrefs.Save();
        Host.Launch(PlayerPrefs.FilePath);
        Host.Run("wait 0.5");
        Assert.Equal(4, Host.Scene);
        // The -1 default proves Money was written again as 0 rather than left missing. Build index
        // 4 is where the fresh launch lands.
        Assert.Equal(0, PlayerPrefs.GetInt("Money", -1));
        Assert.Equal("Rat", PlayerPrefs.GetString("CurrentSkin"));
    }

    [Fact]
    public void SlidersStoreAndSendTheirVolumesAndMuteRestoresThem()
    {
        Host.Menu();
        AudioMixer mixer = Host.Find<OptionManager>("OptionManager").mixer;
        Host.Run("click Options", "wait 0.4", "slide BgmSlider -20", "slide SfxSlider -30");
        Assert.Equal(-20, PlayerPrefs.GetFloat("bgm_volume"));
        Assert.Equal(-30, PlayerPrefs.GetFloat("sfx_volume"));
        Assert.True(mixer.GetFloat("SFX", out float sfx) && sfx == -30);
        Host.Run("click BgmButton");
        // Muting sends -80 to the mixer and stores toggle 0. Unmuting restores the slider's -20
        // rather than a fixed level.
        Assert.True(mixer.GetFloat("BGM", out float bgm) && bgm == -80);
        Assert.Equal(0, PlayerPrefs.GetInt("bgm_volume_toggle"));
        Assert.Equal("bgm_off", Host.Find<Image>("BgmButton").sprite.name);
        Host.Run("click BgmButton");
        Assert.True(mixer.GetFloat("BGM", out bgm) && bgm == -20);
        Assert.Equal(1, PlayerPrefs.GetInt("bgm_volume_toggle"));
        Assert.Equal("bgm_on", Host.Find<Image>("BgmButton").sprite.name);
    }

    [Theory]
    [InlineData(1, -20f, "sfx_on")]
    [InlineData(0, -80f, "sfx_off")]
    public void SavedVolumesAndMutesApplyAtStart(int toggle, float level, string sprite)
    {
        Host.Menu();
        PlayerPrefs.SetFloat("sfx_volume", -20);
        PlayerPrefs.SetInt("sfx_volume_toggle", toggle);
        PlayerPrefs.Save();
        Host.Launch(PlayerPrefs.FilePath);
        Host.Run("wait 0.1");
        OptionManager options = Host.Find<OptionManager>("OptionManager");
        Assert.Equal(-20, options.SfxSlider.value);
        // At launch the slider takes the saved -20. The mixer gets -20 when unmuted or -80 when
        // muted, and the button sprite follows the toggle.
        Assert.True(options.mixer.GetFloat("SFX", out float sfx) && sfx == level);
        Assert.Equal(sprite, options.sfxButton.image.sprite.name);
    }
}
