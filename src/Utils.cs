using SFML.System;

/// <summary>
/// Vector maths for the physics and easing for the UI.
/// </summary>
public static class Utils
{
    public static float Distance(Vector2f a, Vector2f b)
    {
        return MathF.Sqrt(SqrDistance(a, b));
    }

    public static float SqrDistance(Vector2f a, Vector2f b)
    {
        Vector2f d = b - a;
        return Dot(d, d);
    }

    public static Vector2f Normalize(Vector2f v)
    {
        return v / MathF.Sqrt(Dot(v, v));
    }

    public static float Dot(Vector2f a, Vector2f b)
    {
        return a.X * b.X + a.Y * b.Y;
    }

    /// <summary>
    /// The z of the 3D cross product; positive when b turns counter-clockwise from a (y up).
    /// </summary>
    public static float Cross(Vector2f a, Vector2f b)
    {
        return a.X * b.Y - a.Y * b.X;
    }

    public static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * t;
    }

    /// <summary>
    /// Mirrors v on the line across the unit normal.
    /// </summary>
    public static Vector2f ReflectionVector(Vector2f v, Vector2f normal)
    {
        return v - 2 * Dot(v, normal) * normal;
    }

    /// <summary>
    /// Whether segment pq and segment rs cross or touch; parallel segments never count.
    /// </summary>
    public static bool Intersects(Vector2f p, Vector2f q, Vector2f r, Vector2f s)
    {
        float denominator = Cross(q - p, s - r);
        if (denominator == 0)
        {
            return false;
        }
        float t = Cross(r - p, s - r) / denominator;
        float u = Cross(r - p, q - p) / denominator;
        return t >= 0 && t <= 1 && u >= 0 && u <= 1;
    }

    /// <summary>
    /// min at t = 0, max at t = 1, changing fast near 0 and slowly near 1.
    /// </summary>
    public static float easeOutCubic(float min, float max, float t)
    {
        return min + (max - min) * (1 - MathF.Pow(1 - t, 3));
    }
}
