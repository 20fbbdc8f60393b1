using SFML.Graphics;

/// <summary>
/// A run of frames on a sprite sheet of equal cells, played at a fixed rate and looping.
/// </summary>
public class SpriteAnimation
{
    public string Name { get; }
    public Texture Texture { get; }

    private int columns;
    private int rows;
    private int startFrame;
    private int frameCount;
    private float framesPerSecond;

    public SpriteAnimation(string name, Texture texture, int columns, int rows, int startFrame, int frameCount, float framesPerSecond)
    {
        Name = name;
        Texture = texture;
        this.columns = columns;
        this.rows = rows;
        this.startFrame = startFrame;
        this.frameCount = frameCount;
        this.framesPerSecond = framesPerSecond;
    }

    /// <summary>
    /// The cell shown after the animation has run for the given seconds; cells count left to
    /// right, then top to bottom.
    /// </summary>
    public IntRect GetFrame(float time)
    {
        int frame = startFrame + (int)(time * framesPerSecond) % frameCount;
        int width = (int)Texture.Size.X / columns;
        int height = (int)Texture.Size.Y / rows;
        return new IntRect(frame % columns * width, frame / columns * height, width, height);
    }
}
