/*
 * Moves a unit along an A* grid path sized to the unit's footprint, then drives the unit's
 * NavMeshAgent from one turn point to the next. GridSizeableProvider turns the unit's diameter
 * into an odd cell width and rejects any node whose square footprint touches an unwalkable or
 * tag-disabled cell. GridSizeableConstraint applies the same footprint test when the start and end
 * nodes are picked. AStarNavMover.SetDestination sizes the provider, starts the search and marks a
 * request pending; the search callback strips collinear points into goals and sets a dirty flag,
 * which Enter or Update consume by routing the agent to goals[0]. Update then pops each goal on
 * arrival and sets IsEnd once none remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Pathfinding;

namespace RtsBattle.FSM
{
    /// <summary>
    /// Checks the grid cells under a square of m_width cells centred on a node, so a path only
    /// enters nodes the whole unit fits on. SetSize must run before the provider is used, since it
    /// fetches the grid and the width.
    /// </summary>
    class GridSizeableProvider : ITraversalProvider
    {
        /// <summary>
        /// Odd cell count across the footprint; SetDestination reads it to build the matching
        /// constraint.
        /// </summary>
        public int m_width;
        private GridGraph m_grid;

        public GridSizeableProvider()
        {
        }

        public void SetSize(float size)
        {
            m_grid = AstarPath.active.graphs[0] as GridGraph;
            m_width = CalculateGridWidth(size, m_grid.nodeSize);
        }

        public bool CanTraverse(Path path, GraphNode node)
        {
            GridNode gn = node as GridNode;
            int x = gn.XCoordinateInGrid;
            int z = gn.ZCoordinateInGrid;
            GridNode checknode;
            // With an odd width the offsets run from -half to +half, e.g. width 5 gives half 2 and
            // checks x-2 through x+2.
            int half = m_width / 2;
            for (var i = 0; i < m_width; ++i)
            {
                for (var j = 0; j < m_width; ++j)
                {
                    int check_x = x + i - half;
                    int check_z = z + j - half;

                    // Cells past the grid edge are skipped rather than rejected, so a footprint
                    // hanging off the map still passes.
                    if (check_x < 0 || check_x >= m_grid.width || check_z < 0 || check_z >= m_grid.depth)
                        continue;

                    // Nodes are stored row by row along z: on a 100-wide grid, x 5 and z 2 is
                    // index 205.
                    checknode = m_grid.nodes[check_z * m_grid.width + check_x];

                    // Bit n of enabledTags allows tag n; a cell fails if it is unwalkable or its
                    // tag bit is clear, and one failing cell rejects the node.
                    if (checknode.Walkable && ((path.enabledTags >> (int)checknode.Tag) & 1) != 0)
                        continue;
                    else
                        return false;
                }
            }

            return true;
        }

        public uint GetTraversalCost(Path path, GraphNode node)
        {
            // Cost comes from the centre node only: its tag penalty plus its own penalty, not
            // summed over the footprint.
            return path.GetTagPenaltyExternal((int)node.Tag) + node.Penalty;
        }

        /// <summary>
        /// Rounds the size in cells up and makes it odd so the square has a centre cell: size 2 on
        /// 0.5 cells gives 4, bumped to 5; size 1.5 gives 3 and stays.
        /// </summary>
        private int CalculateGridWidth(float size, float node_size)
        {
            int x = Mathf.CeilToInt(size / node_size);
            return x % 2 == 0 ? x + 1 : x;
        }
    }

    /// <summary>
    /// Nearest-node constraint for the path start and end that replaces the plain walkability test
    /// with the provider's square footprint test; the area check is switched on in the constructor.
    /// </summary>
    class GridSizeableConstraint : PathNNConstraint
    {
        private int m_width;
        private GridGraph m_grid;

        public GridSizeableConstraint(int width)
        {
            constrainArea = true;
            m_width = width;
            m_grid = AstarPath.active.graphs[0] as GridGraph;
        }

        // 重载父类
        public override bool Suitable(GraphNode node)
        {
            // Walkability is judged on the whole footprint: CheckWalkable returns true when any
            // in-grid cell differs from the required walkable value, which makes the node
            // unsuitable.
            if (constrainWalkability)
            {
                if (CheckWalkable(node))
                {
                    return false;
                }
            }

            // A negative area means no area was set, so the check is skipped.
            if (constrainArea && area >= 0 && node.Area != area)
            {
                return false;
            }

            // Same tag bit test as the provider: tag 3 needs bit 3 of tags set.
            if (constrainTags && ((tags >> (int)node.Tag) & 1) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true on the first in-grid cell whose Walkable differs from the constraint's
        /// walkable field; cells past the grid edge are ignored, as in the provider.
        /// </summary>
        private bool CheckWalkable(GraphNode node)
        {
            GridNode gn = node as GridNode;
            int x = gn.XCoordinateInGrid;
            int z = gn.ZCoordinateInGrid;
            GridNode checknode;
            int half = m_width / 2;
            for (var i = 0; i < m_width; ++i)
            {
                for (var j = 0; j < m_width; ++j)
                {
                    int check_x = x + i - half;
                    int check_z = z + j - half;

                    if (check_x < 0 || check_x >= m_grid.width || check_z < 0 || check_z >= m_grid.depth)
                        continue;

                    checknode = m_grid.nodes[check_z * m_grid.width + check_x];

                    if (checknode.Walkable != walkable)
                        return true;
                }
            }

            return false;
        }
    }

    // 普通单位移动器
    public class AStarNavMover : BaseMover
    {
        /// <summary>
        /// One provider is reused for every request; SetSize refreshes its width each time.
        /// </summary>
        public AStarNavMover()
        {
            m_provider = new GridSizeableProvider();
        }

        // 快速占位阈值
        private const float MIN_DIST_SQR = 0.2f * 0.2f;

        private BaseUnit m_unit = null;
        /// <summary>
        /// Remaining turn points, nearest first; goals[0] is the point the agent is currently
        /// routed to. After a search this is the list StripPath returns, which is reused on every
        /// strip.
        /// </summary>
        private List<Vector3> goals = new List<Vector3>();
        private Vector3 m_destination = Vector3.zero;
        /// <summary>
        /// Path claimed in the last successful callback; released when a newer one arrives or on
        /// Exit.
        /// </summary>
        private Path m_path;
        private GridSizeableProvider m_provider;
        /// <summary>
        /// Reused buffer for the agent's route to goals[0].
        /// </summary>
        private NavMeshPath m_navpath = new NavMeshPath();
        /// <summary>
        /// Set by the search callback and cleared once Enter or Update hands goals[0] to the agent.
        /// </summary>
        private bool m_dirty_dest;
        /// <summary>
        /// Set from the request until its callback runs; Update waits for it.
        /// </summary>
        private bool m_path_pending;

        public override bool SetDestination(BaseState state, Vector3 dest)
        {
            m_destination = dest;
            this.m_unit = state.Data.GetUnit();
            // Zero stopping distance lets the agent head all the way onto each goal instead of
            // halting short of it.
            this.m_unit.NavAgent.stoppingDistance = 0;
            this.m_unit.NavAgent.acceleration = 9999;
            // Footprint is the unit's diameter scaled by its x scale, e.g. radius 0.5 at scale 2
            // gives size 2.
            m_provider.SetSize(m_unit.ObstacleRadius * 2 * m_unit.transform.localScale.x);
            ABPath p = ABPath.Construct(m_unit.transform.localPosition, dest, null);
            p.traversalProvider = m_provider;
            // Uses the width SetSize just computed, so the endpoints snap to nodes the full
            // footprint fits on.
            p.nnConstraint = new GridSizeableConstraint(m_provider.m_width);
            // The old goals lead to the old destination: none is followed once a new one is asked.
            goals.Clear();
            m_path_pending = true;

            m_unit.Seeker.StartPath(p, _p =>
                {
                    // Exit nulls m_unit, so a result arriving after the move has ended is dropped.
                    if (m_unit == null) return;
                    m_path_pending = false;
                    var path = _p as ABPath;

                    if (path == null)
                    {
                        throw new Exception("This function only handles ABPaths, do not use special path types");
                    }

                    // Claimed before any check so each early return can release it.
                    path.Claim(this);
                    // Path couldn't be calculated of some reason.
                    // More info in p.errorLog (debug string)
                    if (path.error)
                    {
                        Debug.LogError(m_unit.name + " find path error: " + path.errorLog);
                        path.Release(this);
                        return;
                    }

                    // The previous path is only let go once the new one has come back without
                    // error.
                    if(m_path != null)
                    {
                        m_path.Release(this);
                        m_path = null;
                    }

                    if (path.vectorPath == null)
                    {
                        Debug.LogError("path null");
                        path.Release(this);
                        return;
                    }
                    
                    // 去除掉共线部分
                    goals = StripPath(path.vectorPath);
                    if (goals.Count == 0)
                    {
                        Debug.LogError("path empty");
                        path.Release(this);
                        return;
                    }

                    // A one-point path sends the agent straight to that point and empties goals,
                    // so Update reports the move ended on its next call.
                    if (goals.Count == 1)
                    {
                        Debug.LogError("1 point path" + m_unit.name);
                        m_unit.Obstacle.enabled = false;
                        m_unit.NavObs.enabled = false;
                        m_unit.NavAgent.enabled = true;
                        m_unit.NavAgent.SetDestination(goals[0]);

                        path.Release(this);
                        goals.RemoveAt(0);
                        return;
                    }

                    if (m_unit.UnitType == EnumUnitType.Cavalry)
                    {
                        // Ratio of walked length to straight distance for cavalry, measured before
                        // the start point is popped: turn points summing 12 units to a goal 8
                        // units away store 1.5.
                        float dist_dest = Vector3.Distance(m_destination, m_unit.transform.position);
                        float dist_path = 0f;
                        for (int i = 0; i < goals.Count - 1; ++i)
                        {
                            dist_path += Vector3.Distance(goals[i], goals[i + 1]);
                        }

                        m_unit.PrivateBlackboard.SetVariable("CAVALRY_PATH_RATIO", dist_path / dist_dest);
                    }

                    m_path = path;

                    // 第一个点移除掉,因为正在
                    goals.RemoveAt(0);

                    // 标记dirty标志
                    m_dirty_dest = true;
                }
            );

            // IsEnd is cleared at request time, before the callback, so Update waits on the
            // pending flag instead of ending early.
            IsEnd = false;

            return true;
        }

        /// <summary>
        /// Switches the unit from obstacle to agent; if a search finished before Enter, the first
        /// goal is routed here instead of waiting for Update.
        /// </summary>
        public override void Enter(BaseState state)
        {
            m_unit = state.Data.GetUnit();

            m_unit.Obstacle.enabled = false;
            m_unit.NavObs.enabled = false;
            m_unit.NavAgent.enabled = true;

            if (m_dirty_dest)
            {
                m_navpath.ClearCorners();
                m_unit.NavAgent.CalculatePath(goals[0], m_navpath);
                m_unit.NavAgent.SetPath(m_navpath);

                m_dirty_dest = false;
            }
        }

        /// <summary>
        /// Turns the obstacle components back on and releases any held path.
        /// </summary>
        public override void Exit(BaseState state)
        {
            m_unit.Obstacle.enabled = true;
            m_unit.NavAgent.enabled = false;
            m_unit.NavObs.enabled = true;
            m_unit = null;

            if (m_path != null)
            {
                m_path.Release(this);
                m_path = null;
            }
        }

        public override void Update(BaseState state)
        {
            if (IsEnd == true || m_path_pending)
            {
                return;
            }

            // An empty goal list, after a one-point path or after the last pop, ends the move.
            if (goals == null || goals.Count == 0)
            {
                IsEnd = true;
                return;
            }

            // Routing a fresh goal list takes a whole call; arrival is tested from the next one.
            if (m_dirty_dest)
            {
                m_navpath.ClearCorners();
                m_unit.NavAgent.CalculatePath(goals[0], m_navpath);
                m_unit.NavAgent.SetPath(m_navpath);

                m_dirty_dest = false;

                return;
            }

            // Only x and z count: with MIN_DIST_SQR 0.04, offsets 0.1 and 0.15 give 0.0325, so the
            // goal counts as reached.
            Vector3 pos = state.Data.GetUnit().transform.localPosition;
            Vector3 dir = goals[0] - pos;

            // 快速抵达目点判定
            if (dir.x * dir.x + dir.z * dir.z < MIN_DIST_SQR)
            {
                // Popping a goal immediately routes the agent to the next one; popping the last
                // ends the move.
                goals.RemoveAt(0);
                if (goals.Count > 0)
                {
                    m_navpath.ClearCorners();
                    m_unit.NavAgent.CalculatePath(goals[0], m_navpath);
                    m_unit.NavAgent.SetPath(m_navpath);
                }
                else
                {
                    IsEnd = true;
                }
            }
        }

        /// <summary>
        /// Shared result buffer: StripPath clears and returns this same list, so goals aliases it
        /// after a search.
        /// </summary>
        private List<Vector3> _new_path = new List<Vector3>();
        //只保留寻路关键点
        private List<Vector3> StripPath(List<Vector3> path){
            // Keeps a point only where the direction of travel changes; for
            // (0,0,0),(1,0,0),(2,0,0),(2,0,1) it keeps (0,0,0), (2,0,0) and the end (2,0,1).
            _new_path.Clear();
            List<Vector3> new_path = _new_path;
            //保留首个点
            int prev_index = 0;
            int next_index;
            int count = path.Count;
            //首次结果恒为真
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
            //保留末尾点
            new_path.Add(path[path.Count - 1]);

            return new_path;
        }
    }
}
