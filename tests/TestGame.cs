using System.Diagnostics;
using Xunit;

// The game's singletons and its one window are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game once, as Program does, and drives it frame by frame and through xdotool.
/// </summary>
public static class TestGame
{
    private static readonly Lazy<bool> started = new Lazy<bool>(() =>
    {
        Program.Start();
        // Without a window manager the window opens partly off the screen.
        Xdo("search --name Arena windowmove 0 0");
        RunFor(0.2f);
        return true;
    });

    public static void Start() => _ = started.Value;

    public static Scene Current => SceneManager.Instance.CurrentScene;

    public static void Load(string scene)
    {
        Start();
        SceneManager.Instance.LoadScene(scene);
    }

    public static void RunFor(float seconds) => RunUntil(() => false, seconds);

    /// <summary>
    /// Runs frames until the condition holds or the time is up; gives the seconds that took. Time
    /// spent between runs, in xdotool or building objects, is not game time: the first frame
    /// counts from the start of the run.
    /// </summary>
    public static float RunUntil(Func<bool> condition, float maxSeconds)
    {
        TimeManager.Instance.Update();
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < maxSeconds)
        {
            Program.RunFrame();
        }
        return (float)clock.Elapsed.TotalSeconds;
    }

    /// <summary>
    /// Runs xdotool on the test display, e.g. "keydown w" or "mousedown 1".
    /// </summary>
    public static void Xdo(string arguments)
    {
        using Process xdotool = Process.Start("xdotool", arguments)!;
        xdotool.WaitForExit();
    }
}
