using SFML.Graphics;
using SFML.System;

public static class DrawShape
{
    /// <summary>
    /// A rectangle from a to b, thickness wide and centred on the line between them.
    /// </summary>
    public static Drawable DrawLine(Vector2f a, Vector2f b, Color color, float thickness)
    {
        Vector2f d = b - a;
        RectangleShape line = new RectangleShape(new Vector2f(Utils.Distance(a, b), thickness));
        line.Origin = new Vector2f(0, thickness / 2);
        line.Position = a;
        line.Rotation = MathF.Atan2(d.Y, d.X) * 180 / MathF.PI;
        line.FillColor = color;
        return line;
    }
}
