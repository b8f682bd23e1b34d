/*
 * Drives a launched game through scripted host commands and checks the touch-explode tutorial's
 * page counter, pause flag and time scale, along with player power and live trigger blocks. Each
 * test launches first, then steps pages with the shared OK-tap-wait helper.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static TutorialTouchExplode Tutorial() => Host.Find<TutorialTouchExplode>("TutorialTouchExplode");

    /// <summary>
    /// A first launch, on the tutorial's first page.
    /// </summary>
    static TutorialTouchExplode Launch()
    {
        Host.Launch();
        Host.Run("wait 0.5");
        return Tutorial();
    }

    /// <summary>
    /// OK, then a tap left of the ball, then three seconds.
    /// </summary>
    static void Page() => Host.Run("click OK", "tap 860 540", "wait 3");

    [Fact]
    public void TheTutorialRunsThroughItsPagesAndTriggerBlocksToTheMainMenu()
    {
        TutorialTouchExplode tutorial = Launch();
        // Each pass checks the current page while time is frozen, then steps once. Thirteen passes
        // end on page 13.
        for (int page = 0; page < 13; page++)
        {
            Assert.Equal(page, tutorial.currentPage);
            Assert.True(tutorial.tutorials[page].activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(page >= 6, tutorial.skillButton.activeSelf);
            Assert.True(PlayManager.instance.skill_Enable || (page != 4 && page != 5 && page != 10));
            Assert.True(Player.instance.power == 0 || (page != 7 && page != 8));
            // Pages 0 to 6 expect two live trigger blocks, and pages 7 to 12 expect one.
            Assert.Equal(page > 6 ? 1 : 2, Engine.LiveObjects.Count(go => go.name == "TriggerBlock"));
            Page();
        }
        Assert.Equal(13, tutorial.currentPage);
        Assert.DoesNotContain(Engine.LiveObjects, go => go.name == "TriggerBlock");
        // One step past page 13 should leave scene 0 loaded with time running again.
        Page();
        Assert.Equal(0, Host.Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void APageFreezesTimeUntilItsTapAndTapsAreBlockedDuringItsDelay()
    {
        TutorialTouchExplode tutorial = Launch();
        Vector3 start = Player.instance.transform.position;
        Host.Run("tap 860 540", "wait 1");
        Assert.Equal(start, Player.instance.transform.position);
        Assert.Equal(0, Player.instance.power);
        Assert.Equal(0, tutorial.currentPage);
        // Within 0.4 seconds of the tap, the counter has moved on but isStop still holds and time
        // runs.
        Host.Run("click OK", "tap 860 540", "wait 0.4");
        Assert.Equal(1, tutorial.currentPage);
        Assert.True(tutorial.isStop);
        Assert.Equal(1, Time.timeScale);
        float power = Player.instance.power;
        // A tap during that delay may lower power by at most one.
        Host.Run("tap 860 540");
        Assert.InRange(Player.instance.power, power - 1, power);
        Host.Run("wait 0.5");
        Assert.False(tutorial.isStop);
        Assert.Equal(0, Time.timeScale);
        Assert.True(tutorial.tutorials[1].activeSelf);
    }
}
