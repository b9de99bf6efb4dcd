/*
 * Same straight-line motion as SimpleMover2, but the NavMeshAgent stays enabled while moving; on
 * exit the agent is turned off while Obstacle and NavObs are turned back on.
 */
using UnityEngine;

namespace RtsBattle.FSM
{
    /// <summary>
    /// 简单位移行为2，碰撞后沿碰撞边缘滚动
    /// </summary>
    public class SimpleNavMover2 : SimpleMover2 {
        public SimpleNavMover2()
        {
        }

        public override void Enter(BaseState state)
        {
            m_unit = state.Data.GetUnit();
            m_unit.Obstacle.enabled = false;
            m_unit.NavObs.enabled = false;
            m_unit.NavAgent.enabled = true;
        }

        public override void Exit(BaseState state)
        {
            m_unit.Obstacle.enabled = true;
            m_unit.NavAgent.enabled = false;
            m_unit.NavObs.enabled = true;
            m_unit = null;
        }
    }

} // RtsBattle.FSM
