using SFML.Graphics;
using SFML.System;
using SoftBodyPhysics;

/// <summary>
/// Base of every object in a scene; the scene calls each hook once per frame or fixed step.
/// </summary>
public class GameObject
{
    public Vector2f Position { get; set; }
    public Vector2f Scale { get; set; } = new Vector2f(1, 1);
    public bool Enabled { get; set; } = true;
    /// <summary>
    /// The object this one belongs to, e.g. the player that owns a collider.
    /// </summary>
    public GameObject? Parent { get; set; }

    public virtual void Update()
    {
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void MandatoryFixedUpdate()
    {
    }

    public virtual void Draw(RenderWindow window)
    {
    }

    /// <summary>
    /// Called by the collision manager for each point of either body found inside the other.
    /// </summary>
    public virtual void OnSoftBodyColission(SoftBody other)
    {
    }
}
