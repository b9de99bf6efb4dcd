// Replacement for the A* Pathfinding Project (Pathfinding namespace, global AstarPath): a real A* over a grid graph, with only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

/// <summary>The scene's pathfinder: holds the graphs. CreateGrid builds it as the scene's AstarPath does.</summary>
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    public NavGraph[] graphs = new NavGraph[0];

    /// <summary>A new "AstarPath" object with one scanned grid, all walkable; node (x, z) sits at
    /// center + ((x + 0.5 - width/2) * nodeSize, 0, (z + 0.5 - depth/2) * nodeSize).</summary>
    public static AstarPath CreateGrid(Vector3 center, int width, int depth, float nodeSize)
    {
        var astar = new GameObject("AstarPath").AddComponent<AstarPath>();
        var grid = new GridGraph { center = center, width = width, depth = depth, nodeSize = nodeSize };
        grid.Scan();
        astar.graphs = new NavGraph[] { grid };
        return active = astar;
    }
}

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public interface ITraversalProvider
    {
        bool CanTraverse(Path path, GraphNode node);
        uint GetTraversalCost(Path path, GraphNode node);
    }

    public struct NNInfoInternal
    {
        public GraphNode node;
        /// <summary>The query point clamped into the node's cell, at the node's height.</summary>
        public Vector3 clampedPosition;
    }

    public class GraphNode
    {
        internal GridGraph m_graph;
        bool m_walkable = true;
        internal uint m_area;
        public uint Tag, Penalty;
        public Vector3 position;

        /// <summary>Changing it marks the graph's areas for recomputation.</summary>
        public bool Walkable { get { return m_walkable; } set { m_walkable = value; if (m_graph != null) m_graph.m_dirty = true; } }

        /// <summary>Connected component (1, 2, ...); 0 for an unwalkable node.</summary>
        public uint Area { get { if (m_graph != null) m_graph.UpdateAreas(); return m_area; } }
    }

    public class GridNode : GraphNode
    {
        public int XCoordinateInGrid { get; internal set; }
        public int ZCoordinateInGrid { get; internal set; }
    }

    public class NavGraph { }

    public class GridGraph : NavGraph
    {
        static readonly int[] s_dx = { 1, -1, 0, 0, 1, 1, -1, -1 }, s_dz = { 0, 0, 1, -1, 1, -1, 1, -1 };
        public Vector3 center;
        public float nodeSize = 1;
        public int width, depth;
        /// <summary>Stored z * width + x.</summary>
        public GridNode[] nodes;
        internal bool m_dirty;

        /// <summary>Builds every node walkable, untagged and without penalty, then computes the areas.</summary>
        public void Scan()
        {
            nodes = new GridNode[width * depth];
            for (int z = 0; z < depth; z++)
                for (int x = 0; x < width; x++)
                    nodes[z * width + x] = new GridNode
                    {
                        m_graph = this, XCoordinateInGrid = x, ZCoordinateInGrid = z,
                        position = center + new Vector3((x + 0.5f - width / 2f) * nodeSize, 0, (z + 0.5f - depth / 2f) * nodeSize),
                    };
            m_dirty = true;
            UpdateAreas();
        }

        /// <summary>Blocks (false) or frees (true) node (x, z); the areas follow.</summary>
        public void SetWalkable(int x, int z, bool walkable) { nodes[z * width + x].Walkable = walkable; }

        internal GridNode Neighbour(GridNode n, int dir, Func<GridNode, bool> canEnter)
        {
            int x = n.XCoordinateInGrid + s_dx[dir], z = n.ZCoordinateInGrid + s_dz[dir];
            if (x < 0 || z < 0 || x >= width || z >= depth) return null;
            var to = nodes[z * width + x];
            if (!canEnter(to)) return null;
            // A diagonal step needs both side cells open: no cutting a corner past a blocked node.
            if (dir >= 4 && (!canEnter(nodes[n.ZCoordinateInGrid * width + x]) || !canEnter(nodes[z * width + n.XCoordinateInGrid]))) return null;
            return to;
        }

        /// <summary>Recomputes the connected components of walkable nodes if a node changed.</summary>
        internal void UpdateAreas()
        {
            if (!m_dirty) return;
            m_dirty = false;
            foreach (var n in nodes) n.m_area = 0;
            uint area = 0;
            var stack = new Stack<GridNode>();
            Func<GridNode, bool> open = n => n.Walkable;
            foreach (var seed in nodes)
            {
                if (!seed.Walkable || seed.m_area != 0) continue;
                seed.m_area = ++area;
                stack.Push(seed);
                while (stack.Count > 0)
                {
                    var n = stack.Pop();
                    for (int d = 0; d < 8; d++)
                    {
                        var m = Neighbour(n, d, open);
                        if (m != null && m.m_area == 0) { m.m_area = area; stack.Push(m); }
                    }
                }
            }
        }

        /// <summary>The nearest node the constraint finds Suitable (any node when it is null), however far.</summary>
        public NNInfoInternal GetNearestForce(Vector3 position, NNConstraint constraint)
        {
            var info = new NNInfoInternal();
            float best = float.MaxValue;
            foreach (var n in nodes)
            {
                float d = (n.position - position).sqrMagnitude;
                if (d >= best || (constraint != null && !constraint.Suitable(n))) continue;
                best = d;
                info.node = n;
            }
            if (info.node != null)
            {
                Vector3 p = info.node.position, h = new Vector3(nodeSize / 2, 0, nodeSize / 2);
                info.clampedPosition = new Vector3(Mathf.Clamp(position.x, p.x - h.x, p.x + h.x), p.y, Mathf.Clamp(position.z, p.z - h.z, p.z + h.z));
            }
            return info;
        }
    }

    public class NNConstraint
    {
        public bool constrainWalkability = true, walkable = true, constrainArea, constrainTags = true;
        /// <summary>Required area when constrainArea (negative: any).</summary>
        public int area = -1;
        /// <summary>Bit n allows tag n.</summary>
        public int tags = -1;

        public static NNConstraint Default { get { return new NNConstraint(); } }

        public virtual bool Suitable(GraphNode node)
        {
            if (constrainWalkability && node.Walkable != walkable) return false;
            if (constrainArea && area >= 0 && node.Area != area) return false;
            if (constrainTags && ((tags >> (int)node.Tag) & 1) == 0) return false;
            return true;
        }
    }

    /// <summary>A path's end point constraint: with constrainArea, the end must lie in the start node's area.</summary>
    public class PathNNConstraint : NNConstraint
    {
        public static new PathNNConstraint Default { get { return new PathNNConstraint(); } }
    }

    public class Path
    {
        readonly List<object> m_claims = new List<object>();
        internal OnPathDelegate m_callback;
        public bool error;
        public string errorLog = "";
        public List<Vector3> vectorPath = new List<Vector3>();
        /// <summary>Bit n allows tag n.</summary>
        public int enabledTags = -1;
        public ITraversalProvider traversalProvider;
        public NNConstraint nnConstraint = PathNNConstraint.Default;

        /// <summary>No tag penalties are set in this project.</summary>
        public uint GetTagPenaltyExternal(int tag) { return 0; }

        public void Claim(object o)
        {
            if (m_claims.Contains(o)) throw new InvalidOperationException("Path already claimed by " + o);
            m_claims.Add(o);
        }

        public void Release(object o)
        {
            if (!m_claims.Remove(o)) throw new InvalidOperationException("Releasing a path not claimed by " + o);
        }

        internal void Fail(string log)
        {
            error = true;
            errorLog = log;
            vectorPath.Clear();
        }
    }

    public class ABPath : Path
    {
        Vector3 m_start, m_end;

        public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            return new ABPath { m_start = start, m_end = end, m_callback = callback };
        }

        bool CanEnter(GraphNode n)
        {
            return traversalProvider != null ? traversalProvider.CanTraverse(this, n) : n.Walkable && ((enabledTags >> (int)n.Tag) & 1) != 0;
        }

        /// <summary>Snaps both ends through nnConstraint, then runs A* with 8 neighbours.</summary>
        internal void Calculate()
        {
            var grid = AstarPath.active ? AstarPath.active.graphs[0] as GridGraph : null;
            if (grid == null) { Fail("No grid graph to search"); return; }
            var nn = nnConstraint ?? PathNNConstraint.Default;
            nn.tags = enabledTags;
            bool pathArea = nn is PathNNConstraint && nn.constrainArea;
            if (pathArea) nn.area = -1;
            var a = grid.GetNearestForce(m_start, nn);
            if (a.node == null) { Fail("Couldn't find a node close to the start point"); return; }
            if (pathArea) nn.area = (int)a.node.Area;
            var b = grid.GetNearestForce(m_end, nn);
            if (b.node == null) { Fail("Couldn't find a node close to the end point"); return; }

            GridNode start = (GridNode)a.node, goal = (GridNode)b.node;
            int n = grid.nodes.Length, gx = goal.XCoordinateInGrid, gz = goal.ZCoordinateInGrid;
            float unit = grid.nodeSize * 1000;
            var cost = new long[n];
            var from = new int[n];
            var closed = new bool[n];
            for (int i = 0; i < n; i++) { cost[i] = long.MaxValue; from[i] = -1; }
            Func<GridNode, long> h = g =>
            {
                int dx = Math.Abs(g.XCoordinateInGrid - gx), dz = Math.Abs(g.ZCoordinateInGrid - gz);
                return (long)(unit * (Math.Max(dx, dz) + 0.41421f * Math.Min(dx, dz)));
            };
            Func<GridNode, int> index = g => g.ZCoordinateInGrid * grid.width + g.XCoordinateInGrid;
            Func<GridNode, bool> canEnter = CanEnter;
            var open = new PriorityQueue<GridNode, long>();
            cost[index(start)] = 0;
            open.Enqueue(start, h(start));
            while (open.Count > 0)
            {
                var cur = open.Dequeue();
                int ci = index(cur);
                if (closed[ci]) continue;
                closed[ci] = true;
                if (cur == goal) break;
                for (int d = 0; d < 8; d++)
                {
                    var next = grid.Neighbour(cur, d, canEnter);
                    if (next == null) continue;
                    int ni = index(next);
                    long step = (long)(unit * (d < 4 ? 1 : 1.41421f));
                    step += traversalProvider != null ? traversalProvider.GetTraversalCost(this, next) : GetTagPenaltyExternal((int)next.Tag) + next.Penalty;
                    if (closed[ni] || cost[ci] + step >= cost[ni]) continue;
                    cost[ni] = cost[ci] + step;
                    from[ni] = ci;
                    open.Enqueue(next, cost[ni] + h(next));
                }
            }
            if (!closed[index(goal)]) { Fail("Path failed: no path from " + start.position + " to " + goal.position); return; }

            // Start point, the centres of the nodes between, end point (both clamped into their nodes).
            var route = new List<Vector3>();
            for (int i = from[index(goal)]; i >= 0 && i != index(start); i = from[i]) route.Add(grid.nodes[i].position);
            route.Add(a.clampedPosition);
            route.Reverse();
            route.Add(b.clampedPosition);
            vectorPath = route;
        }
    }

    /// <summary>Starts paths; the search runs at once and the callback is called before StartPath returns.</summary>
    public class Seeker : MonoBehaviour
    {
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            return StartPath(ABPath.Construct(start, end, null), callback);
        }

        /// <summary>As the real pathfinder does, the path is searched and handed back in a later
        /// frame, never during this call.</summary>
        public Path StartPath(Path p, OnPathDelegate callback)
        {
            StartCoroutine(Search(p, callback));
            return p;
        }

        IEnumerator Search(Path p, OnPathDelegate callback)
        {
            yield return null;
            var ab = p as ABPath;
            if (ab != null) ab.Calculate();
            else p.Fail("Only ABPath is supported");
            if (p.m_callback != null) p.m_callback(p);
            if (callback != null) callback(p);
        }
    }
}
