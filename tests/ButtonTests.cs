/*
 * Places a real Button in ButtonScene, drives the system pointer with xdotool through
 * TestGame.Xdo, and checks its fill colour, its down, hold and up events, and where its label
 * lands, reading private fields by reflection.
 */
using System.Reflection;
using SFML.Graphics;
using SFML.System;
using Xunit;

public class ButtonTests
{
    /// <summary>
    /// Three distinct greys, so FillColor alone tells idle, hovered and pressed apart.
    /// </summary>
    private static readonly Color background = new Color(40, 40, 40), hover = new Color(80, 80, 80), pressed = new Color(120, 120, 120);

    private static Button AddButton()
    {
        TestGame.Load("ButtonScene");
        Button button = new Button("Play", new Vector2f(), new Vector2f(300, 100), 40, AssetManager.Instance.GetFont("Arial"),
            Color.White, background, hover, pressed, Program.Window);
        TestGame.Current.allGameObjects.Add(button);
        return button;
    }

    private static T Field<T>(Button button, string name)
    {
        return (T)typeof(Button).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(button)!;
    }

    [Fact]
    public void HoverPressHoldAndRelease()
    {
        Button button = AddButton();
        RectangleShape rect = Field<RectangleShape>(button, "buttonRect");
        int down = 0, hold = 0, up = 0;
        button.OnClickDown += () => down++;
        button.OnClickHold += () => hold++;
        button.OnClickUp += () => up++;
        try
        {
            // The window fills the screen, so its centre is the world's origin.
            TestGame.Xdo("mousemove 100 100 mousemove 960 540");
            // The first move makes the pointer change position even if it started at the centre.
            TestGame.RunFor(0.1f);
            Assert.Equal(hover, rect.FillColor);

            TestGame.Xdo("mousedown 1");
            TestGame.RunFor(0.2f);
            Assert.Equal(pressed, rect.FillColor);
            Assert.Equal(1, down);
            // Hold fires repeatedly while the button stays down, while down fires once.
            Assert.True(hold > 1);

            TestGame.Xdo("mouseup 1");
            TestGame.RunFor(0.1f);
            Assert.Equal(1, up);
            Assert.Equal(hover, rect.FillColor);

            TestGame.Xdo("mousemove 100 100");
            TestGame.RunFor(0.1f);
            Assert.Equal(background, rect.FillColor);
        }
        finally
        {
            // Releases the mouse even when an assertion fails, so it is not held into later tests.
            TestGame.Xdo("mouseup 1");
        }
    }

    [Fact]
    public void LabelIsCentredOnTheButton()
    {
        Button button = AddButton();
        TestGame.RunFor(0.05f);
        FloatRect label = Field<Text>(button, "text").GetGlobalBounds();
        // The button's position is the origin, so the label's centre is expected there, with a
        // looser vertical margin.
        Assert.InRange(label.Left + label.Width / 2, -5, 5);
        Assert.InRange(label.Top + label.Height / 2, -8, 8);
    }
}
