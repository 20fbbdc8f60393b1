using SFML.Graphics;
using SFML.Window;
using SoftBodyPhysics;

public static class Program
{
    /// <summary>
    /// Seconds per physics step; velocities are in units per step.
    /// </summary>
    public const float FIXED_TIME_STEP = 1f / 60;

    public static RenderWindow Window { get; private set; }
    private static float fixedTimeLeft;

    public static void Main()
    {
        Start();
        while (Window.IsOpen)
        {
            RunFrame();
        }
    }

    /// <summary>
    /// Opens the window, loads the shared assets, registers the scenes and loads the menu. Asset
    /// paths are relative to the folder the game is built into.
    /// </summary>
    public static void Start()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);

        Window = new RenderWindow(new VideoMode(1920, 1080), "Arena");
        Window.SetFramerateLimit(60);
        Window.Closed += (sender, e) => Window.Close();
        InputManager.Instance.Initialize(Window);

        AssetManager.Instance.LoadFont("Arial", "Assets/Fonts/Arial.ttf");
        AssetManager.Instance.LoadSoundBuffer("Land", "Assets/Sounds/SFX/Land.wav");
        AssetManager.Instance.LoadSoundBuffer("Push", "Assets/Sounds/SFX/Push.wav");

        SceneManager.Instance.AddScene("MainMenu", () => new MainMenu());
        SceneManager.Instance.AddScene("Arena", () => new Arena());
        SceneManager.Instance.AddScene("Podium", () => new Podium());
        SceneManager.Instance.LoadScene("MainMenu");
    }

    /// <summary>
    /// Events, input, time, the scene's update, as many physics steps as the time covers, the
    /// camera, then drawing.
    /// </summary>
    public static void RunFrame()
    {
        Window.DispatchEvents();
        InputManager.Instance.Update();
        TimeManager.Instance.Update();

        SceneManager.Instance.CurrentScene.Update();

        fixedTimeLeft += TimeManager.Instance.GetDeltaTime();
        while (fixedTimeLeft >= FIXED_TIME_STEP)
        {
            SceneManager.Instance.CurrentScene.FixedUpdate();
            SoftBodyCollisionManager.Instance.Update();
            fixedTimeLeft -= FIXED_TIME_STEP;
        }

        CameraManager.Instance.Update();

        Window.Clear(Color.Black);
        Window.SetView(CameraManager.Instance.MainCam);
        SceneManager.Instance.CurrentScene.Draw(Window);
        Window.Display();
    }
}
