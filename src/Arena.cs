/*
 * Runs a last-player-standing round. Initialize places the whole arena at universalOffset, spawns
 * one soft-body Player per joined input device, and builds four soft-body platforms and the death
 * zone sprites. Update first plays a 1.5-second 3-2-1 countdown, during which base.Update is not
 * called and each player's device indicator hovers above it. After the countdown it runs
 * base.Update, pins the indicators of off-screen players to the camera edge, raises the death zone
 * and clamps the camera above it, and eliminates players whose centre falls below the kill line.
 * When at most one player was counted, it stores that player's input in winner and loads the
 * Podium scene.
 */
using System;
using SFML.Audio;
using SFML.Graphics;
using SFML.System;
using SoftBodyPhysics;

public class Arena : Scene
{
    // Winner Info
    public static Player.PlayerInput winner;

    /// <summary>
    /// Has one slot per supported input device. Initialize fills the slots from index 0 with no
    /// gaps. Update sets a slot to null when that player is eliminated, so gaps appear only after
    /// the countdown.
    /// </summary>
    private Player[] allPlayers = new Player[10];
    private uint playerPointCount = 8;
    private float playerSize = 50;
    //                       P1             P2            P3             P4            P5           P6              P7          P8           P9          P10
    private Vector2f[] spawnPoints = new Vector2f[] { new (-700, 600), new (700, 600), new (-1450, -50), new (1450, -50), new (200, 800), new(-200, 800), new (-200, -550), new (200, -550), new (0, 800), new (0, -550) };

    // Death Zone
    private float deathZonePosition = 1500;
    /// <summary>
    /// The kill line sits this far below deathZonePosition, so a player dies once its centre Y
    /// exceeds deathZonePosition + 20.
    /// </summary>
    private float deathZoneOffset = 20f;
    /// <summary>
    /// Subtracted from deathZonePosition each frame, scaled by delta time, so the zone moves up
    /// toward smaller Y. Starting from 1500, it reaches 1000 after 20 seconds.
    /// </summary>
    private float deathZoneSpeed = 25;

    // Background-offset
    private Vector2f universalOffset = new Vector2f(-5000, 0);

    // Sprite
    private Sprite deathZone_gradient;
    /// <summary>
    /// Three copies of the same animated strip sit at x = -1400, 0 and 1400. Each copy has its own
    /// animator, and all three are updated and moved together with the gradient.
    /// </summary>
    private Sprite deathZone_mid;
    private AnimatedObject deathZoneAnimator_mid;
    private Sprite deathZone_left;
    private AnimatedObject deathZoneAnimator_left;
    private Sprite deathZone_right;
    private AnimatedObject deathZoneAnimator_right;

    // Input visual
    private Sprite[] inputSprites = new Sprite[]
    {
        new Sprite(AssetManager.Instance.GetTexture("WASD_NotJoined")),
        new Sprite(AssetManager.Instance.GetTexture("ArrowKeys_NotJoined")),
        new Sprite(AssetManager.Instance.GetTexture("Controller1_NotJoined")),
        new Sprite(AssetManager.Instance.GetTexture("Controller2_NotJoined")),
        new Sprite(AssetManager.Instance.GetTexture("Controller3_NotJoined")),
        new Sprite(AssetManager.Instance.GetTexture("Controller4_NotJoined")),
        new Sprite(AssetManager.Instance.GetTexture("Controller5_NotJoined")),
        new Sprite(AssetManager.Instance.GetTexture("Controller6_NotJoined")),
        new Sprite(AssetManager.Instance.GetTexture("Controller7_NotJoined")),
        new Sprite(AssetManager.Instance.GetTexture("Controller8_NotJoined")),
    };
    private float inputSpriteScale = 0.45f;
    /// <summary>
    /// Vertical gap between a player's shape centre and its indicator during the countdown.
    /// </summary>
    private float inputSpriteYOffset = 150f;

    // CountDown
    private float countDown = 1.5f;

    // CountDown Text
    private float curCountDown;
    /// <summary>
    /// Countdown step: 0 before "3" is shown, 1 after "3", 2 after "2" and 3 after "1". Each step
    /// fires only once.
    /// </summary>
    private int toggle = 0;
    private Text countDownText;

