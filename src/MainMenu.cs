/*
 * Runs the lobby scene, where each input device joins by being held. Initialize loads the menu
 * music and textures, builds the device sprites and texts into the background draw list and resets
 * the shared AllJoinedInputDevices table to all false. Every Update polls both keyboard groups and
 * the eight controllers and marks a device joined the first time it is held. It swaps each device
 * sprite between its joined and not-joined texture to show who is holding right now, and counts
 * those devices in playersReady. Once at least two devices have joined and all of them are held, a
 * countdown runs and the Arena scene loads when it reaches zero.
 */
using SFML.Graphics;
using SFML.System;
using SFML.Window;

public class MainMenu : Scene
{
    /// <summary>
    /// Join state per device, keyed "WASD", "ArrowKeys" and "Controller1" to "Controller8" with
    /// 1-based controller numbers. Being static, it stays readable after the scene changes, and
    /// Initialize replaces it with a fresh all-false table each time the menu is set up.
    /// </summary>
    public static Dictionary<string, bool> AllJoinedInputDevices;

    /// <summary>
    /// Update and ActivateController address sprites by these indices and pick the same index from
    /// ColorManager.Instance.playerColors, so reordering the Add calls in Initialize would mismatch
    /// sprites, textures and colours.
    /// </summary>
    private List<Sprite> inputDevicesSprites = new List<Sprite>(); // 0-7: Controller, 8: WASD, 9: ArrowsKeys
    /// <summary>
    /// Entries are used in creation order (WASD, arrow keys, then controllers 1 to 8), not in the
    /// order of inputDevicesSprites, so WASD takes entry 0 and Controller8 takes entry 9. Each pair
    /// mirrors x, putting one device left and one right of centre at the same height.
    /// </summary>
    private Vector2f[] inputSpritePositions = // links/rechts ; oben/unten
    {
        new Vector2f(-200,  400),
        new Vector2f( 200,  400),
        new Vector2f(-550,  300),
        new Vector2f( 550,  300),
        new Vector2f(-700,  100),
        new Vector2f( 700,  100),
        new Vector2f(-750, -150),
        new Vector2f( 750, -150),
        new Vector2f(-700, -400),
        new Vector2f( 700, -400)
    };
    /// <summary>
    /// Multiplied into each device sprite's default scale of 1, so the sprites show at 60 percent
    /// of their texture size.
    /// </summary>
    private float inputSpriteScale = 0.6f;
    
    /// <summary>
    /// Only rises, once per device, because the AllJoinedInputDevices check lets each device join
    /// only once; letting go never removes a player.
    /// </summary>
    private int numberOfPlayers = 0;
    /// <summary>
    /// Rebuilt from zero in every Update by counting the devices held in that frame.
    /// </summary>
    private int playersReady = 0;
    private int controllerSpriteOffset = 0;

    /// <summary>
    /// Countdown length in seconds. curTimeBeforeGameStart counts down from it while everyone is
    /// ready and snaps back to it as soon as anyone lets go.
    /// </summary>
    private float timeBeforeGameStart = 2f;
    private float curTimeBeforeGameStart;
    private Text impressum;
    private Text info;
    private Text ready;
    private Text timer;
    /// <summary>
    /// Bounds passed to Utils.easeOutCubic to size the countdown text by the fraction of time left.
    /// </summary>
    private const float TIMER_MIN_SIZE = 50;
    private const float TIMER_MAX_SIZE = 500;
    
