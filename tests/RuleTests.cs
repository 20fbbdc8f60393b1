/*
 * Checks the Utils helpers, the sprite anchor rules in Origin, the camera zoom easing and the
 * input manager's per-frame mouse button states. The segment, vector and easing tests need no
 * game; the anchor, camera and mouse tests start or load the shared game first through TestGame.
 */
using SFML.Graphics;
using SFML.System;
using SFML.Window;
using Xunit;

public class RuleTests
{
    [Fact]
    public void SegmentsIntersectOnlyWhereTheyCross()
    {
        Vector2f p = new Vector2f(0, 0), q = new Vector2f(10, 0);
        Assert.True(Utils.Intersects(p, q, new Vector2f(5, -5), new Vector2f(5, 5)));
        // This segment crosses the line through p and q, but beyond q's end at x = 10.
        Assert.False(Utils.Intersects(p, q, new Vector2f(15, -5), new Vector2f(15, 5)));
        // The segment stops at y = 1, above the first one, so the two would meet only if it were
        // extended.
        Assert.False(Utils.Intersects(p, q, new Vector2f(5, 1), new Vector2f(5, 5)));
        // A parallel segment one unit away never meets it.
        Assert.False(Utils.Intersects(p, q, new Vector2f(0, 1), new Vector2f(10, 1)));
    }

    [Fact]
    public void VectorMaths()
    {
        Assert.Equal(5, Utils.Distance(new Vector2f(1, 1), new Vector2f(4, 5)));
        // Normalizing (3, −4), whose length is 5, gives (0.6, −0.8), so its distance from the
        // origin is 1 to five decimals.
        Assert.Equal(1, Utils.Distance(new Vector2f(), Utils.Normalize(new Vector2f(3, -4))), 5);
        // 1·(−2) − 0·0 = −2.
        Assert.Equal(-2, Utils.Cross(new Vector2f(1, 0), new Vector2f(0, -2)));
        // A ball falling onto a floor whose normal points up bounces back up.
        Vector2f bounce = Utils.ReflectionVector(new Vector2f(3, 4), new Vector2f(0, -1));
        Assert.Equal(new Vector2f(3, -4), bounce);
    }

    [Fact]
    public void EaseOutCubicRunsFromMinToMax()
    {
        Assert.Equal(50, Utils.easeOutCubic(50, 500, 0));
        Assert.Equal(500, Utils.easeOutCubic(50, 500, 1));
        // At t = 0.5, 1 − (1 − 0.5)³ = 0.875, so the value is 50 + 450 · 0.875 = 443.75.
        Assert.Equal(50 + 450 * 0.875f, Utils.easeOutCubic(50, 500, 0.5f), 3);
    }

    [Theory]
    [InlineData(Origin.Anchor.Center, 200, 125)]
    [InlineData(Origin.Anchor.Up, 200, 0)]
    [InlineData(Origin.Anchor.Left, 0, 125)]
    [InlineData(Origin.Anchor.DownRight, 400, 250)]
    [InlineData(Origin.Anchor.UpRight, 400, 0)]
    public void AnchorsPickTheirPointOfTheBounds(Origin.Anchor anchor, float x, float y)
    {
        TestGame.Start();
        Sprite sprite = new Sprite(AssetManager.Instance.GetTexture("WASD_Joined"));
        Origin.SetOrigin(sprite, anchor);
        // The expected points make the texture 400 by 250: Center is half of each side, and
        // DownRight is the full size.
        Assert.Equal(new Vector2f(x, y), sprite.Origin);
    }

    [Fact]
    public void CameraZoomEasesTowardItsTarget()
    {
        TestGame.Load("MainMenu");
        CameraManager.Instance.CamZoom = 2;
        TestGame.RunFor(0.1f);
        float width = CameraManager.Instance.MainCam.Size.X;
        // Zoom 2 doubles the 1920 width to 3840, and after 0.1 s the width must lie strictly
        // between the two, so it eases rather than jumps.
        Assert.InRange(width, 1921, 3839);

        TestGame.RunFor(3);
        Assert.InRange(CameraManager.Instance.MainCam.Size.X, 3820, 3840);

        CameraManager.Instance.ResetCameraZoom();
        // Resetting restores 1920 by 1080 at once, without running a frame.
        Assert.Equal(new Vector2f(1920, 1080), CameraManager.Instance.MainCam.Size);
    }

    [Fact]
    public void MouseButtonGoesDownAndUpForOneFrameEach()
    {
        TestGame.Start();
        InputManager input = InputManager.Instance;
        try
        {
            TestGame.Xdo("mousedown 1");
            input.Update();
            // Down holds only for the first Update after the press, while Pressed lasts as long as
            // the button is held.
            Assert.True(input.GetMouseButtonDown(Mouse.Button.Left));
            input.Update();
            Assert.False(input.GetMouseButtonDown(Mouse.Button.Left));
            Assert.True(input.GetMouseButtonPressed(Mouse.Button.Left));
        }
        finally
        {
            TestGame.Xdo("mouseup 1");
        }
        input.Update();
        // Up likewise holds for just the first Update after the release.
        Assert.True(input.GetMouseButtonUp(Mouse.Button.Left));
        Assert.False(input.GetMouseButtonPressed(Mouse.Button.Left));
        input.Update();
        Assert.False(input.GetMouseButtonUp(Mouse.Button.Left));
    }
}
