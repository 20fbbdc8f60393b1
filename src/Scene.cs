/*
 * Base scene that owns the game objects and four draw lists and drives them every frame. Update
 * and FixedUpdate forward to each GameObject, and Draw paints background, midground, lines, game
 * objects and foreground in that order.
 */
using SFML.Graphics;

public abstract class Scene
{
    public List<GameObject> allGameObjects = new List<GameObject>();
    public List<Drawable> background = new List<Drawable>();
    public List<Drawable> midground = new List<Drawable>();
    public List<Drawable> foreground = new List<Drawable>();
    public List<Drawable> lines = new List<Drawable>();

    public virtual void Initialize()
    {
        // delete old SoftbodyObjects from old scene, which the Collision-Manager still "remembers"
        SoftBodyPhysics.SoftBodyCollisionManager.Instance.allSoftbodies.Clear();
        
        // reset the camera-zoom so lerp works properly
        CameraManager.Instance.ResetCameraZoom();

        // Centres the camera on (0,0), the point the menu scenes lay their sprites out around.
        CameraManager.Instance.MainCam.Center = new();
    }
    
    public virtual void Update()
    {
        foreach (GameObject go in allGameObjects)
        {
            go.Update();
        }
    }

    public virtual void FixedUpdate()
    {
        foreach (GameObject go in allGameObjects)
        {
            go.FixedUpdate();
        }
        // The index loop re-reads Count on each pass, so objects added during MandatoryFixedUpdate
        // are processed in the same call, while the foreach above throws if the list changes.
        for (int i = 0; i < allGameObjects.Count; i++)
        {
            allGameObjects[i].MandatoryFixedUpdate();
        }
    }

    public virtual void Draw(RenderWindow window)
    {
        foreach (Drawable drawable in background)
        {
            window.Draw(drawable);
        }
        
        foreach (Drawable drawable in midground)
        {
            window.Draw(drawable);
        }

        foreach (Drawable drawable in lines)
        {
            window.Draw(drawable);
        }
        // Cleared after each draw, so anything in lines shows for one frame only and must be added
        // again every frame.
        lines.Clear();
        
        for (int i = 0; i < allGameObjects.Count; i++)
        {
            allGameObjects[i].Draw(window);
        }
        
        foreach (Drawable drawable in foreground)
        {
            window.Draw(drawable);
        }
    }
}
