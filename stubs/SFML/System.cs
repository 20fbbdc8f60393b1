// Stand-in for SFML.Net's SFML.System over CSFML (Debian's libcsfml-dev), since NuGet here serves no
// SFML.Net package: only the members this game calls.
using System.Runtime.InteropServices;

namespace SFML.System
{
    /// <summary>
    /// Laid out as CSFML's sfVector2f, so it is handed to and from CSFML as it is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2f
    {
        public float X;
        public float Y;

        public Vector2f(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2f operator +(Vector2f a, Vector2f b) => new(a.X + b.X, a.Y + b.Y);
        public static Vector2f operator -(Vector2f a, Vector2f b) => new(a.X - b.X, a.Y - b.Y);
        public static Vector2f operator -(Vector2f v) => new(-v.X, -v.Y);
        public static Vector2f operator *(Vector2f v, float f) => new(v.X * f, v.Y * f);
        public static Vector2f operator *(float f, Vector2f v) => v * f;
        public static Vector2f operator /(Vector2f v, float f) => new(v.X / f, v.Y / f);

        public override string ToString() => $"[Vector2f] X({X}) Y({Y})";
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2i
    {
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector2u
    {
        public uint X;
        public uint Y;
    }

    /// <summary>
    /// The CSFML libraries the stand-in hands on to, and the check that a resource loaded.
    /// </summary>
    internal static class CSFML
    {
        public const string Graphics = "csfml-graphics";
        public const string Window = "csfml-window";
        public const string Audio = "csfml-audio";

        /// <summary>
        /// CSFML answers a file it cannot load with a null pointer; SFML.Net throws instead.
        /// </summary>
        public static IntPtr Loaded(IntPtr resource, string filename)
        {
            if (resource == IntPtr.Zero)
            {
                throw new IOException($"Failed to load {filename}");
            }
            return resource;
        }
    }
}
