/*
 * Circle, fan and rectangle share one collider query and one draw routine. Each constructor sets
 * m_origin and m_reach, and each subclass supplies the containment test, the center and the
 * outline points. Height is ignored, because Flat moves every point to the origin's height before
 * testing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RtsBattle
{
    /// <summary>
    /// A shape on the ground plane: the engine's overlap query around its reach, filtered by
    /// Contains on the collider's position.
    /// </summary>
    public abstract class BaseShape : IShape
    {
        /// <summary>
        /// Outline points per full turn: 36 gives one every 10 degrees.
        /// </summary>
        protected const int SEGMENTS = 36;
        protected Vector3 m_origin;
        /// <summary>
        /// m_reach must cover the whole shape from m_origin, or the sphere query misses colliders
        /// that Contains would accept.
        /// </summary>
        protected float m_reach;

        public Collider[] IntersectColliders()
        {
            // Only each collider's transform position is tested. A collider that overlaps the edge
            // while its position lies outside is dropped.
            return Physics.OverlapSphere(m_origin, m_reach).Where(c => Contains(c.transform.position)).ToArray();
        }

        public abstract bool Contains(Vector3 point);

        public abstract Vector3 GetCenter();

        protected abstract List<Vector3> Outline();

        public void Draw(LineRenderer lr)
        {
            var points = Outline();
            lr.positionCount = points.Count;
            lr.SetPositions(points.ToArray());
        }

        protected Vector3 Flat(Vector3 point)
        {
            // Setting y to the origin's height before subtracting keeps height out of every
            // distance and angle test.
            point.y = m_origin.y;
            return point - m_origin;
        }
    }

    public class CircleShape : BaseShape
    {
        public CircleShape(Vector3 center, float radius)
        {
            m_origin = center;
            m_reach = radius;
        }

        public override bool Contains(Vector3 point)
        {
            // Compares squared lengths. For example, radius 3 and an offset of (2, 0, 2) give 8 ≤
            // 9, so the point is inside.
            return Flat(point).sqrMagnitude <= m_reach * m_reach;
        }

        public override Vector3 GetCenter()
        {
            return m_origin;
        }

        protected override List<Vector3> Outline()
        {
            var points = new List<Vector3>();
            // i runs up to SEGMENTS inclusive, so the last point repeats the first and closes the
            // loop.
            for (int i = 0; i <= SEGMENTS; i++)
            {
                points.Add(m_origin + Quaternion.Euler(0, 360f * i / SEGMENTS, 0) * Vector3.forward * m_reach);
            }
            return points;
        }
    }

    public class FanShape : BaseShape
    {
        private Vector3 m_dir;
        private float m_angle;

        public FanShape(Vector3 apex, Vector3 dir, float radius, float angle)
        {
            m_origin = apex;
            m_dir = dir.normalized;
            m_reach = radius;
            m_angle = angle;
        }

        public override bool Contains(Vector3 point)
        {
            var d = Flat(point);
            // A point at the apex has no direction, so it counts as inside. Any other point must
            // lie within half the fan's angle of m_dir; for example, a 90 degree fan takes points
            // up to 45 degrees to either side.
            return d.sqrMagnitude <= m_reach * m_reach && (d.sqrMagnitude < 1e-6f || Vector3.Angle(m_dir, d) <= m_angle / 2);
        }

        public override Vector3 GetCenter()
        {
            return m_origin + m_dir * m_reach / 2;
        }

        protected override List<Vector3> Outline()
        {
            // The outline starts and ends at the apex, which draws both straight edges with the
            // arc between them.
            var points = new List<Vector3> { m_origin };
            for (int i = 0; i <= SEGMENTS; i++)
            {
                points.Add(m_origin + Quaternion.Euler(0, -m_angle / 2 + m_angle * i / SEGMENTS, 0) * m_dir * m_reach);
            }
            points.Add(m_origin);
            return points;
        }
    }

    public class RectangleShape : BaseShape
    {
        private Vector3 m_dir;
        private Vector3 m_right;
        private float m_width;
        private float m_length;

        public RectangleShape(Vector3 start, Vector3 dir, float width, float length)
        {
            m_origin = start;
            m_dir = dir.normalized;
            m_right = Vector3.Cross(Vector3.up, m_dir);
            m_width = width;
            m_length = length;
            // This is the distance to the farthest corner. For example, length 4 and width 6 give
            // sqrt(16 + 9) = 5.
            m_reach = Mathf.Sqrt(length * length + width * width / 4);
        }

        public override bool Contains(Vector3 point)
        {
            var d = Flat(point);
            float along = Vector3.Dot(d, m_dir);
            // The rectangle extends only forward from m_origin: the distance along must be within
            // [0, length] and the distance across within half the width.
            return along >= 0 && along <= m_length && Mathf.Abs(Vector3.Dot(d, m_right)) <= m_width / 2;
        }

        public override Vector3 GetCenter()
        {
            return m_origin + m_dir * m_length / 2;
        }

        protected override List<Vector3> Outline()
        {
            Vector3 side = m_right * m_width / 2, end = m_dir * m_length;
            return new List<Vector3> { m_origin - side, m_origin + side, m_origin + end + side, m_origin + end - side, m_origin - side };
        }
    }
}
