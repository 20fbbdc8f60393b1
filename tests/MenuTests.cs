/*
 * Holds real keys through xdotool and checks that devices join, and that the Arena waits for two
 * devices held together.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void TwoDevicesHeldTwoSecondsLoadTheArena()
    {
        TestGame.Load("MainMenu");
        try
        {
            TestGame.Xdo("keydown w");
            TestGame.RunFor(0.2f);
            Assert.True(MainMenu.AllJoinedInputDevices["WASD"]);
            Assert.False(MainMenu.AllJoinedInputDevices["ArrowKeys"]);

            TestGame.Xdo("keydown Left");
            TestGame.RunFor(1.5f);
            // Releasing one device restarts the full two seconds.
            TestGame.Xdo("keyup Left");
            TestGame.RunFor(0.2f);
            TestGame.Xdo("keydown Left");
            // The returned time counts from the second press; its 1.9 to 2.6 s range excludes the
            // 0.5 s left before the release.
            float held = TestGame.RunUntil(() => TestGame.Current is Arena, 4);
            Assert.InRange(held, 1.9f, 2.6f);
        }
        finally
        {
            TestGame.Xdo("keyup w Left");
        }
    }
}
