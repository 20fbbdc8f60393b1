/*
 * A closed soft-body outline of point masses held to a rigid template that follows the points'
 * centroid. At construction, each point's offset from the centroid is stored and a FixedSpring
 * anchors that point. Each FixedUpdate puts stray points back, moves the template to the centroid
 * plus the offsets, retargets and applies the springs, then recomputes the bounding box. The body
 * registers itself with SoftBodyCollisionManager, and Draw joins the points in array order into a
 * loop.
 */
using SFML.Graphics;
using SFML.System;

namespace SoftBodyPhysics
{
    public class SoftBody : GameObject
    {
        /// <summary>
        /// Offsets of each point from the centre at construction; this code writes them only in the
        /// constructor, so the template keeps its first orientation.
        /// </summary>
        public Vector2f[] FixedFrame { get; }
        /// <summary>
        /// World positions of the template points, the centroid plus FixedFrame, rebuilt each step;
        /// index i matches Shape[i] and Springs[i].
        /// </summary>
        public Vector2f[] curFrame;
        public PointMass[] Shape { get; }
        public FloatRect GlobalBounds { get; private set; }
        public Spring[] Springs { get; }
        public Vector2f ShapeCenter { get; private set; }
        public float Pressure { get; set; }

        public Color OutlineColor { get; set; }

        /// <summary>
        /// Largest allowed distance on either axis between a point and its template position before
        /// RepairBrokenSoftBody snaps it back.
        /// </summary>
        private const int TOLERANCE = 150;
        private float outlineThickness;

        public SoftBody(PointMass[] shape, Color outlineColor, float pressure = 1, float outlineThickness = 4)
        {
            // An empty shape array fails at CalculateGlobalBounds, which reads Shape[0].
            int numOfPoints = shape.Length;
            OutlineColor = outlineColor;
            this.outlineThickness = outlineThickness;

            Shape = shape;
            GlobalBounds = CalculateGlobalBounds();
            ShapeCenter = CalculateShapeCenter();
            FixedFrame = new Vector2f[numOfPoints];
            curFrame = new Vector2f[numOfPoints];
            Springs = new Spring[numOfPoints];

            for (int i = 0; i < numOfPoints; i++)
            {
                FixedFrame[i] = shape[i].Position - ShapeCenter;
                curFrame[i] = shape[i].Position;
                // Springiness 1 and damping 0.1 are fixed here, and the fixture given now is
                // replaced every step by UpdateFrame.
                Springs[i] = new FixedSpring(shape[i], curFrame[i], 1.0f, 0.1f);
            }

            Pressure = pressure;
            SoftBodyCollisionManager.Instance.AddSoftbody(this);
        }

        public override void FixedUpdate()
        {
            // Repair runs before the frame is rebuilt, so points are checked against the previous
            // step's curFrame.
            RepairBrokenSoftBody();
            UpdateFrame();
            UpdateSprings();
            GlobalBounds = CalculateGlobalBounds();
        }

        private void RepairBrokenSoftBody()
        {
            // Only Shape[0]'s mass is checked, so a zero-mass first point turns off repair for the
            // whole body.
            if (Shape[0].Mass == 0)
            {
                return;
            }

            for (int i = 0; i < Shape.Length; i++)
            {
                if (float.IsNaN(Shape[i].Position.X) || float.IsNaN(Shape[i].Position.Y))
                {
                    Shape[i].Position = curFrame[i];
                    Debug.LogWarning($"The Position of the PointMass {i} reached a Value of NaN! It got resettet to {Shape[i].Position}.", Debug.Category.SoftBody);
                }
                // E.g. a point at x 300 with its template at x 120 is 180 away, more than 150, so
                // it is snapped back.
                if (MathF.Abs(Shape[i].Position.X - curFrame[i].X) > TOLERANCE || MathF.Abs(Shape[i].Position.Y - curFrame[i].Y) > TOLERANCE)
                {
                    Debug.LogWarning($"The PointMass {Shape[i]} at the index {i} of Shape exceeded the Spring Tolerance of {TOLERANCE}!", Debug.Category.SoftBody);
                    Shape[i].Position = curFrame[i];
                }
            }
        }

