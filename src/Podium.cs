/*
 * Shows the winner after a match. Initialize runs the base scene setup, starts the looping victory
 * track, and builds a backdrop, a winner banner and the winning device's joined sprite in its
 * player colour, reusing textures that MainMenu.Initialize loaded. If Arena.winner is Locked, it
 * logs an error and loads MainMenu instead. Each Update checks both keyboard groups and all eight
 * controllers; while any of them is held, a one-second countdown runs and returns to MainMenu at
 * zero, and releasing everything resets it.
 */
using SFML.Graphics;
using SFML.System;
using SFML.Window;

public class Podium : Scene
{
    /// <summary>
    /// Hold time in seconds before the scene returns to the menu.
    /// </summary>
    private float timeBeforeReturnToMainMenu = 1;
    private float curTimeBeforeReturnToMainMenu;
    
    private Text timer;
    /// <summary>
    /// Character-size bounds for the countdown, passed to Utils.easeOutCubic with the fraction of
    /// time left.
    /// </summary>
    private const uint TIMER_MIN_SIZE = 30;
    private const uint TIMER_MAX_SIZE = 100;
    
    public override void Initialize()
    {
        // Clears the softbodies left from the previous scene and resets the camera before this
        // scene's content is built.
        base.Initialize();
        
        // sounds
        AssetManager.Instance.LoadMusic("VictoryTheme", @"Assets/Sounds/Music/winning-elevation-111355.ogg");
        MusicManager.Instance.CurTrack = AssetManager.Instance.GetMusic("VictoryTheme");
        MusicManager.Instance.Looping = true;

        // sprites
        AssetManager.Instance.LoadTexture("Won", "Assets/Sprites/Podium/Winner.png");

        // Menu_BG is loaded by MainMenu.Initialize, not here, so this scene relies on the menu
        // having been set up earlier. Each sprite gets its own new Texture constructed from the
        // cached one.
        Sprite bg = new Sprite(new Texture(AssetManager.Instance.GetTexture("Menu_BG")));
        Origin.SetOrigin(bg, Origin.Anchor.Center);
        
        Sprite won = new Sprite(new Texture(AssetManager.Instance.GetTexture("Won")));
        Origin.SetOrigin(won, Origin.Anchor.Center);
        won.Position = new Vector2f(0, -200);
        won.Color = ColorManager.Instance.textColor;
        
        background.Add(bg);
        // The banner and winner sprite go into midground, which is drawn over the background.
        midground.Add(won);

        // Locked means no single winner here. The scene switches to MainMenu right away and skips
        // building the winner sprite and timer.
        if (Arena.winner == Player.PlayerInput.Locked)
        {
            Debug.LogError("It's a draw or an ERROR!", Debug.Category.Uncategorized);
            SceneManager.Instance.LoadScene("MainMenu");
        }
        else
        {
            // The enum name builds the texture key: Controller3 gives "Controller3_Joined" and
            // WASD gives "WASD_Joined", matching the keys MainMenu loaded.
            Sprite controller = new Sprite(new Texture(AssetManager.Instance.GetTexture($"{Arena.winner}_Joined")));

            // Colours follow MainMenu's indices: controllers 1 to 8 use 0 to 7, WASD uses 8 and
            // the arrow keys use 9, so the winner keeps the colour they had in the lobby.
            switch (Arena.winner)
            {
                case Player.PlayerInput.WASD:
                    controller.Color = ColorManager.Instance.playerColors[8];
                    break;
                case Player.PlayerInput.ArrowKeys:
                    controller.Color = ColorManager.Instance.playerColors[9];
                    break;
                case Player.PlayerInput.Controller1:
                    controller.Color = ColorManager.Instance.playerColors[0];
                    break;
                case Player.PlayerInput.Controller2:
                    controller.Color = ColorManager.Instance.playerColors[1];
                    break;
                case Player.PlayerInput.Controller3:
                    controller.Color = ColorManager.Instance.playerColors[2];
                    break;
                case Player.PlayerInput.Controller4:
                    controller.Color = ColorManager.Instance.playerColors[3];
                    break;
                case Player.PlayerInput.Controller5:
                    controller.Color = ColorManager.Instance.playerColors[4];
                    break;
                case Player.PlayerInput.Controller6:
                    controller.Color = ColorManager.Instance.playerColors[5];
                    break;
                case Player.PlayerInput.Controller7:
                    controller.Color = ColorManager.Instance.playerColors[6];
                    break;
                case Player.PlayerInput.Controller8:
                    controller.Color = ColorManager.Instance.playerColors[7];
                    break;
            }
            
            // No position is set, so the winner's device sits at (0,0), between the banner at y =
            // -200 and the timer at y = 200.
            Origin.SetOrigin(controller, Origin.Anchor.Center);
            controller.Scale *= 0.6f;
            midground.Add(controller);

            // Created empty at the small size; Update fills and resizes it only while someone
            // holds a button.
            timer = new Text("", AssetManager.Instance.GetFont("Arial"), TIMER_MIN_SIZE);
            Origin.SetOrigin(timer, Origin.Anchor.Center);
            timer.Position = new Vector2f(0, 200);
            midground.Add(timer);

            curTimeBeforeReturnToMainMenu = timeBeforeReturnToMainMenu;
        }
    }
    
