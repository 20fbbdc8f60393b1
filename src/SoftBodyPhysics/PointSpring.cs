/*
 * A spring between two point masses whose rest length is their distance at construction. Update
 * pushes or pulls both along the line joining them, by equal and opposite velocity changes each
 * multiplied by that point's mass.
 */
using SFML.Graphics;
using SFML.System;

namespace SoftBodyPhysics
{
    public class PointSpring : Spring
    {
        private PointMass point1;
        private PointMass point2;
        private float restingDistance;

        public PointSpring(PointMass point1, PointMass point2, float springiness, float damping)
        {
            this.point1 = point1;
            this.point2 = point2;
            restingDistance = Utils.Distance(point1.Position, point2.Position);
            this.springiness = springiness;
            this.damping = damping;
        }

        public override void Update()
        {
            if (point1.Mass == 0 || point2.Mass == 0)
            {
                return;
            }

            Gizmos.DrawArrow_DoubleSided(point1.Position, point2.Position, Color.Red, 50, 30);
            float distance = Utils.Distance(point1.Position, point2.Position);
            Vector2f d = Utils.Normalize(point2.Position - point1.Position);
            // The magnitude is the relative stretch times springiness: rest 100, distance 120 and
            // springiness 1 give about 0.167 along d, pulling point1 toward point2 and point2
            // toward point1.
            Vector2f resultForce = d * (distance - restingDistance) / distance * springiness;
            point1.Velocity += resultForce * point1.Mass;
            point2.Velocity += -resultForce * point2.Mass;
        }
    }
}
