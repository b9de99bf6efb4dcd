/*
 * Moves a unit in a straight line to a point at its own speed, facing it, with all navigation
 * components off until Exit turns the obstacles back on.
 */
using UnityEngine;

namespace RtsBattle.FSM
{
    /// <summary>
    /// 简单位移行为，不考虑障碍阻挡
    /// </summary>
    public class SimpleMover : BaseMover
    {
        private BaseUnit m_unit;

        private Vector3 m_dest;
        private Vector3 m_dir;

        // 快速抵达目规判定
        private const float MIN_DIST_SQR = 0.1f * 0.1f;

        public SimpleMover()
        {
        }

        /// <summary>
        /// Enter supplies m_unit; SetDestination only stores the point, so Update relies on Enter
        /// having run.
        /// </summary>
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
            m_unit.NavObs.enabled = true;
            m_unit = null;
        }

        public override void Update(BaseState state)
        {
            if (IsEnd == true)
            {
                return;
            }

            // Within 0.1 units on x and z, snap onto the destination and end.
            var diff = m_dest - m_unit.transform.position;
            diff.y = 0;
            if (diff.sqrMagnitude < MIN_DIST_SQR)
            {
                m_unit.transform.position = m_dest;
                IsEnd = true;
                return;
            }

            // LookAt aims at the full point, so a destination above or below tilts the unit while
            // the movement stays level.
            m_unit.transform.LookAt(m_dest);
            // y is dropped before normalising, so the unit moves at full speed in the horizontal plane.
            m_unit.transform.Translate(diff.normalized * m_unit.Speed * Time.deltaTime, Space.World);
        }

        /// <summary>
        /// Resets IsEnd, so a new point restarts a finished move.
        /// </summary>
        public override bool SetDestination(BaseState state, Vector3 dest)
        {
            m_dest = dest;
            IsEnd = false;
            return true;
        }
    }

}
