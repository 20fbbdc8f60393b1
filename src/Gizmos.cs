using SFML.Graphics;
using SFML.System;

/// <summary>
/// Debug shapes, put into the current scene's lines, which are drawn once and then cleared.
/// </summary>
public static class Gizmos
{
    private const float THICKNESS = 2;

    public static void DrawLine(Vector2f a, Vector2f b, Color color)
    {
        SceneManager.Instance.CurrentScene.lines.Add(DrawShape.DrawLine(a, b, color, THICKNESS));
    }

    public static void DrawCircle(Vector2f center, float radius, Color color, Origin.Anchor anchor)
    {
        CircleShape circle = new CircleShape(radius);
        circle.FillColor = Color.Transparent;
        circle.OutlineColor = color;
        circle.OutlineThickness = THICKNESS;
        Origin.SetOrigin(circle, anchor);
        circle.Position = center;
        SceneManager.Instance.CurrentScene.lines.Add(circle);
    }

    /// <summary>
    /// A line with a head at its end: two strokes headLength long, headAngle degrees off the line.
    /// </summary>
    public static void DrawArrow(Vector2f from, Vector2f to, Color color, float headLength, float headAngle)
    {
        DrawLine(from, to, color);
        Vector2f back = Utils.Normalize(from - to) * headLength;
        float angle = headAngle * MathF.PI / 180;
        DrawLine(to, to + Rotate(back, angle), color);
        DrawLine(to, to + Rotate(back, -angle), color);
    }

    public static void DrawArrow_DoubleSided(Vector2f from, Vector2f to, Color color, float headLength, float headAngle)
    {
        DrawArrow(from, to, color, headLength, headAngle);
        DrawArrow(to, from, color, headLength, headAngle);
    }

    private static Vector2f Rotate(Vector2f v, float angle)
    {
        return new Vector2f(v.X * MathF.Cos(angle) - v.Y * MathF.Sin(angle), v.X * MathF.Sin(angle) + v.Y * MathF.Cos(angle));
    }
}
