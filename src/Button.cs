/*
 * A clickable rectangle with a centred text label that changes colour on hover and press and
 * raises three callbacks. Hover colour is set by mouse-move events. Press, hold and release are
 * found in Update by polling InputManager each frame. The press state lives in the rectangle's
 * fill colour: while it equals PressedColor, hover updates are skipped and OnClickHold fires. Draw
 * copies the GameObject Position and Scale onto both shapes every frame.
 */
using static Origin;
using SFML.Graphics;
using SFML.System;
using SFML.Window;

public class Button : GameObject
{
    /// <summary>
    /// Window whose MouseMoved event drives hover colouring; Draw uses its own parameter of the
    /// same name, not this field.
    /// </summary>
    private RenderWindow window;

    private Text text;
    private RectangleShape buttonRect;

    /// <summary>
    /// Invoked once, in the Update where a left press starts inside the rectangle's bounds.
    /// </summary>
    public Action? OnClickDown;
    /// <summary>
    /// Invoked on every Update while the fill colour equals PressedColor, including the frame of
    /// the press itself.
    /// </summary>
    public Action? OnClickHold;
    /// <summary>
    /// Invoked on left release only if the button is in the pressed colour, whether or not the
    /// cursor is still over it.
    /// </summary>
    public Action? OnClickUp;

    //Text properties
    public string Text
    {
        get { return text.DisplayedString; }
        set { text.DisplayedString = value; }
    }
    public Color TextColor
    {
        get { return text.FillColor; }
        set { text.FillColor = value; }
    }
    public uint FontSize
    {
        get { return text.CharacterSize; }
        set { text.CharacterSize = value; }
    }
    public Font Font
    {
        get { return text.Font; }
        set { text.Font = value; }
    }

    //Button properties
    public Vector2f Size
    {
        get { return buttonRect.Size; }
        set { buttonRect.Size = value; }
    }
    /// <summary>
    /// These colours are read only when a state change repaints the rectangle, so setting one does
    /// not recolour the button until the next hover or press.
    /// </summary>
    public Color BackgroundColor { get; set; }
    public Color HoverColor { get; set; }
    public Color PressedColor { get; set; }

    public Button(string text, Vector2f position, Vector2f size, uint fontSize, Font font, Color textColor, Color backgroundColor, Color hoverColor, Color pressedColor, RenderWindow renderWindow)
    {
        window = renderWindow;

        window.MouseMoved += OnMouseMoved;

        Position = position;

        //Init Text
        this.text = new Text(text, font, fontSize);
        this.text.DisplayedString = text;
        this.text.FillColor = textColor;
        // Centres the label horizontally on its measured width; vertically it uses half the
        // character size, in integer division, so size 21 gives an origin y of 10.
        this.text.Origin = new Vector2f(this.text.GetGlobalBounds().Width / 2, FontSize / 2);
        //Init Button
        buttonRect = new RectangleShape(size);
        BackgroundColor = backgroundColor;
        HoverColor = hoverColor;
        PressedColor = pressedColor;
        buttonRect.FillColor = BackgroundColor;

        // Only the rectangle's origin is set here; the label keeps the origin computed above.
        SetOrigin(Anchor.Center);

        InputManager.Instance.OnMouseMove += OnMouseMoved;
    }

    private void OnMouseMoved(object? sender, MouseMoveEventArgs e)
    {
        // While pressed, hovering must not overwrite PressedColor, or the press state held in the
        // fill colour would be lost before the release.
        if (buttonRect.FillColor == PressedColor) return;
        //hovering
        var mousePos = InputManager.Instance.GetMouseWorldPos();
        buttonRect.FillColor = buttonRect.GetGlobalBounds().Contains(mousePos.X, mousePos.Y) ? HoverColor : BackgroundColor;
    }

    public override void Update()
    {
        // Disabled buttons ignore clicks, but the mouse-move handler has no such check and can
        // still change the hover colour.
        if (!Enabled) return;
        if (InputManager.Instance.GetMouseButtonDown(Mouse.Button.Left))
        {
            var mousePos = InputManager.Instance.GetMouseWorldPos();
            if (buttonRect.GetGlobalBounds().Contains(mousePos.X, mousePos.Y))
            {
                buttonRect.FillColor = PressedColor;
                OnClickDown?.Invoke();
                Debug.Log("Button Pressed", Debug.Category.UI);
            }
        }
        // Checked after the press test, so OnClickHold fires in the same frame as OnClickDown.
        if (buttonRect.FillColor == PressedColor)
        {
            OnClickHold?.Invoke();
            Debug.Log("Button Hold", Debug.Category.UI);
        }

        if (InputManager.Instance.GetMouseButtonUp(Mouse.Button.Left))
        {
            // A release only counts if the press began on this button; a press started elsewhere
            // never sets PressedColor here.
            if (buttonRect.FillColor == PressedColor)
            {
                OnClickUp?.Invoke();

                Debug.Log("Button Up", Debug.Category.UI);

                var mousePos = InputManager.Instance.GetMouseWorldPos();
                // Chooses hover or background by the cursor's place at release, which also ends
                // the press state.
                if (buttonRect.GetGlobalBounds().Contains(mousePos.X, mousePos.Y))
                {
                    buttonRect.FillColor = HoverColor;
                }
                else
                {
                    buttonRect.FillColor = BackgroundColor;
                }
            }
        }
    }

    public override void Draw(RenderWindow window)
    {
        if (!Enabled) return;

        // Copying Position and Scale each frame lets GameObject transforms reach the shapes
        // without touching them directly.
        buttonRect.Position = Position;
        buttonRect.Scale = Scale;
        window.Draw(buttonRect);

        // The rectangle's origin is its centre, so the label's centred origin goes on Position.
        text.Position = Position + new Vector2f(0, -5);
        text.Scale = Scale;
        window.Draw(text);
    }


    /// <summary>
    /// Each case passes the same anchor on to the rectangle; an anchor value with no case leaves
    /// the origin unchanged.
    /// </summary>
    public void SetOrigin(Anchor anchor)
    {
        switch (anchor)
        {
            case Anchor.Center:
                Origin.SetOrigin(buttonRect, Anchor.Center);
                break;

            case Anchor.Left:
                Origin.SetOrigin(buttonRect, Anchor.Left);
                break;

            case Anchor.Up:
                Origin.SetOrigin(buttonRect, Anchor.Up);
                break;

            case Anchor.Right:
                Origin.SetOrigin(buttonRect, Anchor.Right);
                break;

            case Anchor.Down:
                Origin.SetOrigin(buttonRect, Anchor.Down);
                break;

            case Anchor.UpLeft:
                Origin.SetOrigin(buttonRect, Anchor.UpLeft);
                break;

            case Anchor.UpRight:
                Origin.SetOrigin(buttonRect, Anchor.UpRight);
                break;

            case Anchor.DownRight:
                Origin.SetOrigin(buttonRect, Anchor.DownRight);
                break;

            case Anchor.DownLeft:
                Origin.SetOrigin(buttonRect, Anchor.DownLeft);
                break;
        }
    }
}
