/*
 * Checks that an AnimatedObject steps a four-frame, 1000-pixel-wide strip at ten frames a second,
 * using real sleeps and timer deltas, and wraps after the last frame.
 */
using SFML.Graphics;
using Xunit;

public class AnimationTests
{
    [Fact]
    public void DeathZoneStripStepsTenFramesASecondAndLoops()
    {
        TestGame.Start();
        AssetManager.Instance.LoadTexture("DeathZone", "Assets/Sprites/Arena/DeathZone.png");
        Texture strip = AssetManager.Instance.GetTexture("DeathZone");
        Sprite sprite = new Sprite(strip);
        AnimatedObject animator = new AnimatedObject(sprite, new[] { new SpriteAnimation("default", strip, 4, 1, 0, 4, 10f) });

        animator.SyncSpriteTextureWithAnimation();
        Assert.Equal(new IntRect(0, 0, 1000, 200), sprite.TextureRect);

        // Resets the timer so the first delta covers only the sleep.
        TimeManager.Instance.Update();
        float elapsed = 0;
        for (int i = 0; i < 2; i++)
        {
            Thread.Sleep(250);
            TimeManager.Instance.Update();
            elapsed += TimeManager.Instance.GetDeltaTime();
            animator.Update();
            // At 0.25 s this expects frame 2 and Left 2000; at 0.5 s, 5 mod 4 gives frame 1 and
            // Left 1000.
            Assert.Equal((int)(elapsed * 10) % 4 * 1000, sprite.TextureRect.Left);
        }
    }
}