    public override void Initialize()
    {
        // sounds
        AssetManager.Instance.LoadMusic("MenuTheme", @"Assets/Sounds/Music/Conquerors.ogg");
        MusicManager.Instance.CurTrack = AssetManager.Instance.GetMusic("MenuTheme");
        
        
        
        // sprites
        AssetManager.Instance.LoadTexture("Menu_BG", "Assets/Sprites/MainMenu/Menu_BG.png");
        AssetManager.Instance.LoadTexture("Title", "Assets/Sprites/MainMenu/Title.png");
        AssetManager.Instance.LoadTexture("WASD_Joined", "Assets/Sprites/MainMenu/WASD_Joined.png");
        AssetManager.Instance.LoadTexture("WASD_NotJoined", "Assets/Sprites/MainMenu/WASD_NotJoined.png");
        AssetManager.Instance.LoadTexture("ArrowKeys_Joined", "Assets/Sprites/MainMenu/ArrowKeys_Joined.png");
        AssetManager.Instance.LoadTexture("ArrowKeys_NotJoined", "Assets/Sprites/MainMenu/ArrowKeys_NotJoined.png");
        // Loads joined and not-joined textures for controllers 1 to 8. ActivateController and
        // Podium build these keys from a device id or name; for example, id 2 becomes
        // "Controller3_Joined".
        for (int i = 1; i < 8 + 1; i++)
        {
            AssetManager.Instance.LoadTexture($"Controller{i}_Joined", $"Assets/Sprites/MainMenu/Controller{i}_Joined.png");
            AssetManager.Instance.LoadTexture($"Controller{i}_NotJoined", $"Assets/Sprites/MainMenu/Controller{i}_NotJoined.png");
        }

        Sprite bg = new Sprite(AssetManager.Instance.GetTexture("Menu_BG"));
        Origin.SetOrigin(bg, Origin.Anchor.Center);

        Sprite title = new Sprite(AssetManager.Instance.GetTexture("Title"));
        Origin.SetOrigin(title, Origin.Anchor.Center);
        title.Position = new Vector2f(0, -200);
        title.Texture.Smooth = true;
        title.Color = ColorManager.Instance.textColor;

        // Every device sprite starts with its not-joined texture and the inactive colour. Update
        // applies the player colour only when the device first joins.
        Sprite wasd = new Sprite(AssetManager.Instance.GetTexture("WASD_NotJoined"));
        Origin.SetOrigin(wasd, Origin.Anchor.Center);
        wasd.Position = inputSpritePositions[0];
        wasd.Scale *= inputSpriteScale;
        wasd.Texture.Smooth = true;
        wasd.Color = ColorManager.Instance.inactiveColor;

        Sprite arrowkeys = new Sprite(AssetManager.Instance.GetTexture("ArrowKeys_NotJoined"));
        Origin.SetOrigin(arrowkeys, Origin.Anchor.Center);
        arrowkeys.Position = inputSpritePositions[1];
        arrowkeys.Scale *= inputSpriteScale;
        arrowkeys.Texture.Smooth = true;
        arrowkeys.Color = ColorManager.Instance.inactiveColor;
        
        Sprite controller1 = new Sprite(AssetManager.Instance.GetTexture("Controller1_NotJoined"));
        Origin.SetOrigin(controller1, Origin.Anchor.Center);
        controller1.Position = inputSpritePositions[2];
        controller1.Scale *= inputSpriteScale;
        controller1.Texture.Smooth = true;
        controller1.Color = ColorManager.Instance.inactiveColor;
        
        Sprite controller2 = new Sprite(AssetManager.Instance.GetTexture("Controller2_NotJoined"));
        Origin.SetOrigin(controller2, Origin.Anchor.Center);
        controller2.Position = inputSpritePositions[3];
        controller2.Scale *= inputSpriteScale;
        controller2.Texture.Smooth = true;
        controller2.Color = ColorManager.Instance.inactiveColor;
        
        Sprite controller3 = new Sprite(AssetManager.Instance.GetTexture("Controller3_NotJoined"));
        Origin.SetOrigin(controller3, Origin.Anchor.Center);
        controller3.Position = inputSpritePositions[4];
        controller3.Scale *= inputSpriteScale;
        controller3.Texture.Smooth = true;
        controller3.Color = ColorManager.Instance.inactiveColor;
        
        Sprite controller4 = new Sprite(AssetManager.Instance.GetTexture("Controller4_NotJoined"));
        Origin.SetOrigin(controller4, Origin.Anchor.Center);
        controller4.Position = inputSpritePositions[5];
        controller4.Scale *= inputSpriteScale;
        controller4.Texture.Smooth = true;
        controller4.Color = ColorManager.Instance.inactiveColor;
        
        Sprite controller5 = new Sprite(AssetManager.Instance.GetTexture("Controller5_NotJoined"));
        Origin.SetOrigin(controller5, Origin.Anchor.Center);
        controller5.Position = inputSpritePositions[6];
        controller5.Scale *= inputSpriteScale;
        controller5.Texture.Smooth = true;
        controller5.Color = ColorManager.Instance.inactiveColor;
        
        Sprite controller6 = new Sprite(AssetManager.Instance.GetTexture("Controller6_NotJoined"));
        Origin.SetOrigin(controller6, Origin.Anchor.Center);
        controller6.Position = inputSpritePositions[7];
        controller6.Scale *= inputSpriteScale;
        controller6.Texture.Smooth = true;
        controller6.Color = ColorManager.Instance.inactiveColor;
        
        Sprite controller7 = new Sprite(AssetManager.Instance.GetTexture("Controller7_NotJoined"));
        Origin.SetOrigin(controller7, Origin.Anchor.Center);
        controller7.Position = inputSpritePositions[8];
        controller7.Scale *= inputSpriteScale;
        controller7.Texture.Smooth = true;
        controller7.Color = ColorManager.Instance.inactiveColor;
        
        Sprite controller8 = new Sprite(AssetManager.Instance.GetTexture("Controller8_NotJoined"));
        Origin.SetOrigin(controller8, Origin.Anchor.Center);
        controller8.Position = inputSpritePositions[9];
        controller8.Scale *= inputSpriteScale;
        controller8.Texture.Smooth = true;
        controller8.Color = ColorManager.Instance.inactiveColor;
        
        
        // text
        impressum = new Text("Made by Alex Example | At Example University (Media Studies) | " +
                             "For Semester Project 1 (SP1) | 05.06.2023", AssetManager.Instance.GetFont("Arial"), 20);
        impressum.Position = new Vector2f(0, -500);
        Origin.SetOrigin(impressum, Origin.Anchor.Center);
        impressum.FillColor = ColorManager.Instance.textColor;
        info = new Text("Hold a Button to be Ready", AssetManager.Instance.GetFont("Arial"), 50);
        info.Position = new Vector2f(0, -100);
        Origin.SetOrigin(info, Origin.Anchor.Center);
        info.FillColor = ColorManager.Instance.textColor;
        // No position is set, so the ready counter sits at (0,0). Update rewrites its string every
        // frame.
        ready = new Text("0/0", AssetManager.Instance.GetFont("Arial"), 80);
        Origin.SetOrigin(ready, Origin.Anchor.Center);
        ready.FillColor = ColorManager.Instance.textColor;
        // Starts empty and without a centred origin; Update sets the origin each time it changes
        // the string and size.
        timer = new Text("", AssetManager.Instance.GetFont("Arial"), 70);
        timer.Position = new Vector2f(0, 100);
        timer.FillColor = ColorManager.Instance.textColor;
        
        
        // draw-order
        background.Add(bg);
        background.Add(title);
        
        inputDevicesSprites.Add(controller1);
        inputDevicesSprites.Add(controller2);
        inputDevicesSprites.Add(controller3);
        inputDevicesSprites.Add(controller4);
        inputDevicesSprites.Add(controller5);
        inputDevicesSprites.Add(controller6);
        inputDevicesSprites.Add(controller7);
        inputDevicesSprites.Add(controller8);
        inputDevicesSprites.Add(wasd);
        inputDevicesSprites.Add(arrowkeys);
        // Adds the same sprite objects, so texture and colour changes made through
        // inputDevicesSprites show up in what is drawn.
        background.AddRange(inputDevicesSprites);
        
        background.Add(impressum);
        background.Add(info);
        background.Add(ready);
        background.Add(timer);
        
        // set input devices
        AllJoinedInputDevices = new Dictionary<string, bool>();
        AllJoinedInputDevices["WASD"] = false;
        AllJoinedInputDevices["ArrowKeys"] = false;
        AllJoinedInputDevices["Controller1"] = false;
        AllJoinedInputDevices["Controller2"] = false;
        AllJoinedInputDevices["Controller3"] = false;
        AllJoinedInputDevices["Controller4"] = false;
        AllJoinedInputDevices["Controller5"] = false;
        AllJoinedInputDevices["Controller6"] = false;
        AllJoinedInputDevices["Controller7"] = false;
        AllJoinedInputDevices["Controller8"] = false;

        curTimeBeforeGameStart = timeBeforeGameStart;
    }
    
