/*
 * Checks how the puck reacts when it meets a WorldTarget or Target through OnRayEnter. The
 * constructor builds a puck with a sprite and collider, disables it so no frame moves it, and
 * shoots it with (6, 8, 0). Hit attaches each behaviour to a fresh wall, and Frames advances the
 * engine by whole 0.02 second frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ImpactTests
{
    readonly Puck puck;

    public ImpactTests()
    {
        Engine.Reset();
        GameObject go = new GameObject("puck");
        go.AddComponent<OTSprite>();
        go.AddComponent<BoxCollider>();
        puck = go.AddComponent<Puck>();
        // No physics steps: only the impact changes the puck.
        puck.enabled = false;
        puck.Shoot(new Vector3(6, 8, 0));
    }

    void Hit(PuckImpactBehavior behavior)
    {
        GameObject wall = new GameObject("wall");
        wall.AddComponent<WorldTarget>().puckBehavior = behavior;
        puck.OnRayEnter(wall.AddComponent<BoxCollider>());
    }

    static void Frames(float seconds)
    {
        // The count is rounded, so 0.06 seconds runs three frames and 0.1 seconds runs five.
        for (int i = 0; i < System.Math.Round(seconds / Time.deltaTime); i++) Engine.Frame();
    }

    [Fact]
    public void PercentileScalesEachAxisAndAbsoluteReplacesTheMomentumWithXNegated()
    {
        Hit(new PuckImpactBehavior { type = ImpactModifier.percentile, x = 50, y = 25, hasImpactVector = true });
        // Half of 6 and a quarter of 8 give components of 3 and 2, and the asserted Speed is their
        // sum.
        Assert.Equal(3 + 2, puck.Speed, 3);
        Hit(new PuckImpactBehavior { type = ImpactModifier.absolute, x = 4, y = -2, hasImpactVector = true });
        puck.enabled = true;
        Frames(0.02f);
        // An absolute impact of (4, -2) becomes (-4, -2), and one frame moves the puck from the
        // origin by 0.6 times that.
        Assert.Equal(new Vector3(-4, -2, 0) * 0.6f, puck.transform.position);
    }

    [Fact]
    public void VanishHidesAndStopsThePuck()
    {
        Hit(new PuckImpactBehavior { vanish = true });
        Assert.Equal(0, puck.Speed);
        Assert.False(puck.GetComponent<Renderer>().enabled);
        Assert.False(puck.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void DelayPausesThePuckForItsMilliseconds()
    {
        Hit(new PuckImpactBehavior { delay = 100 });
        Assert.Equal(0, puck.Speed);
        // A 100 millisecond delay still holds the puck stopped after 60 milliseconds, and after
        // 120 milliseconds its speed is back, now 14.
        Frames(0.06f);
        Assert.Equal(0, puck.Speed);
        Frames(0.06f);
        Assert.Equal(14, puck.Speed, 3);
    }

    [Fact]
    public void LerpTargetMovesThePuckToLevelCoordinatesFromTheTop()
    {
        Hit(new PuckImpactBehavior { hasLerpTargetX = true, hasLerpTargetY = true, xPos = 100, yPos = 150 });
        // An x of 100 stays 100, while a y of 150 becomes 450, which agrees with y counted down
        // from the top of a 600-high screen.
        Assert.Equal(new Vector3(100, 450, 0), puck.transform.position);
        Hit(new PuckImpactBehavior { hasLerpTargetY = true, yPos = 500, posTime = 0.2f, easing = "linear" });
        // A y of 500 maps to 100. Halfway through a linear 0.2 second move from 450, the puck
        // should be near 275, which lies inside the asserted range.
        Frames(0.1f);
        Assert.InRange(puck.transform.position.y, 200, 400);
        Frames(0.2f);
        Assert.Equal(new Vector3(100, 100, 0), puck.transform.position);
    }

    [Fact]
    public void OnlyBehavioursWhosePowerAndAngleConditionsHoldScore()
    {
        GameObject sounds = new GameObject("SoundBank");
        sounds.AddComponent<AudioSource>();
        sounds.AddComponent<SoundBank>();
        ScoreBoard board = new GameObject("ScoreBoard").AddComponent<ScoreBoard>();
        board.text = board.gameObject.AddComponent<OTTextSprite>();
        // At speed 14 and about 37 degrees, the first range from 340 to 20 misses. The range from
        // 20 to 40 scores 10. A minimum power of 15 and a maximum power of 10 both fail. The range
        // from 350 to 50 wraps past 0 and scores 1, which gives 11.
        Target target = new GameObject("target").AddComponent<Target>();
        // The puck heads about 37 degrees east of north at speed 14.
        target.behaviors = new List<ConditionalBehavior> {
            Behaviour(0, 0, 340, 20, 100),
            Behaviour(0, 0, 20, 40, 10),
            Behaviour(15, 0, 0, 0, 1000),
            Behaviour(0, 10, 0, 0, 1000),
            Behaviour(0, 0, 350, 50, 1),
        };
        puck.OnRayEnter(target.gameObject.AddComponent<BoxCollider>());
        Assert.Equal(11, board.score);
    }

    static ConditionalBehavior Behaviour(float minPower, float maxPower, float minAngle, float maxAngle, int points)
    {
        return new ConditionalBehavior {
            condition = new Condition { power = new Power { min = minPower, max = maxPower }, angle = new Angle { min = minAngle, max = maxAngle } },
            points = points, sound = "none"
        };
    }
}
