/*
 * Plays whole rounds through TestGame: devices are marked joined in MainMenu's static table, the
 * Arena scene runs, and Sink forces players below the death zone. Each test then checks who is
 * locked out, which scene follows and what Arena.winner holds.
 */
using SFML.Graphics;
using SFML.System;
using SoftBodyPhysics;
using Xunit;

public class ArenaTests
{
    /// <summary>
    /// The devices are set before the Arena loads, and 0.3 s of running lets its players appear in
    /// allGameObjects.
    /// </summary>
    private static List<Player> StartRound(params string[] devices)
    {
        TestGame.Load("MainMenu");
        foreach (string device in devices)
            MainMenu.AllJoinedInputDevices[device] = true;
        TestGame.Load("Arena");
        TestGame.RunFor(0.3f);
        return TestGame.Current.allGameObjects.OfType<Player>().ToList();
    }

    /// <summary>
    /// Pushes a player down step by step, within the reach its body repairs, until it is below
    /// the death zone.
    /// </summary>
    private static void Sink(Player player)
    {
        while (player.Collider.ShapeCenter.Y < 1600)
        {
            // Every point moves by the same 100, so the body shifts without deforming, and a
            // physics step follows each shift.
            foreach (PointMass pm in player.Collider.Shape)
                pm.Position += new Vector2f(0, 100);
            TestGame.Current.FixedUpdate();
        }
    }

    [Fact]
    public void LastPlayerAboveTheDeathZoneWins()
    {
        List<Player> players = StartRound("ArrowKeys", "Controller1");
        Assert.Equal(new[] { Player.PlayerInput.ArrowKeys, Player.PlayerInput.Controller1 },
            players.Select(p => p.playerInput));
        // During the countdown each player's own device sprite hangs above it.
        foreach (Player player in players)
        {
            Texture device = AssetManager.Instance.GetTexture($"{player.playerInput}_NotJoined");
            // Single also fails if no sprite, or more than one, uses that device's texture.
            Sprite indicator = TestGame.Current.foreground.OfType<Sprite>().Single(s => s.Texture == device);
            Assert.Equal(player.Collider.ShapeCenter.X, indicator.Position.X);
        }

        // The rest of the 3-2-1 countdown.
        TestGame.RunFor(1.3f);
        Sink(players[1]);
        TestGame.RunFor(0.1f);
        Assert.Equal(Player.PlayerInput.Locked, players[1].playerInput);
        Assert.IsType<Podium>(TestGame.Current);
        Assert.Equal(Player.PlayerInput.ArrowKeys, Arena.winner);
    }

    [Fact]
    public void RoundWithNobodyLeftHasNoWinnerAfterOneThatHad()
    {
        // A stale winner from an earlier round, which the empty round must overwrite with Locked.
        Arena.winner = Player.PlayerInput.WASD;
        List<Player> players = StartRound("WASD", "ArrowKeys");
        TestGame.RunFor(1.3f);
        Sink(players[0]);
        Sink(players[1]);
        TestGame.RunFor(0.1f);
        Assert.Equal(Player.PlayerInput.Locked, Arena.winner);
        Assert.IsType<MainMenu>(TestGame.Current);
    }
}
