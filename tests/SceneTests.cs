/*
 * Checks scene flow: a podium with a winner stays up until space is held about a second, then
 * returns to the menu with no input device joined. A Locked winner sends Podium straight to the
 * menu, and an unknown scene name ends on the error scene.
 */
using Xunit;

public class SceneTests
{
    [Fact]
    public void PodiumShowsTheWinnerUntilAKeyIsHeldForASecond()
    {
        TestGame.Load("MainMenu");
        Arena.winner = Player.PlayerInput.ArrowKeys;
        TestGame.Load("Podium");
        try
        {
            TestGame.RunFor(0.3f);
            Assert.IsType<Podium>(TestGame.Current);

            TestGame.Xdo("keydown space");
            float held = TestGame.RunUntil(() => TestGame.Current is MainMenu, 3);
            // The range leaves room for frame timing around the one-second hold.
            Assert.InRange(held, 0.9f, 1.5f);
            Assert.DoesNotContain(true, MainMenu.AllJoinedInputDevices.Values);
        }
        finally
        {
            TestGame.Xdo("keyup space");
        }
    }

    [Fact]
    public void PodiumWithoutWinnerGoesStraightBackToTheMenu()
    {
        TestGame.Load("MainMenu");
        Arena.winner = Player.PlayerInput.Locked;
        TestGame.Load("Podium");
        Assert.IsType<MainMenu>(TestGame.Current);
        TestGame.RunFor(0.1f);
    }

    [Fact]
    public void UnknownSceneShowsTheErrorScene()
    {
        TestGame.Load("NoSuchScene");
        TestGame.RunFor(0.1f);
        Assert.IsType<ErrorScene>(TestGame.Current);
    }
}
