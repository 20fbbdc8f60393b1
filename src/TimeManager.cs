using System.Diagnostics;

public class TimeManager
{
    public static TimeManager Instance { get; } = new TimeManager();

    private Stopwatch clock = Stopwatch.StartNew();
    private float deltaTime;

    /// <summary>
    /// Called once at the start of every frame.
    /// </summary>
    public void Update()
    {
        deltaTime = (float)clock.Elapsed.TotalSeconds;
        clock.Restart();
    }

    /// <summary>
    /// Seconds between the last two frames.
    /// </summary>
    public float GetDeltaTime()
    {
        return deltaTime;
    }
}
