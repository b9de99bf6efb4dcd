using UnityEngine;
using UnityEngine.AI;

namespace RtsBattle.FSM
{
    public class NavMeshMover : BaseMover
    {

        // 快速占位阈值
        private const float MIN_DIST_SQR = 0.2f * 0.2f;

        private BaseUnit m_unit = null;
        private Vector3 m_destination = Vector3.zero;
        private NavMeshPath m_path = new NavMeshPath();

        /// <summary>
        /// The path is built right away; the agent then moves the unit and Update only checks
        /// arrival.
        /// </summary>
        public override bool SetDestination(BaseState state, Vector3 dest)
        {
            m_destination = dest;
            this.m_unit = state.Data.GetUnit();
            this.m_unit.NavAgent.stoppingDistance = 0;
            this.m_unit.NavAgent.acceleration = 9999;

            this.m_unit.Obstacle.enabled = false;
            this.m_unit.NavObs.enabled = false;
            this.m_unit.NavAgent.enabled = true;

            // 可能会有问题
            this.m_unit.NavAgent.CalculatePath(GetNearestPosition(dest), m_path);
            this.m_unit.NavAgent.SetPath(m_path);

            // Ratio of path length to straight distance, e.g. corners totalling 15 units to a
            // point 10 units away store 1.5; a destination on the unit stores 1.
            if (m_unit.UnitType == EnumUnitType.Cavalry)
            {
                var dist_dest = Vector3.Distance(m_destination, m_unit.transform.position);
                var dist_path = 0f;
                var corners = m_path.corners;
                for (int i = 0; i < corners.Length - 1; ++i)
                {
                    dist_path += Vector3.Distance(corners[i], corners[i + 1]);
                }

                m_unit.PrivateBlackboard.SetVariable("CAVALRY_PATH_RATIO", dist_dest > 0 ? dist_path / dist_dest : 1);
            }

            return true;
        }

        private Vector3 GetNearestPosition(Vector3 pos)
        {
            NavMeshHit info;
            // Snaps to the mesh within 10 units on any area; if nothing is found, the raw point is
            // used.
            var ret = NavMesh.SamplePosition(pos, out info, 10, NavMesh.AllAreas);
            return ret ? info.position : pos;
        }

        public override void Enter(BaseState state)
        {
            m_unit = state.Data.GetUnit();
            m_unit.PathObj.SetActive(false);
            m_unit.Obstacle.enabled = false;
            m_unit.NavObs.enabled = false;
            m_unit.NavObs.carving = true;
            m_unit.NavAgent.enabled = true;
        }

        public override void Exit(BaseState state)
        {
 
            m_unit.Obstacle.enabled = false;
            m_unit.NavAgent.enabled = false;
            m_unit.NavObs.enabled = true;
            m_unit = null;
        }

        /// <summary>
        /// The agent does the moving; the move ends once the unit is within 0.2 units of the
        /// destination.
        /// </summary>
        public override void Update(BaseState state)
        {
            if (Vector3.SqrMagnitude(m_unit.transform.position - m_destination) < MIN_DIST_SQR)
            {
                IsEnd = true;
            }
        }
    }
}
