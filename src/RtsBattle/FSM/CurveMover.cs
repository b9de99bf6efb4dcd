/*
 * Moves a unit along a curve arching from its position to a ground-level point ahead, without
 * navigation. Set stores speed, distance, height and direction and must be called before Enter.
 * Enter builds the curve through the start, a midpoint raised height above ground, and the end,
 * and takes its generated points. Update steps toward the next point at speed per second, advances
 * the index when close and sets IsEnd after the last point.
 */
using UnityEngine;

namespace RtsBattle.FSM
{
    public class CurveMover : BaseMover
    {
        private BaseUnit m_unit = null;

        // 行驶速度
        private float m_speed;
        // 起步距离
        private float m_distance;
        // 行驶高度
        private float m_height;
        // 移动方向
        private Vector3 m_direction;

        // 起始点,中点,终点
        private Vector3 m_from_point;
        private Vector3 m_mid_point;
        private Vector3 m_to_point;

        // 移动关键点
        private Vector3[] m_move_point_list;
        // 下一个关键点下标
        private int m_next_point_index;

        public CurveMover()
        {
            
        }

        public void Set(float speed, float distance, float height, Vector3 direction)
        {
            m_speed = speed;
            m_distance = distance;
            m_height = height;
            m_direction = direction;
        }

        public override void Enter(BaseState state)
        {
            IsEnd = false;

            m_unit = state.Data.GetUnit();
            m_from_point = m_unit.transform.position;
            // End lies distance times direction away, then dropped to ground height; e.g. from
            // (0,5,0) with direction (1,0,0) and distance 10 it is (10, GROUND_Y, 0).
            m_to_point = m_from_point + m_direction * m_distance;
            m_to_point.y = Const.GROUND_Y;
            m_mid_point = new Vector3((m_from_point.x + m_to_point.x) / 2, Const.GROUND_Y + m_height, (m_from_point.z + m_to_point.z) / 2);
            Vector3[] control_point_list = { m_from_point, m_mid_point, m_to_point };
            Curve curve = new Curve(control_point_list, 10);
            m_move_point_list = curve.GeneratedPoints;

            m_next_point_index = 0;
        }

        public override void Exit(BaseState state)
        {
            m_unit = null;
            m_move_point_list = null;
            m_next_point_index = 0;
        }

        public override void Update(BaseState state)
        {
            if (IsEnd == true)
            {
                return;
            }

            Transform tfm = m_unit.transform;

            Vector3 target_point = m_move_point_list[m_next_point_index];
            Vector3 dir = target_point - tfm.position;

            // Step length for this frame: speed 5 at 0.02 s gives 0.1, so a point closer than 0.1
            // is reached by snapping onto it.
            float speed = m_speed * Time.deltaTime;
            // 小于一步距离
            if ((tfm.position - target_point).sqrMagnitude < speed * speed)
            {
                tfm.position = target_point;
            }
            else
            {
                Vector3 new_pos = tfm.position + dir.normalized * speed;

                // 方向反向判定,由于步长不能减少,断掉的时候判定会出错
                if (Vector3.Dot((target_point - new_pos).normalized, dir.normalized) < 0)
                {
                    tfm.position = target_point;
                }
                else
                {
                    tfm.position = new_pos;
                } 
            }
            
            // A point counts as reached within about 0.45 units (squared 0.2) and the next index
            // is used; past the last point the unit snaps onto it and the move ends.
            if ((tfm.position - target_point).sqrMagnitude <= 0.2f)
            {
                m_next_point_index++;
                if (m_next_point_index >= m_move_point_list.Length)
                {
                    tfm.position = target_point;
                    IsEnd = true;
                }
            }
        }

        /// <summary>
        /// Editor drawing of the generated points as line segments; it needs Enter to have built
        /// them.
        /// </summary>
        private void DrawInGizmos()
        {
            for(int i=0;i<m_move_point_list.Length-1;++i)
            {
                var from = m_move_point_list[i];
                var to = m_move_point_list[i+1];

                Gizmos.DrawLine(from, to);
            }
        }
    }
}
