/*
 * Static helpers that build short point paths between two positions and strip collinear points
 * from a path; each path builder writes into the caller's list and returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

namespace RtsBattle
{
    // 移动路径工具类
    public static class MoverHelper
    {
        // 直接中点转向路径
        public static bool CalculateMapMidpointTwostepPath(Vector3 a, Vector3 b, ref List<Vector3> path)
        {
            // Appends without clearing: a, then a moved to the grid's centre z, then b.
            GridGraph grid = (GridGraph)AstarPath.active.graphs[0];
            Vector3 c = a;
            c.z = grid.center.z;

            path.Add(a);
            path.Add(c);
            path.Add(b);

            return true;
        }

        // 直接折线路径
        public static bool CalculateTwostepPath(Vector3 a, Vector3 b, ref List<Vector3> path)
        {
            path.Clear();
            Vector3 c = a;
            float xd = Mathf.Abs(a.x - b.x);
            float zd = Mathf.Abs(a.z - b.z);
            // The bend point makes the second leg a 45-degree diagonal: a=(0,0,0) and b=(3,0,10)
            // give xd 3, zd 10 and diff 7, so c=(0,0,7) and the leg to b runs 3 along x and 3
            // along z.
            float diff = Mathf.Abs(zd - xd);
            if (zd > xd)
            {
                c.z = a.z + (b.z - a.z > 0 ? diff : -diff);
            }
            else
            {
                c.x = a.x + (b.x - a.x > 0 ? diff : -diff);
            }
            c.y = (a.y + b.y) / 2;

            path.Add(a);
            // When both axes differ by 0.8 or less the bend is dropped and the path is a straight
            // two-point line.
            if (diff > 0.8)
            {
                path.Add(c);
            }
            path.Add(b);
            return true;
        }

        public static bool CalculateLinePath(Vector3 a, Vector3 b, ref List<Vector3> path)
        {
            path.Clear();
            path.Add(a);
            path.Add(b);
            return true;
        }

        // 去除掉共线部分
        public static List<Vector3>  StripPath(List<Vector3> path)
        {
            // Only points where the direction changes are kept, and Unity's Vector3 equality
            // tolerates tiny differences. For (0,0,0),(0,0,2),(0,0,5),(4,0,5) the first two steps
            // both point along z, so (0,0,2) is dropped and (0,0,0),(0,0,5),(4,0,5) remain; a
            // one-point input returns that point.
            List<Vector3> new_path = new List<Vector3>();
            // 保留首个点
            int prev_index = 0;
            int next_index;
            int count = path.Count;
            // 首次结果恒为真
            Vector3 prev_result = Vector3.zero;
            for (next_index = prev_index + 1; next_index < count; next_index++)
            {
                Vector3 result = (path[next_index] - path[prev_index]).normalized;
                if (result != prev_result)
                {
                    new_path.Add(path[prev_index]);
                    prev_result = result;
                }
                prev_index = next_index;
            }
            // 保留末尾点
            new_path.Add(path[path.Count - 1]);

            return new_path;
        }
    }
} // RtsBattle
