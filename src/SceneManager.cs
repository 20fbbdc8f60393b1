/// <summary>
/// Holds the registered scenes and the one that runs.
/// </summary>
public class SceneManager
{
    public static SceneManager Instance { get; } = new SceneManager();

    private Dictionary<string, Func<Scene>> scenes = new Dictionary<string, Func<Scene>>();

    /// <summary>
    /// An ErrorScene until a registered scene is loaded.
    /// </summary>
    public Scene CurrentScene { get; private set; } = new ErrorScene();

    public void AddScene(string name, Func<Scene> createScene)
    {
        scenes[name] = createScene;
    }

    /// <summary>
    /// Every load makes a new instance, since scenes keep their state in fields. It becomes the
    /// current scene before its Initialize runs, so a scene may load another from there.
    /// </summary>
    public void LoadScene(string name)
    {
        Scene scene = scenes.TryGetValue(name, out Func<Scene>? createScene) ? createScene() : new ErrorScene();
        CurrentScene = scene;
        scene.Initialize();
    }
}
