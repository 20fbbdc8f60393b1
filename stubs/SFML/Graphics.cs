// Stand-in for SFML.Net's SFML.Graphics over CSFML (Debian's libcsfml-dev), since NuGet here serves no
// SFML.Net package: only the members this game calls, each handed on to csfml-graphics.
using System.Runtime.InteropServices;
using System.Text;
using SFML.System;
using SFML.Window;

namespace SFML.Graphics
{
    /// <summary>
    /// Laid out as CSFML's sfColor.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte red, byte green, byte blue, byte alpha = 255)
        {
            R = red;
            G = green;
            B = blue;
            A = alpha;
        }

        /// <summary>
        /// Only seven named colors exist in this stub; SFML.Net also defines others, such as Green
        /// and Cyan.
        /// </summary>
        public static readonly Color Black = new(0, 0, 0);
        public static readonly Color White = new(255, 255, 255);
        public static readonly Color Red = new(255, 0, 0);
        public static readonly Color Blue = new(0, 0, 255);
        public static readonly Color Yellow = new(255, 255, 0);
        public static readonly Color Magenta = new(255, 0, 255);
        public static readonly Color Transparent = new(0, 0, 0, 0);

        public static bool operator ==(Color a, Color b) => a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A;
        public static bool operator !=(Color a, Color b) => !(a == b);
        public override bool Equals(object? obj) => obj is Color other && this == other;
        public override int GetHashCode() => HashCode.Combine(R, G, B, A);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct FloatRect
    {
        public float Left;
        public float Top;
        public float Width;
        public float Height;

        public FloatRect(float left, float top, float width, float height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// A rectangle with negative width or height holds no point in this stub, unlike SFML.Net,
        /// which tests against the smaller and larger edge on each axis so either sign works.
        /// </summary>
        public bool Contains(float x, float y) => x >= Left && x < Left + Width && y >= Top && y < Top + Height;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct IntRect
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;

        public IntRect(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// Draw takes only the window in this stub; SFML.Net's Drawable.Draw takes a RenderTarget and
    /// RenderStates, so a caller there can pass its own transform, blend mode or texture.
    /// </summary>
    public interface Drawable
    {
        void Draw(RenderWindow target);
    }

    /// <summary>
    /// Laid out as CSFML's sfTransform, a 3 x 3 matrix.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Transform
    {
        public float M00, M01, M02, M10, M11, M12, M20, M21, M22;
    }

    /// <summary>
    /// Laid out as CSFML's sfRenderStates: blend mode, transform, texture and shader.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RenderStates
    {
        public int ColorSrcFactor, ColorDstFactor, ColorEquation, AlphaSrcFactor, AlphaDstFactor, AlphaEquation;
        public Transform Transform;
        public IntPtr Texture;
        public IntPtr Shader;
    }

    /// <summary>
    /// Position, origin, scale and rotation are kept in a CSFML sfTransformable and handed to the
    /// draw call as its transform, so each drawable keeps only its own look natively.
    /// </summary>
    public abstract class Transformable : Drawable
    {
        private readonly IntPtr transformable = sfTransformable_create();

        public Vector2f Position
        {
            get => sfTransformable_getPosition(transformable);
            set => sfTransformable_setPosition(transformable, value);
        }
        public Vector2f Origin
        {
            get => sfTransformable_getOrigin(transformable);
            set => sfTransformable_setOrigin(transformable, value);
        }
        public Vector2f Scale
        {
            get => sfTransformable_getScale(transformable);
            set => sfTransformable_setScale(transformable, value);
        }
        public float Rotation
        {
            get => sfTransformable_getRotation(transformable);
            set => sfTransformable_setRotation(transformable, value);
        }

        public abstract FloatRect GetLocalBounds();

        public FloatRect GetGlobalBounds()
        {
            Transform transform = sfTransformable_getTransform(transformable);
            return sfTransform_transformRect(ref transform, GetLocalBounds());
        }

        public abstract void Draw(RenderWindow target);

        /// <summary>
        /// SFML's default states (alpha blending: source alpha, one minus source alpha; one, one
        /// minus source alpha) with this object's transform.
        /// </summary>
        internal RenderStates States => new RenderStates
        {
            ColorSrcFactor = 6, ColorDstFactor = 7, AlphaSrcFactor = 1, AlphaDstFactor = 7,
            Transform = sfTransformable_getTransform(transformable)
        };

        /// <summary>
        /// Native memory is freed only by finalizers in this stub; SFML.Net's graphics classes also
        /// implement IDisposable, so Dispose can free it at once.
        /// </summary>
        ~Transformable() => sfTransformable_destroy(transformable);

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfTransformable_create();
        [DllImport(CSFML.Graphics)] private static extern void sfTransformable_destroy(IntPtr transformable);
        [DllImport(CSFML.Graphics)] private static extern void sfTransformable_setPosition(IntPtr transformable, Vector2f position);
        [DllImport(CSFML.Graphics)] private static extern Vector2f sfTransformable_getPosition(IntPtr transformable);
        [DllImport(CSFML.Graphics)] private static extern void sfTransformable_setOrigin(IntPtr transformable, Vector2f origin);
        [DllImport(CSFML.Graphics)] private static extern Vector2f sfTransformable_getOrigin(IntPtr transformable);
        [DllImport(CSFML.Graphics)] private static extern void sfTransformable_setScale(IntPtr transformable, Vector2f scale);
        [DllImport(CSFML.Graphics)] private static extern Vector2f sfTransformable_getScale(IntPtr transformable);
        [DllImport(CSFML.Graphics)] private static extern void sfTransformable_setRotation(IntPtr transformable, float angle);
        [DllImport(CSFML.Graphics)] private static extern float sfTransformable_getRotation(IntPtr transformable);
        [DllImport(CSFML.Graphics)] private static extern Transform sfTransformable_getTransform(IntPtr transformable);
        [DllImport(CSFML.Graphics)] private static extern FloatRect sfTransform_transformRect(ref Transform transform, FloatRect rectangle);
    }

    /// <summary>
    /// Texture, like Font and View, has no finalizer or Dispose in this stub, so its native object
    /// is never freed; SFML.Net frees it on Dispose or finalization.
    /// </summary>
    public class Texture
    {
        internal readonly IntPtr CPointer;

        public Texture(string filename)
        {
            CPointer = CSFML.Loaded(sfTexture_createFromFile(filename, IntPtr.Zero), filename);
        }

        public Texture(Texture copy)
        {
            CPointer = sfTexture_copy(copy.CPointer);
        }

        public bool Smooth
        {
            get => sfTexture_isSmooth(CPointer);
            set => sfTexture_setSmooth(CPointer, value);
        }

        public Vector2u Size => sfTexture_getSize(CPointer);

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfTexture_createFromFile(string filename, IntPtr area);
        [DllImport(CSFML.Graphics)] private static extern IntPtr sfTexture_copy(IntPtr texture);
        [DllImport(CSFML.Graphics)] private static extern void sfTexture_setSmooth(IntPtr texture, bool smooth);
        [DllImport(CSFML.Graphics)] private static extern bool sfTexture_isSmooth(IntPtr texture);
        [DllImport(CSFML.Graphics)] private static extern Vector2u sfTexture_getSize(IntPtr texture);
    }

    public class Font
    {
        internal readonly IntPtr CPointer;

        public Font(string filename)
        {
            CPointer = CSFML.Loaded(sfFont_createFromFile(filename), filename);
        }

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfFont_createFromFile(string filename);
    }

    public class Sprite : Transformable
    {
        private readonly IntPtr CPointer = sfSprite_create();
        private Texture texture;

        public Sprite(Texture texture)
        {
            this.texture = texture;
            sfSprite_setTexture(CPointer, texture.CPointer, true);
        }

        /// <summary>
        /// Swapping the texture keeps the texture rect, as SFML.Net does.
        /// </summary>
        public Texture Texture
        {
            get => texture;
            set
            {
                texture = value;
                sfSprite_setTexture(CPointer, value.CPointer, false);
            }
        }
        public IntRect TextureRect
        {
            get => sfSprite_getTextureRect(CPointer);
            set => sfSprite_setTextureRect(CPointer, value);
        }
        public Color Color
        {
            get => sfSprite_getColor(CPointer);
            set => sfSprite_setColor(CPointer, value);
        }

        public override FloatRect GetLocalBounds() => sfSprite_getLocalBounds(CPointer);

        public override void Draw(RenderWindow target)
        {
            RenderStates states = States;
            sfRenderWindow_drawSprite(target.CPointer, CPointer, ref states);
        }

        ~Sprite() => sfSprite_destroy(CPointer);

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfSprite_create();
        [DllImport(CSFML.Graphics)] private static extern void sfSprite_destroy(IntPtr sprite);
        [DllImport(CSFML.Graphics)] private static extern void sfSprite_setTexture(IntPtr sprite, IntPtr texture, bool resetRect);
        [DllImport(CSFML.Graphics)] private static extern void sfSprite_setTextureRect(IntPtr sprite, IntRect rectangle);
        [DllImport(CSFML.Graphics)] private static extern IntRect sfSprite_getTextureRect(IntPtr sprite);
        [DllImport(CSFML.Graphics)] private static extern void sfSprite_setColor(IntPtr sprite, Color color);
        [DllImport(CSFML.Graphics)] private static extern Color sfSprite_getColor(IntPtr sprite);
        [DllImport(CSFML.Graphics)] private static extern FloatRect sfSprite_getLocalBounds(IntPtr sprite);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_drawSprite(IntPtr renderWindow, IntPtr sprite, ref RenderStates states);
    }

    public class Text : Transformable
    {
        private readonly IntPtr CPointer = sfText_create();
        private string displayedString = "";
        private Font font;

        public Text(string str, Font font, uint characterSize)
        {
            DisplayedString = str;
            Font = font;
            CharacterSize = characterSize;
        }

        /// <summary>
        /// Handed to CSFML as a zero-terminated UTF-32 string.
        /// </summary>
        public string DisplayedString
        {
            get => displayedString;
            set
            {
                displayedString = value;
                sfText_setUnicodeString(CPointer, Encoding.UTF32.GetBytes(value + '\0'));
            }
        }
        public Font Font
        {
            get => font;
            set
            {
                font = value;
                sfText_setFont(CPointer, value.CPointer);
            }
        }
        public uint CharacterSize
        {
            get => sfText_getCharacterSize(CPointer);
            set => sfText_setCharacterSize(CPointer, value);
        }
        public Color FillColor
        {
            get => sfText_getFillColor(CPointer);
            set => sfText_setFillColor(CPointer, value);
        }

        public override FloatRect GetLocalBounds() => sfText_getLocalBounds(CPointer);

        public override void Draw(RenderWindow target)
        {
            RenderStates states = States;
            sfRenderWindow_drawText(target.CPointer, CPointer, ref states);
        }

        ~Text() => sfText_destroy(CPointer);

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfText_create();
        [DllImport(CSFML.Graphics)] private static extern void sfText_destroy(IntPtr text);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setUnicodeString(IntPtr text, byte[] utf32);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setFont(IntPtr text, IntPtr font);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setCharacterSize(IntPtr text, uint size);
        [DllImport(CSFML.Graphics)] private static extern uint sfText_getCharacterSize(IntPtr text);
        [DllImport(CSFML.Graphics)] private static extern void sfText_setFillColor(IntPtr text, Color color);
        [DllImport(CSFML.Graphics)] private static extern Color sfText_getFillColor(IntPtr text);
        [DllImport(CSFML.Graphics)] private static extern FloatRect sfText_getLocalBounds(IntPtr text);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_drawText(IntPtr renderWindow, IntPtr text, ref RenderStates states);
    }

    /// <summary>
    /// A CSFML sfShape whose points come from the subclass through callbacks, as SFML.Net builds
    /// its shapes.
    /// </summary>
    public abstract class Shape : Transformable
    {
        private readonly IntPtr CPointer;
        // Kept in fields so the delegates live as long as CSFML may call them.
        private readonly GetPointCountCallback getPointCount;
        private readonly GetPointCallback getPoint;

        protected Shape()
        {
            getPointCount = _ => (UIntPtr)GetPointCount();
            getPoint = (index, _) => GetPoint((uint)index);
            CPointer = sfShape_create(getPointCount, getPoint, IntPtr.Zero);
        }

        public abstract uint GetPointCount();
        public abstract Vector2f GetPoint(uint index);

        /// <summary>
        /// Rebuilds the outline from the points; subclasses call it whenever their points change.
        /// </summary>
        protected void Update() => sfShape_update(CPointer);

        public Color FillColor
        {
            get => sfShape_getFillColor(CPointer);
            set => sfShape_setFillColor(CPointer, value);
        }
        public Color OutlineColor
        {
            get => sfShape_getOutlineColor(CPointer);
            set => sfShape_setOutlineColor(CPointer, value);
        }
        public float OutlineThickness
        {
            get => sfShape_getOutlineThickness(CPointer);
            set => sfShape_setOutlineThickness(CPointer, value);
        }

        public override FloatRect GetLocalBounds() => sfShape_getLocalBounds(CPointer);

        public override void Draw(RenderWindow target)
        {
            RenderStates states = States;
            sfRenderWindow_drawShape(target.CPointer, CPointer, ref states);
        }

        ~Shape() => sfShape_destroy(CPointer);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate UIntPtr GetPointCountCallback(IntPtr userData);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate Vector2f GetPointCallback(UIntPtr index, IntPtr userData);

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfShape_create(GetPointCountCallback getPointCount, GetPointCallback getPoint, IntPtr userData);
        [DllImport(CSFML.Graphics)] private static extern void sfShape_destroy(IntPtr shape);
        [DllImport(CSFML.Graphics)] private static extern void sfShape_update(IntPtr shape);
        [DllImport(CSFML.Graphics)] private static extern void sfShape_setFillColor(IntPtr shape, Color color);
        [DllImport(CSFML.Graphics)] private static extern Color sfShape_getFillColor(IntPtr shape);
        [DllImport(CSFML.Graphics)] private static extern void sfShape_setOutlineColor(IntPtr shape, Color color);
        [DllImport(CSFML.Graphics)] private static extern Color sfShape_getOutlineColor(IntPtr shape);
        [DllImport(CSFML.Graphics)] private static extern void sfShape_setOutlineThickness(IntPtr shape, float thickness);
        [DllImport(CSFML.Graphics)] private static extern float sfShape_getOutlineThickness(IntPtr shape);
        [DllImport(CSFML.Graphics)] private static extern FloatRect sfShape_getLocalBounds(IntPtr shape);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_drawShape(IntPtr renderWindow, IntPtr shape, ref RenderStates states);
    }

    public class RectangleShape : Shape
    {
        private Vector2f size;

        public RectangleShape(Vector2f size)
        {
            Size = size;
        }

        public Vector2f Size
        {
            get => size;
            set
            {
                size = value;
                Update();
            }
        }

        public override uint GetPointCount() => 4;

        public override Vector2f GetPoint(uint index) => index switch
        {
            1 => new Vector2f(size.X, 0),
            2 => size,
            3 => new Vector2f(0, size.Y),
            _ => new Vector2f()
        };
    }

    public class CircleShape : Shape
    {
        /// <summary>
        /// The point count is fixed at 30 and the radius is read-only in this stub; SFML.Net's
        /// CircleShape can set both through its constructor and properties.
        /// </summary>
        private const uint POINT_COUNT = 30;
        private readonly float radius;

        public CircleShape(float radius)
        {
            this.radius = radius;
            Update();
        }

        public override uint GetPointCount() => POINT_COUNT;

        /// <summary>
        /// Points run round the circle inside the square from (0, 0) to (2r, 2r).
        /// </summary>
        public override Vector2f GetPoint(uint index)
        {
            // Points start at the rightmost point and run clockwise on screen; SFML starts a
            // quarter turn earlier, at the top, so the outline is the same circle but point 0
            // differs.
            float angle = 2 * MathF.PI * index / POINT_COUNT;
            return new Vector2f(radius + radius * MathF.Cos(angle), radius + radius * MathF.Sin(angle));
        }
    }

    public class View
    {
        internal readonly IntPtr CPointer = sfView_create();

        public View(Vector2f center, Vector2f size)
        {
            Center = center;
            Size = size;
        }

        public Vector2f Center
        {
            get => sfView_getCenter(CPointer);
            set => sfView_setCenter(CPointer, value);
        }
        public Vector2f Size
        {
            get => sfView_getSize(CPointer);
            set => sfView_setSize(CPointer, value);
        }

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfView_create();
        [DllImport(CSFML.Graphics)] private static extern void sfView_setCenter(IntPtr view, Vector2f center);
        [DllImport(CSFML.Graphics)] private static extern Vector2f sfView_getCenter(IntPtr view);
        [DllImport(CSFML.Graphics)] private static extern void sfView_setSize(IntPtr view, Vector2f size);
        [DllImport(CSFML.Graphics)] private static extern Vector2f sfView_getSize(IntPtr view);
    }

    public class RenderWindow
    {
        // sfDefaultStyle: title bar, resizable border and close button.
        private const uint DEFAULT_STYLE = 7;
        private const int EVENT_CLOSED = 0;
        private const int EVENT_MOUSE_MOVED = 11;

        internal readonly IntPtr CPointer;

        public event EventHandler? Closed;
        public event EventHandler<MouseMoveEventArgs>? MouseMoved;

        public RenderWindow(VideoMode mode, string title)
        {
            CPointer = sfRenderWindow_create(mode, title, DEFAULT_STYLE, IntPtr.Zero);
        }

        public bool IsOpen => sfRenderWindow_isOpen(CPointer);

        public void Close() => sfRenderWindow_close(CPointer);

        public void SetFramerateLimit(uint limit) => sfRenderWindow_setFramerateLimit(CPointer, limit);

        /// <summary>
        /// Polls every pending event and raises the ones this game listens to.
        /// </summary>
        public void DispatchEvents()
        {
            // Other event types, such as key presses or resizes, are taken from the queue and
            // dropped here, whereas SFML.Net raises a matching event for each.
            while (sfRenderWindow_pollEvent(CPointer, out Event e))
            {
                if (e.Type == EVENT_CLOSED)
                {
                    Closed?.Invoke(this, EventArgs.Empty);
                }
                else if (e.Type == EVENT_MOUSE_MOVED)
                {
                    MouseMoved?.Invoke(this, new MouseMoveEventArgs(e.X, e.Y));
                }
            }
        }

        public void Clear(Color color) => sfRenderWindow_clear(CPointer, color);

        public void SetView(View view) => sfRenderWindow_setView(CPointer, view.CPointer);

        public void Draw(Drawable drawable) => drawable.Draw(this);

        public void Display() => sfRenderWindow_display(CPointer);

        public Vector2f MapPixelToCoords(Vector2i point, View view) => sfRenderWindow_mapPixelToCoords(CPointer, point, view.CPointer);

        /// <summary>
        /// Room for CSFML's sfEvent union; a mouse move holds its x and y after the type.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 32)]
        private struct Event
        {
            public int Type;
            public int X;
            public int Y;
        }

        [DllImport(CSFML.Graphics)] private static extern IntPtr sfRenderWindow_create(VideoMode mode, string title, uint style, IntPtr settings);
        [DllImport(CSFML.Graphics)] private static extern bool sfRenderWindow_isOpen(IntPtr renderWindow);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_close(IntPtr renderWindow);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_setFramerateLimit(IntPtr renderWindow, uint limit);
        [DllImport(CSFML.Graphics)] private static extern bool sfRenderWindow_pollEvent(IntPtr renderWindow, out Event e);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_clear(IntPtr renderWindow, Color color);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_setView(IntPtr renderWindow, IntPtr view);
        [DllImport(CSFML.Graphics)] private static extern void sfRenderWindow_display(IntPtr renderWindow);
        [DllImport(CSFML.Graphics)] private static extern Vector2f sfRenderWindow_mapPixelToCoords(IntPtr renderWindow, Vector2i point, IntPtr view);
    }
}