    public override void Update()
    {
        base.Update();

        // Reset before polling, so the count covers only devices held in this frame.
        playersReady = 0;
        // get information from inputs
        if (InputManager.Instance.GetKeyPressed(Keyboard.Key.W) || InputManager.Instance.GetKeyPressed(Keyboard.Key.A) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.S) || InputManager.Instance.GetKeyPressed(Keyboard.Key.D) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.Space) || InputManager.Instance.GetKeyPressed(Keyboard.Key.E) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.LControl) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.LShift))
        {
            // Any key of the WASD group counts (W, A, S, D, Space, E, left Control, left Shift).
            // The first press joins the device, gives it player colour 8 and raises
            // numberOfPlayers; later presses only count toward readiness.
            if (!AllJoinedInputDevices["WASD"])
            {
                AllJoinedInputDevices["WASD"] = true;
                inputDevicesSprites[8].Color = ColorManager.Instance.playerColors[8];
                numberOfPlayers++;
            }
            
            // The joined texture shows only while a key is held, and the else branch restores the
            // not-joined texture. The sprite's texture therefore shows readiness, while its colour
            // shows membership.
            inputDevicesSprites[8].Texture = AssetManager.Instance.GetTexture("WASD_Joined");
            inputDevicesSprites[8].Texture.Smooth = true;
            playersReady++;
        }
        else
        {
            inputDevicesSprites[8].Texture = AssetManager.Instance.GetTexture("WASD_NotJoined");
            inputDevicesSprites[8].Texture.Smooth = true;
        }
        if (InputManager.Instance.GetKeyPressed(Keyboard.Key.Up) || InputManager.Instance.GetKeyPressed(Keyboard.Key.Right) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.Left) || InputManager.Instance.GetKeyPressed(Keyboard.Key.Down) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.RControl) ||
            InputManager.Instance.GetKeyPressed(Keyboard.Key.RShift) ||
            InputManager.Instance.GetMouseButtonPressed(Mouse.Button.Left))
        {
            // Same join logic for the arrow-key group, which also accepts the left mouse button
            // and uses sprite and colour index 9.
            if (!AllJoinedInputDevices["ArrowKeys"])
            {
                AllJoinedInputDevices["ArrowKeys"] = true;
                inputDevicesSprites[9].Color = ColorManager.Instance.playerColors[9];
                numberOfPlayers++;
            }
            
            inputDevicesSprites[9].Texture = AssetManager.Instance.GetTexture("ArrowKeys_Joined");
            inputDevicesSprites[9].Texture.Smooth = true;
            playersReady++;
        }
        else
        {
            inputDevicesSprites[9].Texture = AssetManager.Instance.GetTexture("ArrowKeys_NotJoined");
            inputDevicesSprites[9].Texture.Smooth = true;
        }
        // Polls controller ids 0 to 7. ActivateController updates numberOfPlayers and playersReady
        // the same way as the keyboard groups.
        for (uint i = 0; i < 8; i++)
            ActivateController(i);
        
        // Shows held over joined; for example, "1/2" when one of two joined devices is held.
        ready.DisplayedString = $"{playersReady}/{numberOfPlayers}";
        // Since playersReady only counts devices that are joined, equality means every joined
        // device is held in this frame. With 3 joined and 2 held, the countdown resets.
        if (numberOfPlayers >= 2 && playersReady == numberOfPlayers)
        {
            // Subtracts frame time. At 60 frames per second, the 2-second countdown takes about
            // 120 frames of everyone holding.
            curTimeBeforeGameStart -= TimeManager.Instance.GetDeltaTime();
            if (curTimeBeforeGameStart <= 0)
            {
                // AllJoinedInputDevices still holds the joined devices when Arena loads.
                SceneManager.Instance.LoadScene("Arena");
            }
            else
            {
                // Shows the seconds left with two decimals, such as 1.25.
                timer.DisplayedString = $"{curTimeBeforeGameStart:0.00}";
                // The third argument is the fraction of time left, falling from 1 toward 0; for
                // example, 1.5 of 2 seconds gives 0.75. The eased result from the 50 and 500
                // bounds is floored to a whole character size.
                timer.CharacterSize = (uint)Math.Floor(Utils.easeOutCubic(TIMER_MIN_SIZE, TIMER_MAX_SIZE,
                    curTimeBeforeGameStart / timeBeforeGameStart));
                // Re-centred every frame because the new string and size change the text's bounds.
                Origin.SetOrigin(timer, Origin.Anchor.Center);
            }
        }
        else
        {
            // Any break in readiness clears the display and restores the full countdown, so
            // players must hold together for the whole two seconds.
            timer.DisplayedString = "";
            curTimeBeforeGameStart = timeBeforeGameStart;
        }
    }

    /// <summary>
    /// Handles one controller with id 0 to 7, where holding Down, Left or the right bumper counts.
    /// The dictionary and texture keys use the 1-based number, so id 0 maps to "Controller1" and
    /// "Controller1_Joined", while the sprite and colour indices use the 0-based id directly.
    /// </summary>
    private void ActivateController(uint controllerId)
    {
        if (InputManager.Instance.GetJoystickButtonPressed(controllerId, InputManager.JoystickButton.Down) ||
            InputManager.Instance.GetJoystickButtonPressed(controllerId, InputManager.JoystickButton.Left) ||
            InputManager.Instance.GetJoystickButtonPressed(controllerId, InputManager.JoystickButton.RightBumper))
        {
            if (!AllJoinedInputDevices[$"Controller{controllerId + 1}"])
            {
                AllJoinedInputDevices[$"Controller{controllerId + 1}"] = true;
                inputDevicesSprites[(int)controllerId].Color = ColorManager.Instance.playerColors[controllerId];
                numberOfPlayers++;
            }
            
            inputDevicesSprites[(int)controllerId].Texture = AssetManager.Instance.GetTexture($"Controller{controllerId + 1}_Joined");
            inputDevicesSprites[(int)controllerId].Texture.Smooth = true;
            playersReady++;
        }
        else
        {
            inputDevicesSprites[(int)controllerId].Texture = AssetManager.Instance.GetTexture($"Controller{controllerId + 1}_NotJoined");
            inputDevicesSprites[(int)controllerId].Texture.Smooth = true;
        }
    }
}
