/*
 * Checks each stage hazard inside a real run. A stage prefab from StageGenerator's list that holds
 * the hazard is placed at (500, 100), away from the ball held at the origin. The test then moves
 * the ball onto it, waits game time and reads velocities, angles, collider states, child counts
 * and the trigger lists that Animators keep. Hazard, Meet and Triggers are the shared steps: set
 * up, touch, count animations.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests
{
    static Player Ball => Player.instance;

    /// <summary>
    /// In a run, a copy of the first (or, with other, the second) section that holds T, far from
    /// the ball.
    /// </summary>
    static T Hazard<T>(bool other = false)
    {
        Host.Play();
        GameObject prefab = Prefabs.StageGenerator.GetComponent<StageGenerator>().stageObjects
            .Where(s => s.GetComponentsInChildren<T>().Length > 0).ElementAt(other ? 1 : 0);
        GameObject stage = UnityEngine.Object.Instantiate(prefab, new Vector3(500, 100, 0), Quaternion.identity);
        Host.Run("wait 0.05");
        return stage.GetComponentsInChildren<T>()[0];
    }

    /// <summary>
    /// The 0.05 s wait lets physics report the contact. Calling it again with an offset such as dx
    /// = 10 takes the ball off the hazard, so the next plain call is a fresh entry.
    /// </summary>
    static void Meet(Component hazard, float dx = 0)
    {
        Host.Hold(hazard.transform.position + new Vector3(dx, 0, 0));
        Host.Run("wait 0.05");
    }

    /// <summary>
    /// Needs an Animator on the same object; the count is the length of its recorded trigger list.
    /// </summary>
    static int Triggers(Component c) => c.GetComponent<Animator>().triggers.Count;

    [Fact]
    public void ACountUpBlockGivesChargeBackThenRestsUntilItRegenerates()
    {
        CountUpBlock block = Hazard<CountUpBlock>();
        Ball.power = 50;
        Ball.recovering = false;
        Meet(block);
        // A touch with the block charged takes power from 50 to 40 and spends the charge. Leaving
        // and touching again while uncharged leaves 40, and the charge is back within 2 s.
        Assert.Equal(40, Ball.power, 0);
        Assert.False(block.charge);
        Meet(block, 10);
        Meet(block);
        Assert.Equal(40, Ball.power, 0);
        Host.Run("wait 2");
        Assert.True(block.charge);
    }

    [Fact]
    public void TheBigBallIsPushedOnceAndSpinsUntilItsAngleWraps()
    {
        BigBallTrigger trigger = Hazard<BigBallTrigger>();
        Rigidbody2D body = trigger.bigBall.GetComponent<Rigidbody2D>();
        Meet(trigger);
        // Only the first touch pushes the big ball to x speed 6. The re-entry after moving off by
        // 5 leaves it there. Within 0.5 s the spin has stopped with the angle just under 360, that
        // is, a turn past 0.
        Assert.Equal(6, body.velocity.x, 1);
        Meet(trigger, 5);
        Meet(trigger);
        Assert.Equal(6, body.velocity.x, 1);
        Host.Run("wait 0.5");
        Assert.False(trigger.bigBall.rotate);
        Assert.True(body.freezeRotation);
        Assert.InRange(trigger.bigBall.transform.eulerAngles.z, 340, 360);
    }

    [Fact]
    public void BoostersAddToOrSetTheSpeedAlongTheirAngleOrTheHeadingUpToTheCap()
    {
        BoostBrick brick = Hazard<BoostBrick>();
        Host.Hold(brick.transform.position);
        Ball.rgbd2D.velocity = new Vector2(3, 4);
        Host.Run("wait 0.05");
        // Touching at (3, 4), speed 5, gives (6, 8), speed 10 along the same heading. A push of 30
        // given a position ends at (12, 16), speed 20. A push of 5 without one sets speed 5 along
        // the heading, back to (3, 4).
        Host.Near(new Vector2(6, 8), Ball.rgbd2D.velocity);
        brick.AddExplosionForce(Ball.rgbd2D, 30, brick.transform.position);
        Host.Near(new Vector2(12, 16), Ball.rgbd2D.velocity);
        brick.AddExplosionForce(Ball.rgbd2D, 5);
        Host.Near(new Vector2(3, 4), Ball.rgbd2D.velocity);
        BoostBrick fixedBrick = Hazard<BoostBrick>(true);
        Ball.rgbd2D.velocity = new Vector2(-30, 0);
        fixedBrick.AddExplosionForce(Ball.rgbd2D, 5);
        // The second brick ignores the ball's heading (-30, 0): a push of 5 gives speed 5 at 45
        // degrees, (3.5355, 3.5355). A push of 50 stops at speed 20, the same as |(12, 16)|.
        Host.Near(new Vector2(3.5355f, 3.5355f), Ball.rgbd2D.velocity);
        fixedBrick.AddExplosionForce(Ball.rgbd2D, 50);
        Host.Near(new Vector2(14.142f, 14.142f), Ball.rgbd2D.velocity);
    }

    [Fact]
    public void ACrystalSpawnerShowsARunOfAtLeastTwoOrNone()
    {
        CrystalSpawner spawner = Hazard<CrystalSpawner>();
        int runs = 0;
        for (int seed = 0; seed < 20; seed++)
        {
            // Hiding every crystal first means only this call's choice is seen, and InitState
            // makes each seed give the same choice on every run.
            foreach (GameObject c in spawner.crystals)
            {
                c.SetActive(false);
            }
            Random.InitState(seed);
            spawner.SpawnCrystal();
            int[] shown = Enumerable.Range(0, 5).Where(i => spawner.crystals[i].activeSelf).ToArray();
            // A run must be adjacent indices: shown {1, 2, 3} passes because 3 - 1 = 2 = length -
            // 1. Seeds 0 to 19 must give between 6 and 18 runs, so both outcomes occur.
            Assert.True(shown.Length == 0 || (shown.Length >= 2 && shown[^1] - shown[0] == shown.Length - 1));
            runs += shown.Length > 0 ? 1 : 0;
        }
        Assert.InRange(runs, 6, 18);
    }

    [Fact]
    public void AnExplodePadPushesThePlayerOnceAwayWeakerWithDistance()
    {
        Explode pad = Hazard<Explode>();
        Meet(pad, 0.9f);
        // Touching 0.9 to the right of the pad pushes only along +x, by 0.155. A push of 10 with
        // radius 4 gives 0.1 at distance 2 and nothing at distance 4, the radius.
        Assert.Equal(0.155f, Ball.rgbd2D.velocity.x, 3);
        Assert.Equal(0, Ball.rgbd2D.velocity.y, 3);
        foreach (float distance in new[] { 2f, 4f })
        {
            Host.Hold(pad.transform.position + new Vector3(distance, 0, 0));
            Explode.AddExplosionForce(Ball.rgbd2D, 10, pad.transform.position, 4);
            Host.Run("wait 0.05");
            Assert.Equal(distance == 2 ? 0.1f : 0f, Ball.rgbd2D.velocity.x, 3);
        }
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void AHitAnimationPlaysOnThePlayerAndDeletesWhenSet(bool other, bool deleted)
    {
        HitAnimation hit = Hazard<HitAnimation>(other);
        Meet(hit);
        Assert.Equal("Start", hit.animator.triggers.Single());
        Host.Run("wait 0.9");
        // The bool test is Unity's object check, which turns false once the object is destroyed.
        // The first section's animation removes itself between 0.9 s and 1.1 s after the touch,
        // and the second's stays.
        Assert.True(hit);
        Host.Run("wait 0.2");
        Assert.Equal(deleted, !hit);
    }

    [Fact]
    public void KnifeSweepsFireEachChildInTurnOnceOrInReversedBursts()
    {
        Animator[] knives = Hazard<KnifeController>().GetComponentsInChildren<Animator>();
        // In the first controller the children fire one each in order: the first at once, the
        // second by 0.2 s, the third by 2.2 s. The second controller starts from the last child,
        // and by 2.1 s every child has fired twice.
        Assert.Equal(new[] { 1, 0, 0 }, knives.Select(Triggers));
        Host.Run("wait 0.2");
        Assert.Equal(new[] { 1, 1, 0 }, knives.Select(Triggers));
        Host.Run("wait 2");
        Assert.Equal(new[] { 1, 1, 1 }, knives.Select(Triggers));
        knives = Hazard<KnifeController>(true).GetComponentsInChildren<Animator>();
        Host.Run("wait 0.5");
        Assert.Equal(new[] { 0, 0, 1 }, knives.Select(Triggers));
        Host.Run("wait 1.6");
        Assert.Equal(new[] { 2, 2, 2 }, knives.Select(Triggers));
        Host.Run("wait 0.5");
        Assert.Equal(new[] { 2, 2, 3 }, knives.Select(Triggers));
    }

    [Fact]
    public void AMovingHazardKeepsItsSpeedAlongItsAngleOrHeadingSpinsAndGoes()
    {
        MoveTerrian move = Hazard<MoveTerrian>();
        Rigidbody2D body = move.GetComponent<Rigidbody2D>();
        Host.Near(new Vector2(-2, 0), body.velocity);
        move = Hazard<MoveTerrian>(true);
        body = move.GetComponent<Rigidbody2D>();
        float angle = move.transform.eulerAngles.z;
        Host.Run("wait 1");
        // The first mover runs at (-2, 0) from the start. The second is heading (0, 2) after 1 s
        // and has turned 244 to 256 degrees; adding 360 before % keeps that difference positive
        // across the wrap. It is destroyed between 4.8 s and 5 s.
        Host.Near(new Vector2(0, 2), body.velocity);
        Assert.InRange((move.transform.eulerAngles.z - angle + 360) % 360, 244, 256);
        Host.Run("wait 3.8");
        Assert.True(move);
        Host.Run("wait 0.2");
        Assert.False(move);
    }

    [Fact]
    public void APipeSweepOpensEachMatchingColliderForItsTime()
    {
        TriggerTimeController[] pipes = Hazard<PipeController>().GetComponentsInChildren<TriggerTimeController>();
        bool[] Open() => pipes.Select(p => p.col.enabled).ToArray();
        // Each pipe's collider is open only for its own window: the first at 0.25 s and shut by
        // 0.75 s, the second at 1.05 s, the third at 1.65 s. The first fires again by 3.15 s. The
        // second controller begins with its third pipe.
        Assert.Equal(new[] { false, false, false }, Open());
        Host.Run("wait 0.25");
        Assert.Equal(new[] { true, false, false }, Open());
        Host.Run("wait 0.5");
        Assert.Equal(new[] { false, false, false }, Open());
        Host.Run("wait 0.3");
        Assert.Equal(new[] { false, true, false }, Open());
        Host.Run("wait 0.6");
        Assert.Equal(new[] { false, false, true }, Open());
        Assert.Equal(new[] { 1, 1, 1 }, pipes.Select(Triggers));
        Host.Run("wait 1.5");
        Assert.Equal(new[] { 2, 1, 1 }, pipes.Select(Triggers));
        pipes = Hazard<PipeController>(true).GetComponentsInChildren<TriggerTimeController>();
        Assert.Equal(new[] { 0, 0, 1 }, pipes.Select(Triggers));
    }

    [Fact]
    public void SpawnersSpawnEveryDelayTheRandomOneAtConsecutivePointsNeverFromTheSameStart()
    {
        TerrianSpawner spawner = Hazard<TerrianSpawner>();
        // The fixed spawner makes one child at once and a second after 2.05 s.
        Assert.Equal(1, spawner.transform.childCount);
        Host.Run("wait 2.05");
        Assert.Equal(2, spawner.transform.childCount);
        TerrianRandomSpawner random = Hazard<TerrianRandomSpawner>();
        int[] before = new int[5];
        int previous = -1;
        for (int spawn = 0; spawn < 6; spawn++)
        {
            // Every 2.1 s round exactly two adjacent points out of five gain a child, and the
            // lower one differs from the previous round's. previous starts at -1 so the first
            // round always passes.
            int[] now = random.positions.Select(p => p.childCount).ToArray();
            int[] filled = Enumerable.Range(0, 5).Where(i => now[i] > before[i]).ToArray();
            Assert.Equal(2, filled.Length);
            Assert.Equal(filled[0] + 1, filled[1]);
            Assert.NotEqual(previous, filled[0]);
            previous = filled[0];
            before = now;
            Host.Run("wait 2.1");
        }
    }

    [Fact]
    public void ARotatingTriggerTurnsTowardItsAngleAtSixtyDegreesASecondAfterItsDelay()
    {
        TerrianTrigger trigger = Hazard<TerrianTrigger>();
        Meet(trigger);
        Host.Run("wait 0.4");
        // Still at 0 degrees 0.45 s after the touch. 20 to 35 degrees at 0.95 s means turning at
        // 60 degrees a second began roughly 0.37 to 0.62 s after contact, and it holds at 90 by
        // 2.95 s.
        Assert.Equal(0, trigger.ttr.transform.eulerAngles.z);
        Host.Run("wait 0.5");
        Assert.InRange(trigger.ttr.transform.eulerAngles.z, 20, 35);
        Host.Run("wait 2");
        Assert.Equal(90, trigger.ttr.transform.eulerAngles.z, 0);
    }
}
