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
        Assert.All(player.Collider.Shape, pm => Assert.Equal(velocityX, pm.Velocity.X));
    }

    [Fact]
    public void JumpsOnlyOffABodyItTouched()
    {
        Player player = NewPlayer(Player.PlayerInput.ArrowKeys);
        Step(player, "Up");
        Assert.All(player.Collider.Shape, pm => Assert.Equal(0, pm.Velocity.Y));

        // The ring's lowest point, (0, 50), lies inside this floor.
        new SoftBody(new[]
        {
            new PointMass(new Vector2f(-100, 40), 0), new PointMass(new Vector2f(100, 40), 0),
            new PointMass(new Vector2f(100, 200), 0), new PointMass(new Vector2f(-100, 200), 0)
        }, Color.White, 0);
        SoftBodyCollisionManager.Instance.Update();
        Step(player, "Up");
        Assert.All(player.Collider.Shape, pm => Assert.Equal(-50, pm.Velocity.Y));

        // The touch is used up by that step.
        foreach (PointMass pm in player.Collider.Shape)
            pm.Velocity = new Vector2f();
        Step(player, "Up");
        Assert.All(player.Collider.Shape, pm => Assert.Equal(0, pm.Velocity.Y));
    }
}
