/*
 * Turns each of the nine anchors into a fraction of the bounds per axis, 0 at the left or top, 1
 * at the right or bottom and 0.5 otherwise, then sets the origin there. The public overloads only
 * supply the local bounds to the shared private method.
 */
using SFML.Graphics;
using SFML.System;

/// <summary>
/// Sets an object's origin to a point of its local bounds.
/// </summary>
public static class Origin
{
    public enum Anchor
    {
        Center,
        Left,
        Up,
        Right,
        Down,
        UpLeft,
        UpRight,
        DownRight,
        DownLeft
    }

    public static void SetOrigin(Text text, Anchor anchor) => SetOrigin(text, text.GetLocalBounds(), anchor);
    public static void SetOrigin(Sprite sprite, Anchor anchor) => SetOrigin(sprite, sprite.GetLocalBounds(), anchor);
    public static void SetOrigin(Shape shape, Anchor anchor) => SetOrigin(shape, shape.GetLocalBounds(), anchor);

    private static void SetOrigin(Transformable transformable, FloatRect bounds, Anchor anchor)
    {
        float x = anchor switch
        {
            Anchor.Left or Anchor.UpLeft or Anchor.DownLeft => 0,
            Anchor.Right or Anchor.UpRight or Anchor.DownRight => 1,
            _ => 0.5f
        };
        float y = anchor switch
        {
            Anchor.Up or Anchor.UpLeft or Anchor.UpRight => 0,
            Anchor.Down or Anchor.DownLeft or Anchor.DownRight => 1,
            _ => 0.5f
        };
        // Bounds need not start at zero, so Left and Top are added: bounds at (2, 6) sized 100 by
        // 40 with DownRight give (102, 46).
        transformable.Origin = new Vector2f(bounds.Left + bounds.Width * x, bounds.Top + bounds.Height * y);
    }
}