    public override void Update()
    {
        base.Update();
        
        // Set if any device is held this frame, not only the winner's.
        bool controllerActivated = false;
        
        if (InputManager.Instance.GetKeyPressed(Keyboard.Key.W) || InputManager.Instance.GetKeyPressed(Keyboard.Key.A) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.S) || InputManager.Instance.GetKeyPressed(Keyboard.Key.D) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.Space) || InputManager.Instance.GetKeyPressed(Keyboard.Key.E) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.LControl) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.LShift))
        {
            controllerActivated = true;
        }
        if (InputManager.Instance.GetKeyPressed(Keyboard.Key.Up) || InputManager.Instance.GetKeyPressed(Keyboard.Key.Right) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.Left) || InputManager.Instance.GetKeyPressed(Keyboard.Key.Down) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.RControl) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.RShift) ||
            InputManager.Instance.GetMouseButtonPressed(Mouse.Button.Left))
        {
            controllerActivated = true;
        }
        // Checks all eight controller ids in turn, with the same result as a loop over 0 to 7.
        if (CheckController(0))
            controllerActivated = true;
        if (CheckController(1))
            controllerActivated = true;
        if (CheckController(2))
            controllerActivated = true;
        if (CheckController(3))
            controllerActivated = true;
        if (CheckController(4))
            controllerActivated = true;
        if (CheckController(5))
            controllerActivated = true;
        if (CheckController(6))
            controllerActivated = true;
        if (CheckController(7))
            controllerActivated = true;
        
        // Any held input counts down by frame time. At 60 frames per second, the one-second hold
        // takes about 60 frames, and letting go resets it to the full second.
        if (controllerActivated)
        {
            curTimeBeforeReturnToMainMenu -= TimeManager.Instance.GetDeltaTime();
            if (curTimeBeforeReturnToMainMenu <= 0)
            {
                SceneManager.Instance.LoadScene("MainMenu");
            }
            else
            {
                timer.DisplayedString = $"{curTimeBeforeReturnToMainMenu:0.00}";
                // Size follows the fraction of time left; for example, 0.5 of 1 second gives 0.5,
                // which is eased with the 30 and 100 bounds and floored. The origin is then
                // re-centred for the new bounds.
                timer.CharacterSize = (uint)Math.Floor(Utils.easeOutCubic(TIMER_MIN_SIZE, TIMER_MAX_SIZE,
                    curTimeBeforeReturnToMainMenu / timeBeforeReturnToMainMenu));
                Origin.SetOrigin(timer, Origin.Anchor.Center);
            }
        }
        else
        {
            timer.DisplayedString = "";
            curTimeBeforeReturnToMainMenu = timeBeforeReturnToMainMenu;
        }
    }

    /// <summary>
    /// Reports whether this controller holds Down, Left or the right bumper, the same buttons
    /// MainMenu uses for joining.
    /// </summary>
    private bool CheckController(uint controllerId)
    {
        if (InputManager.Instance.GetJoystickButtonPressed(controllerId, InputManager.JoystickButton.Down) ||
            InputManager.Instance.GetJoystickButtonPressed(controllerId, InputManager.JoystickButton.Left) ||
            InputManager.Instance.GetJoystickButtonPressed(controllerId, InputManager.JoystickButton.RightBumper))
        {
            return true;
        }
        return false;
    }
}
