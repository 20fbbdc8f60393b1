/*
 * Pushes apart soft bodies that overlap during an update. Bodies are held in one shared list and
 * tested in pairs, first by bounding box and then point by point. FindOverlaps walks every ordered
 * pair, so each body's points are tested inside the other body. A horizontal ray's crossing count
 * decides whether a point is inside. ResolveCollision then moves the point and/or the nearest edge
 * out, reflects their velocities and notifies both bodies' parents, drawing debug gizmos and
 * logging along the way.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using SFML.System;
using SFML.Graphics;

namespace SoftBodyPhysics
{
    public class SoftBodyCollisionManager
    {
        /// <summary>
        /// The single shared instance, created the first time Instance is read.
        /// </summary>
        private static SoftBodyCollisionManager instance;
        /// <summary>
        /// Extra distance in world units added along the push-out direction, so a resolved point
        /// ends just past the edge rather than exactly on it.
        /// </summary>
        private const float ARTIFICIAL_FIXING_DIRECTION_GROWTH = 1f;
        /// <summary>
        /// Fraction of speed kept after a velocity is reflected; 0.8 removes 20% on every bounce.
        /// </summary>
        private const float REFLECTION_DRAG = 0.8f;

        public static SoftBodyCollisionManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SoftBodyCollisionManager();
                }
                return instance;
            }
        }


        /// <summary>
        /// Every body that Update tests. This class only adds to the list and never removes from
        /// it.
        /// </summary>
        public List<SoftBody> allSoftbodies = new List<SoftBody>();

        /// <summary>
        /// Moves nothing that isn't penetrating another body; it only finds overlaps and resolves
        /// them.
        /// </summary>
        public void Update()
        {
            FindOverlaps();
        }

        public void AddSoftbody(SoftBody softBody)
        {
             allSoftbodies.Add(softBody);
        }
        /// <summary>
        /// Iterates over a list of the SoftBody class and searches for overlaps,
        /// if it finds one it calls the CheckForDetailedCollision function
        /// </summary>
        private void FindOverlaps()
        {
            // Both loops cover the full list, so bodies A and B are visited as (A,B) and as (B,A).
            // With n bodies that is n·(n−1) broad tests per update.
            for (int i = 0; i < allSoftbodies.Count(); i++)
            {
                for (int e = 0; e < allSoftbodies.Count(); e++)
                {
                    if (i == e)
                    {
                        continue;
                    }
                    if (CheckForBroadCollision(allSoftbodies[i], allSoftbodies[e]))
                    {
                        Debug.Log($"A broad Collision has occured from allSoftbodies[{i}] on allSoftbodies[{e}]", Debug.Category.SoftBody);

                        CheckForDetailedCollision(allSoftbodies[i], allSoftbodies[e]);
                    }
                }
            }
        }

        /// <summary>
        /// Checks wheter 2 Softbodies are near of colliding
        /// </summary>
        /// <param name="softBody1">the SoftBody to be checked</param>
        /// <param name="softBody2">the SoftBody that is going to be checked against</param>
        private bool CheckForBroadCollision(SoftBody softBody1, SoftBody softBody2)
        {
            // Rejects the pair if the boxes are separated on X. The comparisons are strict, so
            // boxes that only touch still go on to the detailed test, as when one right edge and
            // the other left edge are both at 100.
            if ((softBody1.GlobalBounds.Left + softBody1.GlobalBounds.Width < softBody2.GlobalBounds.Left) || (softBody1.GlobalBounds.Left > softBody2.GlobalBounds.Left + softBody2.GlobalBounds.Width))
            {
                return false;
            }

            // Same rejection on Y. Passing both checks means the boxes overlap or touch.
            if ((softBody1.GlobalBounds.Top + softBody1.GlobalBounds.Height < softBody2.GlobalBounds.Top) || (softBody1.GlobalBounds.Top > softBody2.GlobalBounds.Top + softBody2.GlobalBounds.Height))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// detailed function that checks wheter a PointMass of a SoftBody is inside of another
        /// </summary>
        /// <param name="softBody1">SoftBody that is getting checked</param>
        /// <param name="softBody2">SoftBody that is going to be checked against</param>
        private void CheckForDetailedCollision(SoftBody softBody1, SoftBody softBody2)
        {
            uint intersections;
            Vector2f p;
            Vector2f q;
            Vector2f r;
            Vector2f s;
            // Each point of softBody1 is tested on its own, so several points can trigger
            // resolution and callbacks in one call.
            foreach (PointMass item in softBody1.Shape)
            {
                intersections = 0;
                p = item.Position;
                // The ray ends at p's height, one unit right of softBody2's box. So p–q reaches
                // every edge of softBody2 that lies to the right of p at that height.
                q = new Vector2f(softBody2.GlobalBounds.Left + softBody2.GlobalBounds.Width + 1, p.Y);
                // Edges join consecutive shape points, and the last index wraps to 0 to close the
                // polygon, so n points give n edges.
                for (int i = 0; i < softBody2.Shape.Length; i++)
                {
                    // When both the tested point and this edge's starting point have zero mass,
                    // the edge adds no crossing.
                    if (item.Mass == 0 && softBody2.Shape[i].Mass == 0)
                    {
                        continue;
                    }
                    r = softBody2.Shape[i].Position;

                    if (i+1 == softBody2.Shape.Length)
                    {
                        s = softBody2.Shape[0].Position;
                    } 
                    else
                    {
                        s = softBody2.Shape[i + 1].Position;
                    }

                    if (!Utils.Intersects(p, q, r, s))
                    {
                        continue;
                    }
                    intersections++;
                }

                // Uses the even-odd rule: an odd count means p is inside. For example, a point
                // inside a square crosses only its right edge (1). A point left of the square
                // crosses both its left and right edges (2) and is outside.
                if (intersections % 2 == 1)
                {
                    // Resolution runs before the parent callbacks, so handlers see the corrected
                    // positions and velocities.
                    ResolveCollision(item, softBody1.ShapeCenter, softBody2);

                    // Each penetrating point notifies both parents. A single update can therefore
                    // call a parent several times, and bodies without a Parent are skipped.
                    if (softBody1.Parent != null)
                    {
                        softBody1.Parent.OnSoftBodyColission(softBody2);
                    }

                    if (softBody2.Parent != null)
                    {
                        softBody2.Parent.OnSoftBodyColission(softBody1);
                    }

                    //DEBUG
                    Gizmos.DrawCircle(p, 10, Color.Red, Origin.Anchor.Center);
                    Debug.Log($"The PointMass at the Position ({p.X}/{p.Y}) is inside of the other Softbody", Debug.Category.SoftBody);

                }
            }
        }

        /// <summary>
        /// This function calculates and solves the collision between two SoftBodies
        /// by iterating over all PointMasses of the SoftBody that recieved the intruder
        /// and checks for the closest point on an edge of the SoftBody. After that it
        /// checks wheter this SoftBody has collided on one or two of its PointMasses edges
        /// </summary>
        /// <param name="intruder">the Offending PointMass</param>
        /// <param name="receiver">the offended SoftBody</param>
        private void ResolveCollision(PointMass intruder, Vector2f shapeCenter, SoftBody receiver)
        {
            Vector2f closestPoint;
            Vector2f collisionPoint = new Vector2f();
            // Reading Shape[1] needs the receiver to have at least two points.
            PointMass closestPointMass1 = receiver.Shape[0];
            PointMass closestPointMass2 = receiver.Shape[1];
            float smallestDistance = float.MaxValue;
            // Scans edges i→i+1 using squared distances, which avoids square roots. The closing
            // edge from the last point back to 0 is checked after the loop.
            for (int i = 0; i < receiver.Shape.Length - 1; i++)
            {
                closestPoint = FindClosestPointOnLine(receiver.Shape[i].Position, receiver.Shape[i+1].Position, intruder.Position);
                if (Utils.SqrDistance(closestPoint, intruder.Position) < smallestDistance)
                {
                    collisionPoint = closestPoint;
                    closestPointMass1 = receiver.Shape[i];
                    closestPointMass2 = receiver.Shape[i+1];
                    smallestDistance = Utils.SqrDistance(closestPoint, intruder.Position);
                }
            }

            closestPoint = FindClosestPointOnLine(receiver.Shape[receiver.Shape.Length - 1].Position, receiver.Shape[0].Position, intruder.Position);
            if (Utils.SqrDistance(closestPoint, intruder.Position) < smallestDistance)
            {
                collisionPoint = closestPoint;
                closestPointMass1 = receiver.Shape[receiver.Shape.Length - 1];
                closestPointMass2 = receiver.Shape[0];
            }


            Gizmos.DrawCircle(collisionPoint, 10, Color.Blue, Origin.Anchor.Center);
            Gizmos.DrawCircle(closestPointMass1.Position, 15, new Color(38,139,210), Origin.Anchor.Center);
            Gizmos.DrawCircle(closestPointMass2.Position, 15, new Color(38,139,210), Origin.Anchor.Center);
            // Runs from the intruder to its nearest boundary point, the shortest way out. For
            // example, an intruder at (5,2) with nearest point (5,0) gives (0,−2) and normal
            // (0,−1). After adding ARTIFICIAL_FIXING_DIRECTION_GROWTH this becomes (0,−3).
            Vector2f collisionDirection = collisionPoint - intruder.Position;
            Vector2f normal = Utils.Normalize(collisionDirection);
            collisionDirection += normal * ARTIFICIAL_FIXING_DIRECTION_GROWTH;
            // Taken before any position changes. Both edge endpoints later get this same reflected
            // average, so the edge bounces as one piece.
            Vector2f averageVelocity = (closestPointMass1.Velocity + closestPointMass2.Velocity) / 2;

            // Shows both Velocities for DEBUG
            Gizmos.DrawArrow(intruder.Position, intruder.Position + collisionDirection, Color.Magenta , 50, 30);
            Gizmos.DrawArrow(closestPointMass1.Position, closestPointMass1.Position - collisionDirection, Color.Yellow, 50, 30);
            Gizmos.DrawArrow(closestPointMass2.Position, closestPointMass2.Position - collisionDirection, Color.Yellow, 50, 30);

            float percentageBetweenClosestPointMasses = Utils.Distance(collisionPoint, closestPointMass1.Position) / Utils.Distance(closestPointMass1.Position, closestPointMass2.Position);
            float combinedMass = Utils.Lerp(closestPointMass1.Mass + closestPointMass2.Mass / 2, intruder.Mass, percentageBetweenClosestPointMasses);

            // compares both Masses to assign the right collision direction
            if (closestPointMass1.Mass == 0 && closestPointMass2.Mass == 0)
            {
                // Both edge endpoints have zero mass, so the edge stays fixed and only the
                // intruder moves out, by the full vector.
                intruder.Position += collisionDirection;
            }
                else
            {
                // A zero-mass intruder stays put and the edge is pushed back instead. This branch
                // runs whenever either endpoint has mass, so a zero-mass endpoint on that edge
                // still moves.
                if (intruder.Mass == 0)
                {
                    closestPointMass1.Position -= collisionDirection;
                    closestPointMass2.Position -= collisionDirection;
                }
                else
                {
                    // Both sides move by the full vector in opposite directions. With (0,−3), the
                    // intruder moves 3 in −y and the edge 3 in +y, so their relative shift is 6.
                    intruder.Position += collisionDirection;
                    closestPointMass1.Position -= collisionDirection;
                    closestPointMass2.Position -= collisionDirection;
                }
            }

            // reflect Velocity for more properate bounce
            intruder.Velocity = Utils.ReflectionVector(intruder.Velocity, normal) * REFLECTION_DRAG;
            // Reflected against the collision normal and scaled by REFLECTION_DRAG, as the
            // intruder's velocity is. It replaces whatever velocity each endpoint had before.
            averageVelocity = Utils.ReflectionVector(averageVelocity, normal) * REFLECTION_DRAG;
            closestPointMass1.Velocity = averageVelocity;
            closestPointMass2.Velocity = averageVelocity;
        }

        private Vector2f? GetIntersection(Vector2f line1Start, Vector2f line1End, Vector2f line2Start, Vector2f line2End)
        {
            Vector2f line1 = line1End - line1Start;
            Vector2f line2 = line2End - line2Start;

            float crossProduct = Utils.Cross(line1, line2);
            float epsilon = 0.0001f;

            if (Math.Abs(crossProduct) < epsilon)
            {
                return null;
            }

            Vector2f difference = line2Start - line1Start;
            float t = Utils.Cross(difference, line2) / crossProduct;
            float u = Utils.Cross(difference, line1) / crossProduct;

            Vector2f intersection = line1Start + line1 * t;
            return intersection;
        }

        private Vector2f FindClosestPointOnLine(Vector2f lineStart, Vector2f lineEnd, Vector2f targetPoint)
        {
            // Projects the target onto the infinite line through the edge. Because the direction
            // is unit length, projection is a distance measured from lineStart.
            Vector2f lineDirection = Utils.Normalize(lineEnd - lineStart);
            Vector2f toTarget = targetPoint - lineStart;
            float projection = Utils.Dot(toTarget, lineDirection);

            Vector2f closestPoint = lineStart + projection * lineDirection;

            Vector2f p;
            Vector2f q;

            // p becomes the endpoint farther from the target and q the nearer one. A target whose
            // projection falls outside the segment is always nearer the end it overshoots, so it
            // can only lie beyond q. One clamp below therefore covers both ends.
            if (Utils.SqrDistance(lineStart, targetPoint) > Utils.SqrDistance(lineEnd, targetPoint))
            {
                p = lineStart;
                q = lineEnd;
            }
            else
            {
                p = lineEnd;
                q = lineStart;
            }
            // If the target's projection from p reaches past q, it lies beyond q, so the result is
            // clamped to q. For example, with segment (0,0)-(10,0) and target (13,1): 130 > 100, so
            // (10,0) is returned; target (5,20) gives 50 and stays (5,0).
            if (Utils.Dot(targetPoint - p, q - p) > Utils.SqrDistance(p, q))
            {
                return q;
            }
            return closestPoint;
        }
    }
}
