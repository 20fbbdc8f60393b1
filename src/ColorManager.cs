using SFML.Graphics;

/// <summary>
/// The game's palette.
/// </summary>
public class ColorManager
{
    public static ColorManager Instance { get; } = new ColorManager();

    public Color textColor = Color.White;
    /// <summary>
    /// Devices that have not joined.
    /// </summary>
    public Color inactiveColor = new Color(90, 90, 100);
    /// <summary>
    /// 0-7: Controller 1-8, 8: WASD, 9: ArrowKeys
    /// </summary>
    public Color[] playerColors =
    {
        new Color(230, 60, 60),
        new Color(60, 120, 240),
        new Color(70, 200, 90),
        new Color(240, 220, 60),
        new Color(200, 80, 220),
        new Color(60, 210, 210),
        new Color(250, 150, 50),
        new Color(150, 100, 60),
        new Color(255, 120, 180),
        new Color(140, 230, 40)
    };
}
