/*
 * A point with mass and velocity, stepped once per FixedUpdate with no delta-time scaling. First
 * its velocity is cleaned up: NaN is reset, small components are zeroed and each axis is clamped.
 * Then gravity scaled by mass is added, the position moves by the whole velocity, and air
 * resistance damps it.
 */
using SFML.System;

namespace SoftBodyPhysics
{
    public class PointMass : GameObject
    {
        public float Mass { get; set; }
        public Vector2f Velocity { get; set; }
        public float AirResistance { get; set; }
        public float Gravity;

        private const float MIN_VELOCITY = 0.5f;
        private const float MAX_VELOCITY = 50f;

        public PointMass(Vector2f position, float mass = 0.5f, float airResistance = 0.97f, float gravity = 5.0f)
        {
            Position = position;
            Mass = mass;
            AirResistance = airResistance;
            Gravity = gravity;
        }

        public override void FixedUpdate()
        {
            if (float.IsNaN(Velocity.X) || float.IsNaN(Velocity.Y))
            {
                Velocity = new Vector2f();
                Debug.LogWarning($"The Velocity of the PointMass reached a Value of NaN! It got resettet to {Velocity}.", Debug.Category.SoftBody);
            }

            // Components strictly within ±0.5 snap to zero: 0.4 becomes 0 while 0.5 is kept.
            if (Velocity.X < MIN_VELOCITY && Velocity.X > -MIN_VELOCITY)
                Velocity = new Vector2f(0, Velocity.Y);
            if (Velocity.Y < MIN_VELOCITY && Velocity.Y > -MIN_VELOCITY)
                Velocity = new Vector2f(Velocity.X, 0);

            // Each axis is limited on its own to ±50, so a diagonal speed can reach about 70.7.
            Velocity = new Vector2f(System.Math.Clamp(Velocity.X, -MAX_VELOCITY, MAX_VELOCITY), System.Math.Clamp(Velocity.Y, -MAX_VELOCITY, MAX_VELOCITY));

            // Gravity is multiplied by mass, so a zero-mass point gets none; the defaults add 2.5
            // per step.
            Velocity = new Vector2f(Velocity.X, Velocity.Y + Gravity * Mass);
            Position += Velocity;
            Velocity *= AirResistance;
        }
    }
}
