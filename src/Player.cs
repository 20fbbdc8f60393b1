using SFML.Graphics;
using SFML.System;
using SFML.Window;
using SoftBodyPhysics;

/// <summary>
/// A soft-body ring steered by one input device; it jumps only off another body it touches.
/// </summary>
public class Player : GameObject
{
    /// <summary>
    /// Names match the device texture names; the order matches Arena's inputSprites. Locked reads
    /// no input: it marks an eliminated player and, as the winner, that nobody won.
    /// </summary>
    public enum PlayerInput
    {
        WASD,
        ArrowKeys,
        Controller1,
        Controller2,
        Controller3,
        Controller4,
        Controller5,
        Controller6,
        Controller7,
        Controller8,
        Locked
    }

    public PlayerInput playerInput;
    public SoftBody Collider { get; }

    private float jumpForce;
    private float moveSpeed;
    // Read each frame in Update, which the arena runs only after its countdown, and applied in
    // the fixed steps.
    private float direction;
    /// <summary>
    /// Set by the collision manager after each fixed step and cleared by the next one or a jump.
    /// </summary>
    private bool touchingBody;

    public Player(PlayerInput playerInput, Color color, Vector2f position, uint pointCount, float size, float mass, float jumpForce, float moveSpeed)
    {
        this.playerInput = playerInput;
        this.jumpForce = jumpForce;
        this.moveSpeed = moveSpeed;

        PointMass[] ring = new PointMass[pointCount];
        for (int i = 0; i < pointCount; i++)
        {
            float angle = 2 * MathF.PI * i / pointCount;
            ring[i] = new PointMass(position + new Vector2f(MathF.Cos(angle), MathF.Sin(angle)) * size, mass);
        }
        Collider = new SoftBody(ring, color);
        Collider.Parent = this;
    }

    /// <summary>
    /// Jumps before the frame's fixed steps, so the points leave the body they touch before the
    /// collision manager could reflect their velocity back into it.
    /// </summary>
    public override void Update()
    {
        (direction, bool jump) = ReadInput();
        if (jump && touchingBody)
        {
            foreach (PointMass pm in Collider.Shape)
                pm.Velocity = new Vector2f(pm.Velocity.X, -jumpForce);
            touchingBody = false;
        }
    }

    public override void FixedUpdate()
    {
        foreach (PointMass pm in Collider.Shape)
            pm.Velocity += new Vector2f(direction * moveSpeed, 0);
        touchingBody = false;
    }

    public override void OnSoftBodyColission(SoftBody other)
    {
        touchingBody = true;
    }

    /// <summary>
    /// The keys of each device are those the menu counts for it; controller n is joystick n-1.
    /// </summary>
    private (float direction, bool jump) ReadInput()
    {
        InputManager input = InputManager.Instance;
        switch (playerInput)
        {
            case PlayerInput.Locked:
                return (0, false);
            case PlayerInput.WASD:
                return (Direction(input.GetKeyPressed(Keyboard.Key.A), input.GetKeyPressed(Keyboard.Key.D)),
                    input.GetKeyPressed(Keyboard.Key.W) || input.GetKeyPressed(Keyboard.Key.Space));
            case PlayerInput.ArrowKeys:
                return (Direction(input.GetKeyPressed(Keyboard.Key.Left), input.GetKeyPressed(Keyboard.Key.Right)),
                    input.GetKeyPressed(Keyboard.Key.Up));
            default:
                uint joystickId = (uint)(playerInput - PlayerInput.Controller1);
                return (Joystick.GetAxisPosition(joystickId, Joystick.Axis.X) / 100,
                    input.GetJoystickButtonPressed(joystickId, InputManager.JoystickButton.Down));
        }
    }

    private static float Direction(bool left, bool right)
    {
        return (right ? 1 : 0) - (left ? 1 : 0);
    }
}