    // SFX
    private Sound fxCountDown;

    // Outside OF Bounds
    private float outsideOfBoundsOffset = 100f;
    /// <summary>
    /// outsideOfBoundsOffset is how far inside a camera edge a player already counts as off-screen.
    /// This inset is how far inside that edge the indicator is pinned.
    /// </summary>
    private float outsideOfBoundsInnset = 100f;
    /// <summary>
    /// The camera centre is kept at least this far above the death zone.
    /// </summary>
    private float cameraOffset = 500f;

    // Dead 
    Color deadPlayerColor = Color.Black;
    public override void Initialize()
    {
        // Camera
        CameraManager.Instance.CamZoom = 2;
        // Shifts the view by the same universalOffset that every sprite, spawn point and platform
        // below adds to its local coordinates. The offset has zero Y, which lets Update compare
        // local death-zone heights with world Y directly.
        CameraManager.Instance.MainCam.Center += universalOffset;

        // Audio
        AssetManager.Instance.LoadMusic("ArenaTheme", "Assets/Sounds/Music/dova_Apocalypse_Doors_master.ogg");
        MusicManager.Instance.CurTrack = AssetManager.Instance.GetMusic("ArenaTheme");

        // Load Sprite
        AssetManager.Instance.LoadTexture("DeathZone", "Assets/Sprites/Arena/DeathZone.png");
        AssetManager.Instance.LoadTexture("DeathZone_Gradient", "Assets/Sprites/Arena/DeathZoneGradient.png");

        // Set Background Sprites
        Sprite bg = new Sprite(new Texture(AssetManager.Instance.GetTexture("Menu_BG")));
        // The origin is centred before the offset and the 4x scale are applied, so the background
        // scales around its own centre at x = -5000.
        Origin.SetOrigin(bg, Origin.Anchor.Center);
        background.Add(bg);
        bg.Position += universalOffset;
        bg.Scale *= 4;

        // Set Death Zone Sprites
        deathZone_mid = new Sprite(AssetManager.Instance.GetTexture("DeathZone"));
        deathZone_mid.Position += universalOffset;

        deathZoneAnimator_mid = new AnimatedObject(deathZone_mid, new SpriteAnimation[]
        {
            new SpriteAnimation("default", AssetManager.Instance.GetTexture("DeathZone"), 4, 1, 0, 4, 10f)
        });
        // Called before the origin is computed from TextureRect, so the origin below uses the rect
        // the animator has set rather than the texture's initial rect.
        deathZoneAnimator_mid.SyncSpriteTextureWithAnimation();

        // The origin is at half the width and 30% of the height. The position uses the same
        // formula Update applies every frame, so the sprite starts where the first update will put
        // it.
        deathZone_mid.Origin = new Vector2f(deathZone_mid.TextureRect.Width / 2, deathZone_mid.TextureRect.Height * 0.3f);
        deathZone_mid.Position = new Vector2f(0, deathZonePosition) + universalOffset;
        deathZone_mid.Scale *= 1.5f;
        foreground.Add(deathZone_mid);

        // Set Death Zone Sprites
        deathZone_left = new Sprite(AssetManager.Instance.GetTexture("DeathZone"));

        deathZoneAnimator_left = new AnimatedObject(deathZone_left, new SpriteAnimation[]
        {
            new SpriteAnimation("default", AssetManager.Instance.GetTexture("DeathZone"), 4, 1, 0, 4, 10f)
        });
        deathZoneAnimator_left.SyncSpriteTextureWithAnimation();

        deathZone_left.Origin = new Vector2f(deathZone_left.TextureRect.Width / 2, deathZone_left.TextureRect.Height * 0.3f);
        deathZone_left.Position = new Vector2f(-1400, deathZonePosition) + universalOffset;
        deathZone_left.Scale *= 1.5f;
        foreground.Add(deathZone_left);

        // Set Death Zone Sprites
        deathZone_right = new Sprite(AssetManager.Instance.GetTexture("DeathZone"));

        deathZoneAnimator_right = new AnimatedObject(deathZone_right, new SpriteAnimation[]
        {
            new SpriteAnimation("default", AssetManager.Instance.GetTexture("DeathZone"), 4, 1, 0, 4, 10f)
        });
        deathZoneAnimator_right.SyncSpriteTextureWithAnimation();

        deathZone_right.Origin = new Vector2f(deathZone_right.TextureRect.Width / 2, deathZone_right.TextureRect.Height * 0.3f);
        deathZone_right.Position = new Vector2f(1400, deathZonePosition) + universalOffset;
        deathZone_right.Scale *= 1.5f;
        foreground.Add(deathZone_right);

        // Set Death Zone Sprites
        deathZone_gradient = new Sprite(AssetManager.Instance.GetTexture("DeathZone_Gradient"));
        // The gradient is anchored at 25% of its height and stretched 10x wide and 5x tall. It
        // follows deathZonePosition like the strips.
        deathZone_gradient.Origin = new Vector2f(deathZone_gradient.TextureRect.Width / 2, deathZone_gradient.TextureRect.Height * 0.25f);
        deathZone_gradient.Position = new Vector2f(0, deathZonePosition) + universalOffset;
        deathZone_gradient.Scale = new Vector2f(10, 5);
        foreground.Add(deathZone_gradient);

        // Spawn Points offset
        for (int i = 0; i < spawnPoints.Length; i++)
            spawnPoints[i] += universalOffset;

        // Spawn Players
        int index = 0;
        // Devices are checked in a fixed order: WASD, ArrowKeys, then Controller1 to Controller8.
        // index counts joined players, so the first joined device always gets spawn point P1,
        // whichever device it is. For example, with only Controller2 and Controller5 joined, they
        // take slots 0 and 1.
        if (MainMenu.AllJoinedInputDevices["WASD"])
        {
            // Keyboard players use colours 8 and 9, and controller N uses colour N-1. The
            // indicator tinting loop below uses the same mapping.
            allPlayers[index] = new Player(
                Player.PlayerInput.WASD,
                ColorManager.Instance.playerColors[8],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
            index++;
        }  
         if (MainMenu.AllJoinedInputDevices["ArrowKeys"])
        {
            allPlayers[index] = new Player(
                Player.PlayerInput.ArrowKeys,
                ColorManager.Instance.playerColors[9],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
            index++;
        }
        if (MainMenu.AllJoinedInputDevices["Controller1"])
        {
            allPlayers[index] = new Player(
                Player.PlayerInput.Controller1,
                ColorManager.Instance.playerColors[0],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
            index++;
        }
        if (MainMenu.AllJoinedInputDevices["Controller2"])
        {
            allPlayers[index] = new Player(
                Player.PlayerInput.Controller2,
                ColorManager.Instance.playerColors[1],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
            index++;
        } 
        if (MainMenu.AllJoinedInputDevices["Controller3"])
        {
            allPlayers[index] = new Player(
                Player.PlayerInput.Controller3,
                ColorManager.Instance.playerColors[2],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
            index++;
        }
        if (MainMenu.AllJoinedInputDevices["Controller4"])
        {
            allPlayers[index] = new Player(
                Player.PlayerInput.Controller4,
                ColorManager.Instance.playerColors[3],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
            index++;
        }
        if (MainMenu.AllJoinedInputDevices["Controller5"])
        {
            allPlayers[index] = new Player(
                Player.PlayerInput.Controller5,
                ColorManager.Instance.playerColors[4],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
            index++;
        }
        if (MainMenu.AllJoinedInputDevices["Controller6"])
        {
            allPlayers[index] = new Player(
                Player.PlayerInput.Controller6,
                ColorManager.Instance.playerColors[5],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
            index++;
        }
        if (MainMenu.AllJoinedInputDevices["Controller7"])
        {
            allPlayers[index] = new Player(
                Player.PlayerInput.Controller7,
                ColorManager.Instance.playerColors[6],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
            index++;
        }
        // The last device needs no index++ because no slot follows it.
        if (MainMenu.AllJoinedInputDevices["Controller8"])
        {
            allPlayers[index] = new Player(
                Player.PlayerInput.Controller8,
                ColorManager.Instance.playerColors[7],
                spawnPoints[index],
                playerPointCount, playerSize, 0.4f, 50f, 3f);
        }

        // Slots are filled without gaps, so the first null means there are no more players. Each
        // player's point masses go into allGameObjects first, then its collider, then the player
        // itself.
        foreach (Player p in allPlayers)
        {
            if (p == null)
                break;

            foreach (var pm in p.Collider.Shape)
                allGameObjects.Add(pm);

            allGameObjects.Add(p.Collider);
            allGameObjects.Add(p);
        }

        // Arena

        Vector2f offset0 = new Vector2f(0, 500);
        offset0 += universalOffset;
        // Bottom platform: eight point masses around offset0, which is (0, 500) plus
        // universalOffset, i.e. (-5000, 500). The first point lands at (-4600, 950).
        SoftBody sb = new SoftBody(
        new PointMass[]
        {
            new PointMass(new Vector2f(400, 450)+offset0, 0, 0.97f, 5),
            new PointMass(new Vector2f(600, 200)+offset0, 0, 0.97f, 5),
            new PointMass(new Vector2f(900, 200)+offset0, 0, 0.97f, 5),
            new PointMass(new Vector2f(500, 700)+offset0, 0, 0.97f, 5),

            new PointMass(new Vector2f(-500, 700)+offset0, 0, 0.97f, 5),
            new PointMass(new Vector2f(-900, 200)+offset0, 0, 0.97f, 5),
            new PointMass(new Vector2f(-600, 200)+offset0, 0, 0.97f, 5),
            new PointMass(new Vector2f(-400, 450)+offset0, 0, 0.97f, 5),
        },
        Color.White, 0);

        // As with the players, the platform's point masses are added before the body that links
        // them.
        foreach (var pm in sb.Shape)
            allGameObjects.Add(pm);
        allGameObjects.Add(sb);

        // Arena Left Side

        Vector2f scale = new Vector2f(0.6f, 0.6f);

        // Left platform: local coordinates are scaled by 0.6, then shifted by (-1500, 0) and
        // universalOffset. The first point (-200, 200) becomes (-120, 120) + (-6500, 0) = (-6620,
        // 120).
        Vector2f offset1 = new Vector2f(-1500, 0);
        offset1 += universalOffset;
        SoftBody sb1 = new SoftBody(
        new PointMass[]
        {
            new PointMass(new Vector2f(-200* scale.X, 200* scale.Y)+offset1, 0, 0.97f, 5),
            new PointMass(new Vector2f(250* scale.X, 200* scale.Y)+offset1, 0, 0.97f, 5),
            new PointMass(new Vector2f(400* scale.X, 400* scale.Y)+offset1, 0, 0.97f, 5),
            new PointMass(new Vector2f(-400* scale.X, 400* scale.Y)+offset1, 0, 0.97f, 5),

            new PointMass(new Vector2f(-400* scale.X, -450* scale.Y)+offset1, 0, 0.97f, 5),
            new PointMass(new Vector2f(-200* scale.X, -300* scale.Y)+offset1, 0, 0.97f, 5),
        },
        Color.White, 0);

        foreach (var pm in sb1.Shape)
            allGameObjects.Add(pm);
        allGameObjects.Add(sb1);

        // Arena Right Side

        Vector2f offset2 = new Vector2f(1500, 0);
        offset2 += universalOffset;
        // Mirror of the left platform: the same points with X negated, placed around offset2 =
        // (-3500, 0).
        SoftBody sb2 = new SoftBody(
        new PointMass[]
        {
            new PointMass(new Vector2f(200* scale.X, 200* scale.Y)+offset2, 0, 0.97f, 5),
            new PointMass(new Vector2f(-250* scale.X, 200* scale.Y)+offset2, 0, 0.97f, 5),
            new PointMass(new Vector2f(-400* scale.X, 400* scale.Y)+offset2, 0, 0.97f, 5),
            new PointMass(new Vector2f(400* scale.X, 400* scale.Y)+offset2, 0, 0.97f, 5),

            new PointMass(new Vector2f(400* scale.X, -450* scale.Y)+offset2, 0, 0.97f, 5),
            new PointMass(new Vector2f(200* scale.X, -300* scale.Y)+offset2, 0, 0.97f, 5),
        },
        Color.White, 0);

        foreach (var pm in sb2.Shape)
            allGameObjects.Add(pm);
        allGameObjects.Add(sb2);
        // Arena Mid

        Vector2f offset3 = new Vector2f(0, -300);
        offset3 += universalOffset;
        // Small four-point platform around (-5000, -300), above the players' spawn height.
        SoftBody sb3 = new SoftBody(
        new PointMass[]
        {
            new PointMass(new Vector2f(-300, -100)+offset3, 0, 0.97f, 5),
            new PointMass(new Vector2f(300, -100)+offset3, 0, 0.97f, 5),
            new PointMass(new Vector2f(150, 50)+offset3, 0, 0.97f, 5),
            new PointMass(new Vector2f(-150, 50)+offset3, 0, 0.97f, 5),
        },
        Color.White, 0);

        foreach (var pm in sb3.Shape)
            allGameObjects.Add(pm);
        allGameObjects.Add(sb3);

        // Each of the ten device indicators is centred, scaled to 45% and tinted with its device's
        // player colour, including devices that did not join.
        for (int i = 0; i < inputSprites.Length; i++)
        {
            Origin.SetOrigin(inputSprites[i], Origin.Anchor.Center);
            inputSprites[i].Scale *= inputSpriteScale;
            if (i < 2)
                inputSprites[i].Color = ColorManager.Instance.playerColors[i+8];
            else
                inputSprites[i].Color = ColorManager.Instance.playerColors[i - 2];
            foreground.Add(inputSprites[i]);

            // CountDown
            countDownText = new Text("", AssetManager.Instance.GetFont("Arial"), 250);
            countDownText.Position = universalOffset;
            foreground.Add(countDownText);
            // Resets the countdown to its full 1.5 and loads the Land sound, which plays on each
            // countdown tick.
            curCountDown = countDown;
            fxCountDown = new Sound(AssetManager.Instance.GetSoundBuffer("Land"));

        }
        // From here on inputSprites follows allPlayers: index i is the i-th player's own device sprite.
        inputSprites = allPlayers.TakeWhile(p => p != null).Select(p => inputSprites[(int)p.playerInput]).ToArray();
    }

    public override void Update()
    {
        // CountDown
        if (curCountDown > 0)
        {
            // With countDown at 1.5, the thresholds below are 1.0 for "2" and 0.5 for "1". "3"
            // shows on the first frame.
            curCountDown -= TimeManager.Instance.GetDeltaTime();

            if (toggle == 0)
            {
                toggle++;
                countDownText.DisplayedString = "3";
                Origin.SetOrigin(countDownText, Origin.Anchor.Center);
                fxCountDown.Play();
            }

            // The checks run in sequence and each one needs the previous step. So even a delta
            // large enough to pass both thresholds still runs "3", "2" and "1" in order within one
            // frame, and "1" is the one left visible.
            if (curCountDown <= countDown / 3 * 2 && toggle == 1)
            {
                toggle++;
                countDownText.DisplayedString = "2";
                fxCountDown.Play();
            }

            if (curCountDown <= countDown / 3 * 1 && toggle == 2)
            {
                toggle++;
                countDownText.DisplayedString = "1";
                fxCountDown.Play();
            }

            // On the frame the count reaches zero, the text is removed and fxCountDown is replaced
            // with the Push sound. That is the sound eliminations play later.
            if (curCountDown <= 0)
            {
                foreground.Remove(countDownText);
                fxCountDown = new Sound(AssetManager.Instance.GetSoundBuffer("Push"));
                fxCountDown.Play();
            }

            // Locke Position
            for (int i = 0; i < allPlayers.Length; i++)
            {
                if (allPlayers[i] == null)
                    break;

                // Indicator index i follows join order, as allPlayers does, so each player gets its
                // own device's sprite in its own colour.
                inputSprites[i].Position = new Vector2f(allPlayers[i].Collider.ShapeCenter.X, allPlayers[i].Collider.ShapeCenter.Y - inputSpriteYOffset);
                    
                // On that final countdown frame, the indicators are moved to (0, 0) instead of
                // above the players.
                if (curCountDown <= 0)
                    inputSprites[i].Position = new Vector2f();
            }
        }
        else
        {
            // base.Update runs only in this branch, so it is not called on any frame of the
            // countdown.
            base.Update();

            // Input Sprites

            for (int i = 0; i < allPlayers.Length; i++)
            {

                // Uses continue rather than break because eliminations leave null gaps, and the
                // players after a gap must still be handled.
                if (allPlayers[i] == null)
                    continue;

                // Each camera edge is taken as Center plus or minus Size / CamZoom. For example,
                // with CamZoom 2, Center.X -5000 and Size.X 1920, the left edge is -5960.
                Vector2f camLeftPosition = new Vector2f(CameraManager.Instance.MainCam.Center.X - (CameraManager.Instance.MainCam.Size.X / CameraManager.Instance.CamZoom), 0);
                Console.WriteLine(camLeftPosition);
                // A player counts as off the left side when its centre X is below the edge plus
                // outsideOfBoundsOffset (-5860 in that example). The indicator is then pinned at
                // the edge plus outsideOfBoundsInnset, also -5860, at the player's height.
                if (allPlayers[i].Collider.ShapeCenter.X < CameraManager.Instance.MainCam.Center.X - (CameraManager.Instance.MainCam.Size.X / CameraManager.Instance.CamZoom) + outsideOfBoundsOffset)
                {
                    // If the player is also above the top edge, the indicator goes to the top-left
                    // corner instead.
                    if (allPlayers[i].Collider.ShapeCenter.Y < CameraManager.Instance.MainCam.Center.Y - (CameraManager.Instance.MainCam.Size.Y / CameraManager.Instance.CamZoom) + outsideOfBoundsOffset)
                        inputSprites[i].Position = new Vector2f(CameraManager.Instance.MainCam.Center.X - (CameraManager.Instance.MainCam.Size.X / CameraManager.Instance.CamZoom) + outsideOfBoundsInnset,
                            CameraManager.Instance.MainCam.Center.Y - (CameraManager.Instance.MainCam.Size.Y / CameraManager.Instance.CamZoom) + outsideOfBoundsInnset);
                    else
                        inputSprites[i].Position = new Vector2f(CameraManager.Instance.MainCam.Center.X - (CameraManager.Instance.MainCam.Size.X / CameraManager.Instance.CamZoom) + outsideOfBoundsInnset
                            , allPlayers[i].Collider.ShapeCenter.Y);
                        
                }
                else if (allPlayers[i].Collider.ShapeCenter.X > CameraManager.Instance.MainCam.Center.X + (CameraManager.Instance.MainCam.Size.X / CameraManager.Instance.CamZoom) - outsideOfBoundsOffset)
                {
                    // The right side mirrors the left: the edge is Center.X + Size.X / CamZoom,
                    // with the offset and inset subtracted. The indicator goes to the top-right
                    // corner when the player is also above the top edge.
                    if (allPlayers[i].Collider.ShapeCenter.Y < CameraManager.Instance.MainCam.Center.Y - (CameraManager.Instance.MainCam.Size.Y / CameraManager.Instance.CamZoom) + outsideOfBoundsOffset)
                        inputSprites[i].Position = new Vector2f(CameraManager.Instance.MainCam.Center.X + (CameraManager.Instance.MainCam.Size.X / CameraManager.Instance.CamZoom) - outsideOfBoundsInnset,
                            CameraManager.Instance.MainCam.Center.Y - (CameraManager.Instance.MainCam.Size.Y / CameraManager.Instance.CamZoom) + outsideOfBoundsInnset);
                    else
                        inputSprites[i].Position = new Vector2f(CameraManager.Instance.MainCam.Center.X + (CameraManager.Instance.MainCam.Size.X / CameraManager.Instance.CamZoom) - outsideOfBoundsInnset
                            , allPlayers[i].Collider.ShapeCenter.Y);
                }
                else if (allPlayers[i].Collider.ShapeCenter.Y < CameraManager.Instance.MainCam.Center.Y - (CameraManager.Instance.MainCam.Size.Y / CameraManager.Instance.CamZoom) + outsideOfBoundsOffset)
                {
                    // Only the left, right and top edges are tested. Above the top, the indicator
                    // follows the player's X at the top inset. A player inside all three edges
                    // gets its indicator moved to (0, 0).
                    inputSprites[i].Position = new Vector2f(allPlayers[i].Collider.ShapeCenter.X, CameraManager.Instance.MainCam.Center.Y - (CameraManager.Instance.MainCam.Size.Y / CameraManager.Instance.CamZoom) + outsideOfBoundsInnset);
                }
                else
                inputSprites[i].Position = new Vector2f();
            }

            // Death Animations
            deathZoneAnimator_mid.Update();
            deathZoneAnimator_left.Update();
            deathZoneAnimator_right.Update();


            // Death Zone

            deathZonePosition -= deathZoneSpeed * TimeManager.Instance.GetDeltaTime();

            // universalOffset only adds to X, so all four sprites share the zone's current Y.
            deathZone_gradient.Position = new Vector2f(0, deathZonePosition) + universalOffset;
            deathZone_mid.Position = new Vector2f(0, deathZonePosition)+ universalOffset;
            deathZone_left.Position = new Vector2f(-1400, deathZonePosition) + universalOffset;
            deathZone_right.Position = new Vector2f(1400, deathZonePosition) + universalOffset;

            Gizmos.DrawLine(new Vector2f(-1000, deathZonePosition + deathZoneOffset)+ universalOffset, 
                new Vector2f(1000, deathZonePosition + deathZoneOffset) + universalOffset, Color.Red);
            Gizmos.DrawLine(new Vector2f(-1000,deathZonePosition - cameraOffset) + universalOffset,
                new Vector2f(1000, deathZonePosition - cameraOffset)+ universalOffset, Color.Blue);

            // Clamps the camera centre Y to at most deathZonePosition - 500, so the view never
            // sits lower than 500 above the zone.
            if (CameraManager.Instance.MainCam.Center.Y > deathZonePosition - cameraOffset)
                CameraManager.Instance.MainCam.Center = new Vector2f(CameraManager.Instance.MainCam.Center.X, deathZonePosition - cameraOffset);

            // Count Players
            byte playerCount = 0;

            // Kill Players
            for (int i = 0; i < allPlayers.Length; i++)
            {
                if (allPlayers[i] == null)
                    continue;

                // playerCount counts the players alive at the start of this check, including anyone
                // eliminated in this same pass. A single survivor therefore ends the round only on
                // the next frame.
                playerCount++;

                // Compares against the local deathZonePosition. This matches world space only
                // because universalOffset has zero Y.
                if (allPlayers[i].Collider.ShapeCenter.Y > deathZonePosition + deathZoneOffset)
                {
                    // Indicator index i matches player slot i, so the eliminated player's own
                    // indicator is moved to (0, 0).
                    inputSprites[i].Position = new Vector2f();
                    allPlayers[i].Collider.OutlineColor = deadPlayerColor;
                    // The player keeps its collider and stays in allGameObjects. It is blackened
                    // and its input is set to Locked, and only its reference in allPlayers is
                    // cleared.
                    allPlayers[i].playerInput = Player.PlayerInput.Locked;
                    allPlayers[i] = null;
                    // After the countdown, this plays the Push sound.
                    fxCountDown.Play();
                }
            }
            
            // Only one player left
            if (playerCount <= 1)
            {
                // Find Living Players; Locked stays when nobody is left
                winner = Player.PlayerInput.Locked;
                // At most one slot is still non-null here, since playerCount counted every slot
                // that was non-null at the start of the pass.
                foreach (Player p in allPlayers)
                {
                    if (p != null)
                        winner = p.playerInput;
                }

                // winner is static, so its value survives the scene change.
                SceneManager.Instance.LoadScene("Podium");
            }

            // Spawn Points
            foreach(Vector2f sp in spawnPoints)
                Gizmos.DrawCircle(sp, 30, Color.Yellow, Origin.Anchor.Center);


        }
    }

}
