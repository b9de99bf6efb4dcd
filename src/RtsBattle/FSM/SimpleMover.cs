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

            // Within 0.1 units, snap onto the destination and end.
            if (Vector3.SqrMagnitude(m_unit.transform.position - m_dest) < MIN_DIST_SQR)
            {
                m_unit.transform.position = m_dest;
                IsEnd = true;
                return;
            }

            m_unit.transform.LookAt(m_dest);
            // Normalised before y is dropped, so movement stays in the horizontal plane.
            var diff = (m_dest - m_unit.transform.position).normalized;
            diff.y = 0;
            m_unit.transform.Translate(diff * m_unit.Speed * Time.deltaTime, Space.World);
        }

        /// <summary>
        /// Needs no unit here; Enter supplies it.
        /// </summary>
        public override bool SetDestination(BaseState state, Vector3 dest)
        {
            m_dest = dest;
            IsEnd = false;
            return true;
        }
    }

}
