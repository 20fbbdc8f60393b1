/*
 * Checks soft-body physics one piece at a time: a single PointMass step, the two spring kinds, and
 * the collision manager pushing a point out of another body. SoftBody construction registers with
 * the SoftBodyCollisionManager singleton, so the constructor and Dispose empty its list.
 */
using SFML.Graphics;
using SFML.System;
using SoftBodyPhysics;
using Xunit;

public class PhysicsTests : IDisposable
{
    public PhysicsTests()
    {
        SoftBodyCollisionManager.Instance.allSoftbodies.Clear();
    }

    public void Dispose() => SoftBodyCollisionManager.Instance.allSoftbodies.Clear();

    /// <summary>
    /// Counts the collision callbacks its body triggers.
    /// </summary>
    private class Recorder : GameObject
    {
        public int touches;
        public override void OnSoftBodyColission(SoftBody other) => touches++;
    }

    /// <summary>
    /// A 100 x 100 box with its top edge on y = 0.
    /// </summary>
    private static SoftBody Box(float mass) => new SoftBody(new[]
    {
        new PointMass(new Vector2f(0, 0), mass), new PointMass(new Vector2f(100, 0), mass),
        new PointMass(new Vector2f(100, 100), mass), new PointMass(new Vector2f(0, 100), mass)
    }, Color.White);

    /// <summary>
    /// A wedge whose tip is 10 deep below the box's top edge.
    /// </summary>
    private static SoftBody Wedge(float mass) => new SoftBody(new[]
    {
        new PointMass(new Vector2f(40, -50), mass), new PointMass(new Vector2f(60, -50), mass), new PointMass(new Vector2f(50, 10), mass)
    }, Color.Red);

    [Fact]
    public void PointMassStepSnapsClampsFallsMovesThenDrags()
    {
        PointMass pm = new PointMass(new Vector2f(), 0.5f) { Velocity = new Vector2f(10, 0.3f) };
        pm.FixedUpdate();
        // Vertical 0.3 snaps to 0, the fall adds 2.5, the point moves by (10, 2.5), then drag
        // scales both parts by 0.97: 9.7 and 2.425.
        Assert.Equal(new Vector2f(10, 2.5f), pm.Position);
        Assert.Equal(9.7f, pm.Velocity.X, 4);
        Assert.Equal(2.425f, pm.Velocity.Y, 4);

        PointMass fast = new PointMass(new Vector2f(), 0) { Velocity = new Vector2f(-80, float.NaN) };
        fast.FixedUpdate();
        // A NaN velocity leaves the position unchanged.
        Assert.Equal(new Vector2f(), fast.Position);
        fast.Velocity = new Vector2f(-80, 0);
        fast.FixedUpdate();
        // Speed -80 is clamped to -50, and this massless point does not fall.
        Assert.Equal(new Vector2f(-50, 0), fast.Position);
    }

    [Fact]
    public void SpringsPullTowardTheirRest()
    {
        // A real delta time of about 20 ms, since the fixed spring's pull is scaled by it.
        TimeManager.Instance.Update();
        Thread.Sleep(20);
        TimeManager.Instance.Update();
        float dt = TimeManager.Instance.GetDeltaTime();

        PointMass held = new PointMass(new Vector2f(10, 0), 1);
        new FixedSpring(held, new Vector2f(), 1, 0).Update();
        // Stiffness 1 and 10 away from its anchor gives a velocity change of -10 times dt.
        Assert.Equal(-10 * dt, held.Velocity.X, 4);

        PointMass a = new PointMass(new Vector2f(0, 0), 1);
        PointMass b = new PointMass(new Vector2f(10, 0), 1);
        PointSpring spring = new PointSpring(a, b, 1, 0);
        b.Position = new Vector2f(20, 0);
        spring.Update();
        // Built 10 apart and pulled to 20, the spring gives the two equal masses equal and
        // opposite velocity.
        Assert.Equal(new Vector2f(0.5f, 0), a.Velocity);
        Assert.Equal(new Vector2f(-0.5f, 0), b.Velocity);

        PointMass anchor = new PointMass(new Vector2f(0, 0), 0);
        new PointSpring(anchor, b, 1, 0);
        // Creating a spring on a massless point leaves its velocity at zero.
        Assert.Equal(new Vector2f(), anchor.Velocity);
    }

    [Fact]
    public void IntrudingPointIsPushedOutAndBothOwnersAreTold()
    {
        Recorder wallOwner = new Recorder();
        Recorder wedgeOwner = new Recorder();
        SoftBody wall = Box(0);
        wall.Parent = wallOwner;
        SoftBody wedge = Wedge(0.5f);
        wedge.Parent = wedgeOwner;

        // One pass finds the wedge's tip inside the wall.
        SoftBodyCollisionManager.Instance.Update();
        // 10 deep below the top edge, pushed 11 back out through it.
        Assert.Equal(new Vector2f(50, -1), wedge.Shape[2].Position);
        // The massless wall does not move.
        Assert.Equal(new Vector2f(100, 0), wall.Shape[1].Position);
        Assert.Equal(1, wallOwner.touches);
        Assert.Equal(1, wedgeOwner.touches);

        SoftBodyCollisionManager.Instance.Update();
        // The tip now lies outside, so a second pass reports no new touch.
        Assert.Equal(1, wallOwner.touches);
    }

    [Fact]
    public void CollisionPushesThePointOutThroughItsNearestEdge()
    {
        // Both move: the tip goes out 11 and the edge gives way 11 the other way.
        SoftBody box = Box(1);
        SoftBody wedge = Wedge(0.5f);
        SoftBodyCollisionManager.Instance.Update();
        Assert.Equal(new Vector2f(50, -1), wedge.Shape[2].Position);
        Assert.Equal(new Vector2f(100, 11), box.Shape[1].Position);

        // A fixed tip stays, and the moving edge is pushed back past it.
        SoftBodyCollisionManager.Instance.allSoftbodies.Clear();
        box = Box(1);
        wedge = Wedge(0);
        SoftBodyCollisionManager.Instance.Update();
        Assert.Equal(new Vector2f(50, 10), wedge.Shape[2].Position);
        // The edge goes from 0 to 11, one past the fixed tip at 10.
        Assert.Equal(new Vector2f(0, 11), box.Shape[0].Position);

        // The nearest edge is 15 away but only 10 long; the tip leaves straight through it.
        SoftBodyCollisionManager.Instance.allSoftbodies.Clear();
        new SoftBody(new[]
        {
            new PointMass(new Vector2f(-5, 0), 0), new PointMass(new Vector2f(5, 0), 0),
            new PointMass(new Vector2f(1000, 100), 0), new PointMass(new Vector2f(-1000, 100), 0)
        }, Color.White, 0);
        SoftBody spike = new SoftBody(new[]
        {
            new PointMass(new Vector2f(-4, -40)), new PointMass(new Vector2f(8, -40)), new PointMass(new Vector2f(2, 15))
        }, Color.Red);
        SoftBodyCollisionManager.Instance.Update();
        // x stays 2 while y goes from 15 to -1, the same 1 past the edge as in the other cases.
        Assert.Equal(new Vector2f(2, -1), spike.Shape[2].Position);
    }
}
