/*
 * Play-mode tests drive a running game through Host. Host.Play starts a run, optionally with
 * seeded PlayerPrefs pairs. Host.Run executes script commands such as tap, wait, click and show,
 * and returns their text output. Host.Hold moves the ball to a point, and the score, zone and
 * death checks rely on this. Each test then reads the live singletons and PlayerPrefs to check
 * charge, scoring, coins, skill, section generation, checkpoints, death, revive, pause, radius
 * line and floating text, and every asserted value holds only at the moment reached by the
 * preceding waits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    /// <summary>
    /// Expression-bodied, so each access reads the current instance rather than one captured when
    /// the class loaded.
    /// </summary>
    static Player Ball => Player.instance;
    static PlayManager Play => PlayManager.instance;

    /// <summary>
    /// Clip names in the order the source played them, so .Last() is the most recent sound.
    /// </summary>
    static string[] Played(AudioSource source) => source.played.Select(c => c.name).ToArray();

    /// <summary>
    /// Power rises by 20 per accepted tap from 0 and then drains back. The score text and
    /// Play.score keep the furthest distance reached rather than the current one.
    /// </summary>
    [Fact]
    public void ATapPushesTheBallAwaySpendsChargeAndTheScoreFollowsTheBall()
    {
        Host.Play();
        Assert.Equal("Rat(Clone)", Ball.name);
        Host.Run("tap 860 540");
        Assert.Equal(20, Ball.power, 0);
        Host.Run("wait 0.05");
        Assert.Equal(8, Ball.rgbd2D.velocity.x, 1);
        Assert.Equal(0, Ball.rgbd2D.velocity.y, 1);
        Assert.Contains(Engine.LiveObjects, go => go.name == "Explosion(Clone)");
        Assert.Equal("explode_touch", Played(AudioController.instance.SFX_AudioScource).Last());
        // The bar shows power out of 100; just after the first tap that is a little under 20 / 100
        // = 0.2, because drain has already started.
        Assert.Equal(Ball.power / 100, Host.Find<Image>("PowerBar").fillAmount, 3);
        float drained = Ball.power;
        Host.Run("wait 0.5");
        // Over 0.5 s the drain removes 10, which is about 20 per second.
        Assert.Equal(drained - 10, Ball.power, 0);
        Host.Hold(new Vector2(1234.5f, 0));
        Host.Run("wait 0.05");
        // A hold at x 1234.5 is shown in whole units with a group separator.
        Assert.Equal("1,234", Host.Find<Text>("Score").text);
        Host.Hold(Vector2.zero);
        Host.Run("wait 0.05");
        // Moving the ball back to 0 leaves the score at 1234.
        Assert.Equal(1234, Play.score);
    }

    /// <summary>
    /// Charge is accepted while below 100 and refused at the cap, and the warning image follows the
    /// capped state.
    /// </summary>
    [Fact]
    public void ChargeIsRefusedPastTheCapAndTheWarningFlashesWhenItIsSpent()
    {
        Host.Play();
        Ball.recovering = false;
        Ball.power = 80;
        // At 80 another tap still fits, and it brings the power to exactly 100.
        Assert.True(Ball.CheckPower());
        Host.Run("tap 860 540");
        Assert.Equal(100, Ball.power);
        Assert.False(Ball.CheckPower());
        Assert.False(Ball.UsePowerOnce());
        // The refused tap adds no second push, so a second later the horizontal speed is still the
        // 8 from the accepted one.
        Host.Run("tap 860 540", "wait 1");
        Assert.Equal(8, Ball.rgbd2D.velocity.x, 1);
        Image warning = Host.Find<Image>("Warning");
        Assert.True(warning.enabled);
        Assert.True(ScreenWarning.instance.warning);
        // Taking 150 from 100 stops at 0 instead of going negative, and the warning clears within
        // one short wait.
        Ball.DecreasePower(150);
        Assert.Equal(0, Ball.power);
        Host.Run("wait 0.05");
        Assert.False(warning.enabled);
        // While paused, a tap is refused even with no power spent.
        Play.GamePause();
        Assert.False(Ball.UsePowerOnce());
    }

    /// <summary>
    /// The double_money pref doubles a coin from 3 to 6.
    /// </summary>
    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 6)]
    public void ACoinAddsToTheLiveMoneyAndDisappears(int doubled, int worth)
    {
        Host.Play(("double_money", doubled));
        GameObject coin = StageGenerator.instance.stageList[1].GetComponentsInChildren<ConsumeItem>()[0].gameObject;
        Host.Hold(coin.transform.position);
        Host.Run("wait 0.05");
        // A destroyed Unity object compares as false, so this checks that the coin was removed.
        Assert.False(coin);
        Assert.Equal(worth.ToString(), Host.Find<Text>("LiveMoney").text);
        Assert.Equal("coin_up", Played(AudioController.instance.SFX_AudioScource).Last());
    }

    /// <summary>
    /// The skill first becomes available 2.1 s into the run. After 0.55 s of use its cooldown image
    /// is about 0.55 / 2 ≈ 0.275 full, which lies inside the asserted 0.25–0.3.
    /// </summary>
    [Fact]
    public void TheSkillSpinsInPlaceThenSlamsDownAndCoolsDownForTwoSeconds()
    {
        Host.Play();
        Host.Run("wait 2.1");
        Assert.True(Play.skill_Enable);
        Host.Run("click Skill", "wait 0.25");
        Assert.True(Ball.skillDuring);
        Assert.Equal(-40, Ball.rotateSpeed);
        Assert.Equal(-0.15f, Ball.transform.position.y, 2);
        Assert.False(Play.skill_Enable);
        Host.Run("wait 0.3");
        Assert.Equal(-20, Ball.rgbd2D.velocity.y, 1);
        Assert.InRange(Play.skill_Image.fillAmount, 0.25f, 0.3f);
        Host.Hold(Vector2.zero);
        Ball.skillDuring = false;
        // A press during the cooldown is ignored even once skillDuring is cleared by hand.
        Host.Run("click Skill");
        Assert.False(Ball.skillDuring);
        // 0.25 + 0.3 + 1.5 = 2.05 s after the press, so the two-second cooldown has ended.
        Host.Run("wait 1.5");
        Assert.True(Play.skill_Enable);
        // While paused, a press leaves the skill unused and still enabled.
        Host.Run("click Pause", "click Skill");
        Assert.True(Play.skill_Enable);
    }

    [Fact]
    public void SectionsJoinEndToStartFromTheirBandsAndTheOldestGo()
    {
        Host.Play();
        StageGenerator stages = StageGenerator.instance;
        Assert.Equal(Prefabs.MaxStage, stages.stageList.Count);
        GameObject oldest = stages.stageList[0];
        for (int i = 0; i < 30; i++)
        {
            // Thirty advances of updateAmount each; the extra wait lets the removed sections be
            // destroyed before the checks.
            stages.UpdateStage(stages.updateAmount);
        }
        Host.Run("wait 0.02");
        Assert.False(oldest);
        Assert.Equal(Prefabs.MaxStage, stages.stageList.Count);
        Assert.Equal(Prefabs.MaxStage + 30 * stages.updateAmount, stages.currentIndex);
        int easier = 0;
        for (int i = 1; i < stages.stageList.Count; i++)
        {
            MapInfo last = stages.stageList[i - 1].GetComponent<MapInfo>();
            MapInfo next = stages.stageList[i].GetComponent<MapInfo>();
            // Each section's start point must meet the previous section's end point in 2D.
            Assert.Equal((Vector2)last.endPoint.position, (Vector2)next.startPoint.position);
            Assert.NotEqual(last.name, next.name);
            // Skips a five-character prefix and the seven-character "(Clone)" suffix to get the
            // section number, then divides by 5. For example, 23 gives band 4.
            int band = int.Parse(next.name.Substring(5, next.name.Length - 12)) / 5;
            Assert.InRange(band, 4, 5);
            easier += band == 4 ? 1 : 0;
        }
        // Neighbours differ, and at most two of the sections come from the easier band 4.
        Assert.True(easier <= 2);
    }

    [Fact]
    public void EnteringASectionRecordsTheCheckpointAndSetsTheZoom()
    {
        Host.Play();
        for (int section = 1; section <= 2; section++)
        {
            // The expected zoom is 1.333333 for a default-scale zone, otherwise the zone's own
            // cameraScale.
            EnterZone zone = StageGenerator.instance.stageList[section].GetComponentsInChildren<EnterZone>()[0];
            float zoom = zone.defaultScale ? 1.333333f : zone.cameraScale;
            Play.score = section * Prefabs.StageLength;
            // Half a unit past the section start is enough to enter its zone.
            Host.Hold(new Vector2(Play.score + 0.5f, 0));
            Host.Run("wait 0.05");
            Assert.False(zone);
            Assert.Equal(section, StageGenerator.instance.playerIndex);
            Assert.Equal(Play.score, Play.saveScore);
            Assert.Equal(zoom, Play.saveCameraScale);
            Host.Run("wait 1");
            Assert.Equal(zoom, CameraManager.instance.transform.localScale.x, 1);
        }
    }

    /// <summary>
    /// Holding the ball at y -8 ends the run; x chooses where, as the checkpoint test needs.
    /// </summary>
    static void Kill(float x = 5)
    {
        Host.Hold(new Vector2(x, -8));
        Host.Run("wait 0.05");
    }

    /// <summary>
    /// The best score of 5 is beaten by the run's 7 and shows the new-record image; 50 is kept and
    /// the plain score image is shown.
    /// </summary>
    [Theory]
    [InlineData(5, true)]
    [InlineData(50, false)]
    public void AThornKillsAndTheResultsShowTheScoresAndSaveTheCoins(int best, bool record)
    {
        Host.Play(("Money", 100), ("BestScore", best));
        Play.gotMoney = 12;
        Play.score = 7;
        Kill();
        Assert.True(Ball.die);
        Assert.Same(Ball.deadSprite, Ball.playerSprite.sprite);
        Assert.False(Ball.rgbd2D.simulated);
        Assert.Equal(0.8f, CameraManager.instance.camera_scale);
        // The results panel is still hidden 1.4 s after death and is up by 1.6 s.
        Host.Run("wait 1.4");
        Assert.False(Play.DiePanel.activeSelf);
        Host.Run("wait 0.2");
        Assert.Equal(record, Play.newImage.activeSelf);
        Assert.Equal(!record, Play.scoreImage.activeSelf);
        // Reassigning the file path reads back what was saved, so the coins and best score are
        // checked as stored.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        // The 100 coins seeded plus the 12 earned this run give 112.
        Assert.Equal(112, PlayerPrefs.GetInt("Money"));
        Assert.Equal(record ? 7 : best, PlayerPrefs.GetInt("BestScore"));
        string shown = Host.Run("show");
        Assert.Contains("EndScore: 7\n", shown);
        Assert.Contains("BestScore: " + (record ? 7 : best) + "\n", shown);
        Assert.Contains("EarnMoney: 12\nTotalMoney: 112\n", shown);
    }

    /// <summary>
    /// Case by case, with a best of 1000: at 4 plays there is no offer; at 5 plays a score of 851
    /// is offered but 1000 is not; a score of 800 fails at 50 plays and passes at 51; at difficulty
    /// 5 even a score of 100 is offered.
    /// </summary>
    [Theory]
    [InlineData(4, 900, 0, false)]
    [InlineData(5, 1000, 0, false)]
    [InlineData(5, 851, 0, true)]
    [InlineData(50, 800, 0, false)]
    [InlineData(51, 800, 0, true)]
    [InlineData(200, 100, 5, true)]
    public void AReviveIsOfferedOnlyByItsRules(int plays, int score, int difficulty, bool offered)
    {
        Host.Play(("BestScore", 1000));
        PlayerPrefs.SetInt("PlayCount", plays);
        StageGenerator.instance.difficult = difficulty;
        Play.score = score;
        // Fixes the random state, so any draw the offer makes is the same on every run.
        UnityEngine.Random.InitState(1);
        Kill();
        Host.Run("wait 1.5");
        Assert.Equal(offered, Play.revivePanel.activeSelf);
        Assert.Equal(!offered, Play.DiePanel.activeSelf);
    }

    /// <summary>
    /// Unpressed, the panel beats four times, stays up at 1.6 + 3.9 s and is gone 0.2 s later.
    /// Either way the 3 run coins are credited once, giving 903.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnOfferedReviveBeatsTheHeartAndIsGivenUpOnceAfterFourSecondsOrByItsButton(bool pressed)
    {
        Host.Play(("BestScore", 1000), ("PlayCount", 9), ("Money", 900));
        Play.score = 900;
        Play.gotMoney = 3;
        Kill();
        Host.Run("wait 1.6");
        Assert.Contains("ReviveScore: 900 / 1,000", Host.Run("show"));
        Assert.False(AudioController.instance.BGM_AudioScource.isPlaying);
        if (pressed)
        {
            Host.Run("click GiveUp");
        }
        else
        {
            Host.Run("wait 3.9");
            Assert.Equal(4, Played(AudioController.instance.SFX_AudioScource).Count(c => c == "heart_beat"));
            Assert.True(Play.revivePanel.activeSelf);
            Host.Run("wait 0.2");
        }
        Assert.False(Play.revivePanel.activeSelf);
        Assert.True(Play.DiePanel.activeSelf);
        Host.Run("wait 4.5");
        Assert.Equal(903, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void ARunWithManyTapsEndsOnTheThorns()
    {
        // Taps every half second, up to 120 times, until the ball dies; it must die beyond section
        // 2.
        Host.Menu();
        Host.Run("click Play", "wait 1", "tap 900 440", "tap 900 440", "tap 900 440", "tap 900 440");
        for (int i = 0; i < 120 && !Ball.die; i++)
        {
            Host.Run("tap 900 440", "wait 0.5");
        }
        Assert.True(Ball.die);
        Assert.True(StageGenerator.instance.playerIndex > 2);
    }

    [Fact]
    public void TheRewardedAdRevivesTheBallAtTheCheckpointOnceARun()
    {
        Host.Play(("BestScore", 1000), ("PlayCount", 9));
        // Enters sections 1 to 4 with a score of 500, so the checkpoint holds that score and
        // section 4's zoom.
        for (int section = 1; section <= 4; section++)
        {
            Play.score = 500;
            Host.Hold(new Vector2(section * Prefabs.StageLength + 0.5f, 0));
            Host.Run("wait 0.05");
        }
        Host.Run("wait 1");
        Assert.Equal(Prefabs.MaxStage + 2, StageGenerator.instance.currentIndex);
        float zoom = Play.saveCameraScale;
        Play.score = 900;
        Kill(45);
        Host.Run("wait 1.6", "click Revive");
        Assert.Equal("rewardedVideo", UnityEngine.Advertisements.Advertisement.shown.Last());
        Assert.False(Ball.die);
        Assert.True(Ball.rgbd2D.simulated);
        // The revive puts the ball at 2 units past section 4's start and 1 unit up, and restores
        // the checkpoint score of 500 in place of the 900 reached.
        Assert.Equal(new Vector3(4 * Prefabs.StageLength + 2, 1, 0), Ball.transform.position);
        Assert.Equal(500, Play.score);
        Assert.Equal(zoom, CameraManager.instance.camera_scale);
        Assert.True(AudioController.instance.BGM_AudioScource.isPlaying);
        Host.Run("wait 4");
        Assert.False(Play.DiePanel.activeSelf);
        // A second death in the same run gets no revive offer.
        Kill(45);
        Host.Run("wait 1.6");
        Assert.False(Play.revivePanel.activeSelf);
        Assert.True(Play.DiePanel.activeSelf);
    }

    [Fact]
    public void PauseStopsTheRunAndContinueResumesIt()
    {
        Host.Play();
        Host.Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Host.Object("PausePanel").activeSelf);
        Ball.rgbd2D.velocity = new Vector2(3, 0);
        // With time stopped, a set velocity of 3 and a tap still leave the ball at x 0.
        Host.Run("tap 860 540", "wait 0.5");
        Assert.Equal(0, Ball.transform.position.x);
        Host.Run("click Continue", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Host.Object("PausePanel").activeSelf);
        // After resuming, half a second at speed 3 moves the ball about 1.5 units.
        Assert.InRange(Ball.transform.position.x, 1.4f, 1.7f);
    }

    /// <summary>
    /// With the line active, a positive count is used up by one and the active flag drops once it
    /// reaches 0. A count of -1 shows the line and changes neither value, and 0 shows nothing.
    /// </summary>
    [Theory]
    [InlineData(2, 1, 1, true)]
    [InlineData(1, 0, 0, true)]
    [InlineData(-1, 1, -1, true)]
    [InlineData(0, 0, 0, false)]
    public void AnActiveRadiusLineIsUsedAtTheStartOfARun(int count, int activeAfter, int countAfter, bool shown)
    {
        Host.Play(("RadiusLineActive", 1), ("RadiusLineCount", count));
        Assert.Equal(shown, Ball.radiusLine.activeSelf);
        Assert.Equal(activeAfter, PlayerPrefs.GetInt("RadiusLineActive"));
        Assert.Equal(countAfter, PlayerPrefs.GetInt("RadiusLineCount"));
        // Adds 3 to the stored count; for example, 1 becomes 4 and -1 becomes 2.
        GameController.instance.GiveRadiusLineCount(3);
        Assert.Equal(countAfter + 3, PlayerPrefs.GetInt("RadiusLineCount"));
    }

    [Fact]
    public void AFloatingTextRisesAboveThePointOnTheCanvasForASecond()
    {
        Host.Play();
        FloatingTextController.Initalize();
        FloatingTextController.CreateFloatingText("+3", Vector2.zero);
        Transform canvas = Host.Object("Canvas").transform;
        Transform text = canvas.GetChild(0);
        Assert.Equal("+3", text.GetComponent<Text>().text);
        // Created at the world origin, the text appears at canvas position (960, 565). It rises 25
        // units in half a second and is destroyed within 1.05 s.
        Assert.Equal(new Vector3(960, 565, 0), text.position);
        Host.Run("wait 0.5");
        Assert.Equal(590, text.position.y, 0);
        Host.Run("wait 0.55");
        Assert.False(text);
    }
}
