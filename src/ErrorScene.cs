/*
 * Shows a centred error message when no valid scene is active. Initialize builds the text and adds
 * it to midground. Draw then also draws it directly after the base draw, with a null check for
 * calls made before Initialize.
 */
using SFML.Graphics;

public class ErrorScene : Scene
{
    private Text message;

    public override void Initialize()
    {
        base.Initialize();

        message = new Text(
            "Error: There is no valid active Scene!\nMake sure you set an existing Scene using SceneManager.Instance.LoadScene()",
            AssetManager.Instance.GetFont("Arial"),
            50);
        Origin.SetOrigin(message, Origin.Anchor.Center);
        midground.Add(message);
    }

    public override void Draw(RenderWindow window)
    {
        base.Draw(window);
        if (message != null)
        {
            window.Draw(message);
        }
    }
}
