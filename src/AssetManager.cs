using SFML.Audio;
using SFML.Graphics;

/// <summary>
/// Loads each asset once from its file and hands it out by name.
/// </summary>
public class AssetManager
{
    public static AssetManager Instance { get; } = new AssetManager();

    private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
    private Dictionary<string, Music> music = new Dictionary<string, Music>();
    private Dictionary<string, Font> fonts = new Dictionary<string, Font>();
    private Dictionary<string, SoundBuffer> soundBuffers = new Dictionary<string, SoundBuffer>();

    public void LoadTexture(string name, string path) => Load(textures, name, () => new Texture(path));
    public void LoadMusic(string name, string path) => Load(music, name, () => new Music(path));
    public void LoadFont(string name, string path) => Load(fonts, name, () => new Font(path));
    public void LoadSoundBuffer(string name, string path) => Load(soundBuffers, name, () => new SoundBuffer(path));

    public Texture GetTexture(string name) => textures[name];
    public Music GetMusic(string name) => music[name];
    public Font GetFont(string name) => fonts[name];
    public SoundBuffer GetSoundBuffer(string name) => soundBuffers[name];

    /// <summary>
    /// A name that is already loaded keeps its asset; the file is not read again.
    /// </summary>
    private static void Load<T>(Dictionary<string, T> assets, string name, Func<T> load)
    {
        if (!assets.ContainsKey(name))
        {
            assets[name] = load();
        }
    }
}
