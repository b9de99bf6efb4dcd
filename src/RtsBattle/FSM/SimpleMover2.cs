/*
 * Moves a unit straight toward the nearest grid point to a requested destination, with navigation
 * components off. SetDestination snaps the point with the first graph's GetNearestForce, keeps the
 * requested point, faces the unit and fixes a unit direction. Update advances along that direction
 * each frame, snaps again if the chosen node turns unwalkable, and ends within 0.1 units.
 */
using UnityEngine;
using Pathfinding;

namespace RtsBattle.FSM
{
    /// <summary>
    /// 简单位移行为2，碰撞后沿碰撞边缘滚动
    /// </summary>
    public class SimpleMover2 : BaseMover
    {
        protected BaseUnit m_unit;
        private Vector3 m_dest;
        private Vector3 m_dir;
        private GridGraph m_graph;
        private Vector3 m_orig_dest;
        /// <summary>
        /// Last nearest-node result; filled by SetDestination, which must run before Update reads
        /// its node.
        /// </summary>
        private NNInfoInternal nn;

        // 快速抵达目规判定
        private const float MIN_DIST_SQR = 0.1f * 0.1f;

        public SimpleMover2()
        {
        }

        /// <summary>
        /// First graph of the active scene, fetched on first use and then kept.
        /// </summary>
        private GridGraph graph
        {
            get {
                if (m_graph == null)
                {
                    m_graph = AstarPath.active.graphs[0] as GridGraph;
                }
                return m_graph;
            }
        }

        public override void Enter(BaseState state)
        {
            m_unit = state.Data.GetUnit();
            m_unit.Obstacle.enabled = false;
            m_unit.NavObs.enabled = false;
            m_unit.NavAgent.enabled = false;
        }

        public override void Exit(BaseState state)
        {
            m_unit.NavAgent.enabled = false;
            m_unit.Obstacle.enabled = true;
            m_unit.NavObs.enabled = false;
            m_unit = null;
        }

        public override void Update(BaseState state)
        {
            if (IsEnd == true)
            {
                return;
            }

            if (Vector3.SqrMagnitude(m_unit.transform.position - m_dest) < MIN_DIST_SQR)
            {
                m_unit.transform.position = m_dest;
                IsEnd = true;
                return;
            }

            // If the snapped node has become unwalkable, the requested point is snapped again to
            // its current nearest node.
            if (!nn.node.Walkable)
            {
                nn = graph.GetNearestForce(m_orig_dest, PathNNConstraint.Default);
                m_dest = nn.clampedPosition;
            }

            var target_pos = m_unit.transform.position + m_dir * m_unit.Speed * Time.deltaTime;

            // Overshoot test: speed 5 at 0.1 s steps 0.5; with the goal 0.3 ahead the step lands
            // past it, the remaining vector points back against m_dir, the dot is negative and the
            // unit snaps onto the goal.
            if (Vector3.Dot((m_dest - target_pos).normalized, m_dir) < 0)
                m_unit.transform.position = m_dest;
            else
                m_unit.transform.position = target_pos;

        }

        public override bool SetDestination(BaseState state, Vector3 dest)
        {
            m_unit = state.Data.GetUnit();
            // 最近点
            nn = graph.GetNearestForce(dest, PathNNConstraint.Default);
            m_dest = nn.clampedPosition;
            m_orig_dest = dest;
            m_unit.transform.LookAt(m_dest);
            // 面向目标太远会出现移动问题,需调整朝向效果 a -> b 避障时直接-> a 效果会很怪
            m_dir = (m_dest - m_unit.transform.position).normalized;
            IsEnd = false;
            return true;
        }
    }
} // RtsBattle.FSM
