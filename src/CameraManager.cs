using SFML.Graphics;
using SFML.System;

/// <summary>
/// Owns the view every scene is drawn through; its size is the window's size times the zoom.
/// </summary>
public class CameraManager
{
    public static CameraManager Instance { get; } = new CameraManager();

    private static readonly Vector2f VIEW_SIZE = new Vector2f(1920, 1080);
    /// <summary>
    /// Share of the way to CamZoom covered per second.
    /// </summary>
    private const float ZOOM_SPEED = 2f;

    public View MainCam { get; } = new View(new Vector2f(), VIEW_SIZE);
    /// <summary>
    /// The zoom the camera eases toward; 2 shows twice the width and height.
    /// </summary>
    public float CamZoom { get; set; } = 1;
    private float curZoom = 1;

    /// <summary>
    /// Called once per frame after the scene's updates.
    /// </summary>
    public void Update()
    {
        curZoom = Utils.Lerp(curZoom, CamZoom, MathF.Min(1, ZOOM_SPEED * TimeManager.Instance.GetDeltaTime()));
        MainCam.Size = VIEW_SIZE * curZoom;
    }

    public void ResetCameraZoom()
    {
        CamZoom = 1;
        curZoom = 1;
        MainCam.Size = VIEW_SIZE;
    }
}
