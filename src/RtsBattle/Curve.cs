using UnityEngine;

namespace RtsBattle
{
    /// <summary>
    /// A Bezier curve from the first to the last control point, sampled in segments steps with
    /// both ends included.
    /// </summary>
    public class Curve
    {
        public Vector3[] GeneratedPoints { get; private set; }

        public Curve(Vector3[] control_points, int segments)
        {
            GeneratedPoints = new Vector3[segments + 1];
            var points = new Vector3[control_points.Length];
            for (int i = 0; i <= segments; i++)
            {
                float t = (float)i / segments;
                control_points.CopyTo(points, 0);
                // de Casteljau
                for (int n = points.Length - 1; n > 0; n--)
                {
                    for (int j = 0; j < n; j++)
                    {
                        points[j] = points[j] + (points[j + 1] - points[j]) * t;
                    }
                }
                GeneratedPoints[i] = points[0];
            }
        }
    }
}
