/*
 * Create sets every field before the engine's first Update, so Update and Land always have a
 * config. Zone damage reaches units only through the table on the caster's blackboard that maps
 * colliders back to units.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RtsBattle
{
    /// <summary>
    /// A skill's bullet: it lands at once (Instant) or flies straight to its end point at its
    /// speed, damages its target or the enemies inside its zone, then goes away.
    /// </summary>
    public class Bullet : MonoBehaviour
    {
        private SkillBulletConfig m_config;
        private BaseUnit m_caster;
        private BaseUnit m_target;
        private Vector3 m_to;

        public static Bullet Create(SkillBulletConfig config, BaseUnit caster, BaseUnit target, Vector3 from, Vector3 to)
        {
            var bullet = new GameObject("bullet").AddComponent<Bullet>();
            bullet.m_config = config;
            bullet.m_caster = caster;
            bullet.m_target = target;
            bullet.m_to = to;
            bullet.transform.position = from;
            // An Instant bullet lands inside Create, so the returned bullet has already dealt its
            // damage and been handed to Destroy.
            if (config.m_move_type == EnumSkillBulletMoveType.Instant)
            {
                bullet.Land();
            }
            return bullet;
        }

        void Update()
        {
            Vector3 dir = m_to - transform.position;
            float step = m_config.m_speed * Time.deltaTime;
            // When the remaining distance fits in this frame's step, the bullet snaps to m_to
            // instead of overshooting. For example, speed 10 and deltaTime 0.1 give a step of 1,
            // so a 0.8 gap lands now.
            if (dir.magnitude <= step)
            {
                transform.position = m_to;
                Land();
            }
            else
            {
                transform.position += dir.normalized * step;
            }
        }

        private void Land()
        {
            // A single-target bullet deals nothing if its target is missing or dead when it
            // arrives.
            if (m_config.m_single_target)
            {
                if (m_target != null && !m_target.IsDead())
                {
                    Damage(m_target);
                }
            }
            else
            {
                var table = m_caster.PublicBlackBoard.GetVariable<Dictionary<Collider, BaseUnit>>(BlackBoardName.COLLIDER_TO_UNIT_TABLE);
                var shape = BattleUtil.GetSkillShape(m_config.m_zone_config, m_caster, m_target, m_to);
                foreach (var collider in shape.IntersectColliders())
                {
                    BaseUnit unit;
                    // Colliders missing from the table, units of the caster's own camp and dead
                    // units are skipped.
                    if (table.TryGetValue(collider, out unit) && unit.CampType != m_caster.CampType && !unit.IsDead())
                    {
                        Damage(unit);
                    }
                }
            }
            Destroy(gameObject);
        }

        private void Damage(BaseUnit unit)
        {
            // Damage is sent as a new health value through the unit's message handler. For
            // example, 100 health and 30 damage sends 70.
            unit.OnHandleAgentMsg(new AgentDataChange(AgentDataType.Health, unit.Health - m_config.m_damage));
        }
    }
}
