/*
 * Follows a troop slot with FollowMover's steering but keeps the NavMeshAgent enabled while
 * following; on exit the agent is turned off and both the obstacle and NavObs are turned back on.
 */
using UnityEngine;

namespace RtsBattle.FSM
{
    // 跟随目标走
    public class FollowNavMover : FollowMover {
        public FollowNavMover()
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