        public override void Draw(RenderWindow window)
        {
            // Each segment joins consecutive points, and the extra line after the loop joins the
            // last point to Shape[0] to close the outline.
            for (int i = 0; i < Shape.Length - 1; i++)
            {
                window.Draw(DrawShape.DrawLine(Shape[i].Position, Shape[i + 1].Position, OutlineColor, outlineThickness));
            }
            window.Draw(DrawShape.DrawLine(Shape[Shape.Length - 1].Position, Shape[0].Position, OutlineColor, outlineThickness));
        }

        private void UpdateFrame()
        {

            for (int i = 0; i < FixedFrame.Length; i++)
            {
                Gizmos.DrawCircle(FixedFrame[i], 2, Color.Blue, Origin.Anchor.Center);
                Gizmos.DrawCircle(curFrame[i], 2, Color.White, Origin.Anchor.Center);
            }


            ShapeCenter = CalculateShapeCenter();

            // With a NaN centroid, curFrame and the fixtures keep last step's values, so the next
            // repair still has finite targets.
            if (float.IsNaN(ShapeCenter.X) || float.IsNaN(ShapeCenter.Y))
            {
                return;
            }

            for (int i = 0; i < curFrame.Length; i++)
            {
                curFrame[i] = FixedFrame[i] + ShapeCenter;
            }
            for (int i = 0; i < Shape.Length; i++)
            {
                // An exact type test: only instances of FixedSpring itself, not of subclasses, get
                // their fixture moved.
                if (Springs[i] != null && Springs[i].GetType() == typeof(FixedSpring))
                {
                    FixedSpring fSpring = Springs[i] as FixedSpring;
                    fSpring.fixture = curFrame[i];
                }
            }

        }

        private void UpdateSprings()
        {
            // As in the repair step, a zero-mass Shape[0] stops every spring.
            if (Shape[0].Mass == 0)
            {
                return;
            }

            foreach (var spring in Springs)
            {
                if (spring == null)
                {
                    continue;
                }
                spring.Update();
            }
        }

        private void UpdatePressure()
        {
            for (int i = 0; i < Shape.Length; i++)
            {
                // The offset is 1 minus the ratio of the point's distance from the centre to its
                // template distance; a point 50 away with a template distance of 100 gives 0.5.
                float offset = 1 - Utils.Distance(Shape[i].Position, ShapeCenter) / Utils.Distance(curFrame[i], ShapeCenter);
                if (offset > 1)
                {
                    Debug.Log("Pressure: " + offset.ToString(), Debug.Category.Uncategorized);
                    Vector2f force = ((curFrame[i] - ShapeCenter) * offset * Pressure);
                    Gizmos.DrawArrow(ShapeCenter, ShapeCenter + force, Color.Magenta, 50, 30);
                    Shape[i].Velocity += (curFrame[i] - ShapeCenter) * offset * Pressure;
                }
            }
        }

        public FloatRect CalculateGlobalBounds()
        {
            float left = Shape[0].Position.X;
            float top = Shape[0].Position.Y;
            float right = Shape[0].Position.X;
            float bottom = Shape[0].Position.Y;

            for (int i = 1; i < Shape.Length; i++)
            {
                float x = Shape[i].Position.X;
                float y = Shape[i].Position.Y;

                if (x < left)
                {
                    left = x;
                }
                if (x > right)
                {
                    right = x;
                }
                if (y < top)
                {
                    top = y;
                }
                if (y > bottom)
                {
                    bottom = y;
                }
            }

            // An axis-aligned box around the point positions only; the outline thickness is not
            // included.
            return new FloatRect(left, top, right - left, bottom - top);
        }

        private Vector2f CalculateShapeCenter()
        {
            Vector2f sum = new Vector2f();
            for (int i = 0; i < Shape.Length; i++)
            {
                sum += Shape[i].Position;
            }
            // A plain average of the positions, not an area centroid: (0,0), (10,0), (10,10) gives
            // (6.67, 3.33).
            return sum / Shape.Length;
        }

    }
}


namespace SoftBodyPhysics
{
    /// <summary>
    /// Base type for springs stepped by SoftBody.UpdateSprings; each subclass's Update changes the
    /// velocities of its attached masses. The two fields are internal, so subclass constructors set
    /// them directly.
    /// </summary>
    public abstract class Spring
    {
        internal float springiness;
        internal float damping;
        public abstract void Update();
    }
}
