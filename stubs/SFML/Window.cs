// Stand-in for SFML.Net's SFML.Window over CSFML (Debian's libcsfml-dev), since NuGet here serves no
// SFML.Net package: only the members this game calls, each handed on to csfml-window.
using System.Runtime.InteropServices;
using SFML.Graphics;
using SFML.System;

namespace SFML.Window
{
    /// <summary>
    /// Laid out as CSFML's sfVideoMode.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VideoMode
    {
        public uint Width;
        public uint Height;
        public uint BitsPerPixel;

        public VideoMode(uint width, uint height, uint bitsPerPixel = 32)
        {
            Width = width;
            Height = height;
            BitsPerPixel = bitsPerPixel;
        }
    }

    public class MouseMoveEventArgs : EventArgs
    {
        public int X;
        public int Y;

        public MouseMoveEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public static class Keyboard
    {
        /// <summary>
        /// The keys this game reads, with CSFML's sfKeyCode values.
        /// </summary>
        public enum Key
        {
            A = 0,
            D = 3,
            E = 4,
            S = 18,
            W = 22,
            LControl = 37,
            LShift = 38,
            RControl = 41,
            RShift = 42,
            Space = 57,
            Left = 71,
            Right = 72,
            Up = 73,
            Down = 74
        }

        public static bool IsKeyPressed(Key key) => sfKeyboard_isKeyPressed(key);

        [DllImport(CSFML.Window)] private static extern bool sfKeyboard_isKeyPressed(Key key);
    }

    public static class Mouse
    {
        public enum Button
        {
            Left,
            Right,
            Middle,
            XButton1,
            XButton2
        }

        public static bool IsButtonPressed(Button button) => sfMouse_isButtonPressed(button);

        public static Vector2i GetPosition(RenderWindow relativeTo) => sfMouse_getPositionRenderWindow(relativeTo.CPointer);

        [DllImport(CSFML.Window)] private static extern bool sfMouse_isButtonPressed(Button button);
        [DllImport(CSFML.Graphics)] private static extern Vector2i sfMouse_getPositionRenderWindow(IntPtr relativeTo);
    }

    public static class Joystick
    {
        public enum Axis
        {
            X
        }

        public static bool IsButtonPressed(uint joystick, uint button) => sfJoystick_isButtonPressed(joystick, button);

        /// <summary>
        /// From -100 to 100; 0 for a joystick that is not connected.
        /// </summary>
        public static float GetAxisPosition(uint joystick, Axis axis) => sfJoystick_getAxisPosition(joystick, axis);

        [DllImport(CSFML.Window)] private static extern bool sfJoystick_isButtonPressed(uint joystick, uint button);
        [DllImport(CSFML.Window)] private static extern float sfJoystick_getAxisPosition(uint joystick, Axis axis);
    }
}
