using SFML.Audio;

public class MusicManager
{
    public static MusicManager Instance { get; } = new MusicManager();

    private Music? curTrack;

    /// <summary>
    /// Setting it stops the old track and plays the new one from its start.
    /// </summary>
    public Music? CurTrack
    {
        get { return curTrack; }
        set
        {
            curTrack?.Stop();
            curTrack = value;
            curTrack?.Play();
        }
    }

    /// <summary>
    /// Whether the current track starts again when it ends.
    /// </summary>
    public bool Looping
    {
        get { return curTrack != null && curTrack.Loop; }
        set
        {
            if (curTrack != null)
            {
                curTrack.Loop = value;
            }
        }
    }
}
