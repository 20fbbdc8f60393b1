using SFML.Graphics;
using SFML.System;
using SFML.Window;

public class InputManager
{
    public static InputManager Instance { get; } = new InputManager();

    /// <summary>
    /// Gamepad buttons by where they sit on the pad, numbered as SFML reports an Xbox-style pad.
    /// </summary>
    public enum JoystickButton
    {
        Down,
        Right,
        Left,
        Up,
        LeftBumper,
        RightBumper
    }

    /// <summary>
    /// Raised again for every mouse move the window reports.
    /// </summary>
    public event EventHandler<MouseMoveEventArgs>? OnMouseMove;

    private RenderWindow window;
    private bool[] mouseButtonsLastFrame = new bool[5];
    private bool[] mouseButtonsThisFrame = new bool[5];

    public void Initialize(RenderWindow renderWindow)
    {
        window = renderWindow;
        window.MouseMoved += (sender, e) => OnMouseMove?.Invoke(sender, e);
    }

    /// <summary>
    /// Called once per frame, before the scene's update, so Down and Up hold for that frame.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < mouseButtonsThisFrame.Length; i++)
        {
            mouseButtonsLastFrame[i] = mouseButtonsThisFrame[i];
            mouseButtonsThisFrame[i] = Mouse.IsButtonPressed((Mouse.Button)i);
        }
    }

    public bool GetKeyPressed(Keyboard.Key key)
    {
        return Keyboard.IsKeyPressed(key);
    }

    public bool GetMouseButtonPressed(Mouse.Button button)
    {
        return mouseButtonsThisFrame[(int)button];
    }

    public bool GetMouseButtonDown(Mouse.Button button)
    {
        return mouseButtonsThisFrame[(int)button] && !mouseButtonsLastFrame[(int)button];
    }

    public bool GetMouseButtonUp(Mouse.Button button)
    {
        return !mouseButtonsThisFrame[(int)button] && mouseButtonsLastFrame[(int)button];
    }

    /// <summary>
    /// Joystick ids run from 0 to 7.
    /// </summary>
    public bool GetJoystickButtonPressed(uint joystickId, JoystickButton button)
    {
        return Joystick.IsButtonPressed(joystickId, (uint)button);
    }

    /// <summary>
    /// The mouse position in world coordinates of the camera's view.
    /// </summary>
    public Vector2f GetMouseWorldPos()
    {
        return window.MapPixelToCoords(Mouse.GetPosition(window), CameraManager.Instance.MainCam);
    }
}
