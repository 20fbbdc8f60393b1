using SFML.Graphics;

/// <summary>
/// Plays the first of its animations on a sprite.
/// </summary>
public class AnimatedObject : GameObject
{
    private Sprite sprite;
    private SpriteAnimation[] animations;
    private float animationTime;

    public AnimatedObject(Sprite sprite, SpriteAnimation[] animations)
    {
        this.sprite = sprite;
        this.animations = animations;
    }

    public override void Update()
    {
        animationTime += TimeManager.Instance.GetDeltaTime();
        SyncSpriteTextureWithAnimation();
    }

    /// <summary>
    /// Shows the current frame of the animation on the sprite.
    /// </summary>
    public void SyncSpriteTextureWithAnimation()
    {
        sprite.Texture = animations[0].Texture;
        sprite.TextureRect = animations[0].GetFrame(animationTime);
    }
}
