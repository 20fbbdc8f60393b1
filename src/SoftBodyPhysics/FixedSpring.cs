/*
 * A damped spring that pulls one point mass toward a world position by changing its velocity. The
 * owner moves fixture each step, and Update applies Hooke's law with linear damping, integrated
 * over delta time.
 */
using SFML.Graphics;
using SFML.System;

namespace SoftBodyPhysics
{
    public class FixedSpring : Spring
    {
        private PointMass point;
        public Vector2f fixture { get; set; }

        public FixedSpring(PointMass point, Vector2f fixture, float springiness, float damping)
        {
            this.point = point;
            this.fixture = fixture;
            this.springiness = springiness;
            this.damping = damping;
        }

        public override void Update()
        {
            // Skipped so the division by Mass below cannot divide by zero.
            if (point.Mass == 0)
            {
                return;
            }

            Gizmos.DrawArrow(point.Position, fixture, Color.Yellow, 50, 30);
            // E.g. springiness 1, point at (110,0), fixture (100,0) gives a force of (-10,0), and
            // with mass 0.5 an acceleration of (-20,0).
            Vector2f springForce = -springiness * (point.Position - fixture);
            Vector2f dampingForce = damping * point.Velocity;
            Vector2f resultingForce = springForce - dampingForce;
            Vector2f acceleration = resultingForce / point.Mass;
            point.Velocity += acceleration * TimeManager.Instance.GetDeltaTime();
        }
    }
}
