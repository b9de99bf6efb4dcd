/*
 * Skill helpers for battle code: playing an animator state, choosing where a skill aims, and
 * building hit and release zones as IShape values. Targeting and zones read positions from Trans
 * and sizes from the skill's config.
 */
using UnityEngine;

namespace RtsBattle
{
    public static class BattleUtil
    {
        public static void PlayAnimState(Animator animator, string name, bool cross_fade)
        {
            if (cross_fade)
            {
                // Cross-fades over 0.1 s.
                animator.CrossFade(name, 0.1f);
            }
            else
            {
                animator.Play(name);
            }
        }

        /// <summary>
        /// The nearest living enemy within the release range, else a point ahead of the unit.
        /// </summary>
        public static Vector3 FindSkillTarget(BaseUnit unit, SkillConfig skill_config)
        {
            BaseUnit target = null;
            // Starting at the release range means only enemies within it can be chosen.
            float best = skill_config.m_release_range;
            foreach (var other in Game.UnitManager.GetUnits())
            {
                // Skips units of the caster's own camp, troop objects and dead units.
                if (other.CampType == unit.CampType || other.ObjType == EnumObjType.Troop || other.IsDead())
                {
                    continue;
                }
                float dist = Vector3.Distance(other.Trans.position, unit.Trans.position);
                // With range 5 and enemies at 5 and then 3, the second is picked; on an equal
                // distance the later unit in the list wins.
                if (dist <= best)
                {
                    best = dist;
                    target = other;
                }
            }
            if (target != null)
            {
                return target.Trans.position;
            }
            // For example, range 8 aims 4 units ahead, and range 0 aims 10 units ahead.
            float ahead = skill_config.m_release_range > 0 ? skill_config.m_release_range / 2f : 10;
            return unit.Trans.position + unit.Trans.forward * ahead;
        }

        /// <summary>
        /// The zone a skill hits: a circle around the target (or pos), a fan or a rectangle from
        /// the caster toward it.
        /// </summary>
        public static IShape GetSkillShape(SkillZoneConfig zone_config, BaseUnit caster, BaseUnit target, Vector3 pos)
        {
            Vector3 center = target != null ? target.Trans.position : pos;
            Vector3 from = caster.Trans.position;
            Vector3 dir = center - from;
            // The direction is flattened onto the ground; if the caster stands on the centre, its
            // forward direction is used instead.
            dir.y = 0;
            if (dir.sqrMagnitude < 1e-6f)
            {
                dir = caster.Trans.forward;
            }
            switch (zone_config.m_shape)
            {
                case EnumShapeType.Circle:
                    return new CircleShape(center, zone_config.m_radius);
                case EnumShapeType.Fan:
                case EnumShapeType.LargeFan:
                    return new FanShape(from, dir, zone_config.m_radius, zone_config.m_angle);
                case EnumShapeType.Rectangle:
                    return new RectangleShape(from, dir, zone_config.m_width, zone_config.m_length);
            }
            // Any other shape gives null.
            return null;
        }

        public static IShape GetSkillReleaseShape(SkillConfig skill_config, BaseUnit caster)
        {
            // A circle of the release range around the caster.
            return new CircleShape(caster.Trans.position, skill_config.m_release_range);
        }
    }
}
