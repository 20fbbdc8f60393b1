/*
 * Tests that a player's soft body moves only for its own input device and can jump only after
 * touching another body. Each test starts the shared game and empties the collision manager's
 * soft-body list, before and after, so no bodies carry over from other tests. Step holds a key
 * just while Update reads input, then releases it before the fixed step applies the motion.
 */
using SFML.Graphics;
using SFML.System;
using SoftBodyPhysics;
using Xunit;

public class PlayerTests : IDisposable
{
    public PlayerTests()
    {
        TestGame.Start();
        SoftBodyCollisionManager.Instance.allSoftbodies.Clear();
    }

    public void Dispose() => SoftBodyCollisionManager.Instance.allSoftbodies.Clear();

    private static Player NewPlayer(Player.PlayerInput input)
    {
        return new Player(input, Color.Red, new Vector2f(0, 0), 8, 50, 0.4f, 50f, 3f);
    }

    /// <summary>
    /// Holds the key while the player reads its input, then lets it take one fixed step.
    /// </summary>
    private static void Step(Player player, string key)
    {
        try
        {
            TestGame.Xdo($"keydown {key}");
            player.Update();
        }
        finally
        {
            // Released in finally so a key never stays held on the shared display if Update
            // throws.
            TestGame.Xdo($"keyup {key}");
        }
        player.FixedUpdate();
    }

    [Theory]
    [InlineData(Player.PlayerInput.WASD, "d", 3)]
    [InlineData(Player.PlayerInput.ArrowKeys, "Left", -3)]
    [InlineData(Player.PlayerInput.ArrowKeys, "d", 0)]
    [InlineData(Player.PlayerInput.Locked, "d", 0)]
    public void EachDeviceMovesOnlyItsOwnPlayer(Player.PlayerInput input, string key, float velocityX)
    {
        Player player = NewPlayer(input);
        Step(player, key);
        // Every point mass must carry the same X velocity: +3 for WASD's d, −3 for the arrow keys'
        // Left, and 0 for another device's key or a Locked player.
        Assert.All(player.Collider.Shape, pm => Assert.Equal(velocityX, pm.Velocity.X));
    }

    [Fact]
    public void JumpsOnlyOffABodyItTouched()
    {
        TestGame.Load("PlayerScene");
        Player player = NewPlayer(Player.PlayerInput.ArrowKeys);
        SoftBody floor = new SoftBody(new[]
        {
            new PointMass(new Vector2f(-300, 300), 0), new PointMass(new Vector2f(300, 300), 0),
            new PointMass(new Vector2f(300, 500), 0), new PointMass(new Vector2f(-300, 500), 0)
        }, Color.White, 0);
        // In the order Arena adds its objects.
        TestGame.Current.allGameObjects.AddRange(floor.Shape);
        TestGame.Current.allGameObjects.Add(floor);
        TestGame.Current.allGameObjects.AddRange(player.Collider.Shape);
        TestGame.Current.allGameObjects.Add(player.Collider);
        TestGame.Current.allGameObjects.Add(player);
        try
        {
            TestGame.Xdo("keydown Up");
            TestGame.RunFor(0.15f);
            // With Y growing downward, holding Up before any contact lets the player fall from 0,
            // so it cannot jump in mid-air.
            Assert.True(player.Collider.ShapeCenter.Y > 0);

            TestGame.Xdo("keyup Up");
            TestGame.RunFor(1);
            float resting = player.Collider.ShapeCenter.Y;
            // The body settles just above the floor's top edge at 300.
            Assert.InRange(resting, 200, 300);

            TestGame.Xdo("keydown Up");
            TestGame.RunFor(0.25f);
            // Once it has touched the floor, holding Up lifts it more than 100 units.
            Assert.True(player.Collider.ShapeCenter.Y < resting - 100);
        }
        finally
        {
            TestGame.Xdo("keyup Up");
        }
    }
}
