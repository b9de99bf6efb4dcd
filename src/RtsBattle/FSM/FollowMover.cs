/*
 * Keeps a unit in its slot in a moving troop by steering the transform directly, with all
 * navigation components off. The target is given as a Transform whose BaseUnit is treated as a
 * TroopUnit in Update. Each frame GetFollowSpeed asks the troop for this unit's slot and returns a
 * velocity, which Update faces and applies. While the troop is not in its Moving state, or has no
 * slot for the unit, the velocity is zero and the unit stands still.
 */
using UnityEngine;
using System.Collections.Generic;


namespace RtsBattle.FSM
{
    // 跟随目标行走
    public class FollowMover : BaseMover
    {
        public FollowMover()
        {
        }

        // 远离队伍的临界距离
        private const float AWAY_TROOP_DIST = 2.0f;
        // 接近目规判定
        private const float MIN_DIST_SQR = 0.2f * 0.2f;
        

        protected BaseUnit m_unit = null;
        private BaseUnit m_target;
        private Vector3 m_speed;
        private Vector3 m_dir;
        private List<Vector3> goals = new List<Vector3>();

        /// <summary>
        /// The point form only records the unit and returns false; following needs the Transform
        /// overload.
        /// </summary>
        public override bool SetDestination(BaseState state, Vector3 dest)
        {
            m_unit = state.Data.GetUnit();
            return false;
        }

        /// <summary>
        /// Must run before Update: m_target starts null and Update casts it to TroopUnit.
        /// </summary>
        public bool SetDestination(BaseState state, Transform target)
        {
            m_unit = state.Data.GetUnit();
            m_target = target.GetComponent<BaseUnit>();
            return true;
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
            m_unit.Obstacle.enabled = true;
            m_unit.NavAgent.enabled = false;
            m_unit.NavObs.enabled = false;
            m_unit = null;
        }

        public override void Update(BaseState state)
        {
            m_speed = GetFollowSpeed(m_unit, (TroopUnit)m_target);

            if (m_speed != Vector3.zero)
            {
                m_unit.transform.LookAt(m_unit.transform.position + m_speed);
                m_unit.transform.Translate(m_speed * Time.deltaTime, Space.World);
            }
        }

        private Vector3 GetFollowSpeed(BaseUnit unit, TroopUnit target)
        {
            if (target.GetCurrentStateName() != "Moving")
            {
                return Vector3.zero;
            }

            Vector3 offset;
            if (target.GetMemberPosition(unit, out offset))
            {
                Vector3 dir = offset - unit.transform.position;
                float sqr_dist = Vector3.SqrMagnitude(dir);
                // Within 2 units of the slot (squared 4) the unit just matches the troop's forward
                // velocity.
                if (sqr_dist < AWAY_TROOP_DIST * AWAY_TROOP_DIST)
                {
                    return target.transform.forward * target.Speed;
                }
                else
                {
                    // 当离队中心越远时,加速越快
                    float speed = target.Speed + Mathf.Clamp01(sqr_dist / 100.0f) * unit.Speed;
                    // Farther out the bonus grows with squared distance up to 10 units: troop
                    // speed 3, unit speed 4 and distance 5 give 3 + 0.25 × 4 = 4, then capped at
                    // MaxSpeed.
                    speed = Mathf.Min(speed, unit.MaxSpeed);
                    // Heading turns from the current forward toward the slot by at most 20 radians
                    // per second, so the unit curves in rather than snapping round.
                    return Vector3.RotateTowards(unit.transform.forward,dir, 20  * Time.deltaTime, 0).normalized * speed;
                }
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Predicts where the slot will be: distance 6 with leader speed 1 and unit speed 2 gives a
        /// lead time of 1, so the target is the slot plus one second of leader travel, which is
        /// passed to Arrive.
        /// </summary>
        private Vector3 OffsetPursuit(BaseUnit unit, TroopUnit leader)
        {
            if (leader.GetCurrentStateName() != "Moving")
            {
                return Vector3.zero;
            }

            Vector3 new_pos;
            if (leader.GetMemberPosition(unit, out new_pos))
            {
                var dist = (new_pos - unit.transform.position).magnitude;
                var prediction = dist / (leader.Speed * 2 + unit.Speed * 2);

                return (Vector3)Arrive(new_pos + leader.Speed * leader.transform.forward * prediction);
            }
            else
            {
                return Vector3.zero;
            }
        }

        // 缓慢减速到目的地
        private Vector2 Arrive(Vector3 TargetPos)
        {
            // Example: 0.6 units away gives speed 2, kept if twice the unit's speed is higher; the
            // returned steering is that velocity toward the target minus the unit's current
            // forward velocity.
            var ToTarget = TargetPos - m_unit.transform.position;

            //calculate the distance to the target
            float dist = ToTarget.magnitude;

            if (dist > 0)
            {
                //because Deceleration is enumerated as an int, this value is required
                //to provide fine tweaking of the deceleration..
                const float DecelerationTweaker = 0.3f;

                //calculate the speed required to reach the target given the desired
                //deceleration
                var speed = dist / DecelerationTweaker;

                //make sure the velocity does not exceed the max
                speed = Mathf.Min(speed, m_unit.Speed * 2);

                //from here proceed just like Seek except we don't need to normalize 
                //the ToTarget vector because we have already gone to the trouble
                //of calculating its length: dist. 
                var Desired = ToTarget * speed / dist;

                return (Vector2)(Desired - m_unit.Speed * m_unit.transform.forward);
            }

            return Vector2.zero;
        }
    }
}
