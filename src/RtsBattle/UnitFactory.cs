/*
 * Reads the battle config from the shared blackboard and turns a tag's config entry into a
 * GameObject with a unit component, an AIController and copied stats. Every unit gets the same
 * blackboard, so bullets search the collider table filled here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RtsBattle
{
    /// <summary>
    /// Builds units from their config: a HeroUnit for hero types, else a BaseUnit.
    /// </summary>
    public class UnitFactory
    {
        private BlackBoard m_blackboard;
        private RealBattleConfig m_config;

        public UnitFactory(BlackBoard blackboard)
        {
            m_blackboard = blackboard;
            // The config is read only once, so it must be on the blackboard before the factory is
            // built.
            m_config = blackboard.GetVariable<RealBattleConfig>(BlackBoardName.CONFIG);
        }

        /// <summary>
        /// with_skills gives the unit its configured skills; with_collider gives it a body that
        /// skills can hit, entered in the collider table.
        /// </summary>
        public BaseUnit CreateUnit(EnumUnitTag tag, bool with_skills, bool with_collider)
        {
            UnitConfig config = m_config.m_unit_config_dict[tag];
            var go = new GameObject(tag.ToString());
            BaseUnit unit = config.m_obj_type == EnumObjType.Hero ? go.AddComponent<HeroUnit>() : go.AddComponent<BaseUnit>();
            go.AddComponent<AIController>();
            unit.PublicBlackBoard = m_blackboard;
            unit.ObjType = config.m_obj_type;
            unit.UnitType = config.m_unit_type;
            unit.MaxHealth = config.m_health;
            unit.Health = config.m_health;
            unit.Speed = config.m_speed;
            unit.MaxSpeed = config.m_max_speed;
            unit.ObstacleRadius = config.m_obstacle_radius;
            unit.NavAgent.speed = config.m_speed;

            if (with_collider)
            {
                var collider = go.AddComponent<BoxCollider>();
                // The box is as wide and deep as the obstacle diameter and 2 high, centred 1 up so
                // that it spans y 0 to 2. For example, radius 0.5 gives a 1 by 2 by 1 box.
                collider.size = new Vector3(config.m_obstacle_radius * 2, 2, config.m_obstacle_radius * 2);
                collider.center = new Vector3(0, 1, 0);
                // Bullet.Land uses this entry to map a hit collider back to the unit. The table
                // must already be on the blackboard, because a missing one makes this line fail on
                // null.
                m_blackboard.GetVariable<Dictionary<Collider, BaseUnit>>(BlackBoardName.COLLIDER_TO_UNIT_TABLE)[collider] = unit;
            }

            if (with_skills)
            {
                foreach (var skill_id in config.m_skill_list)
                {
                    // Each configured skill id becomes a NormalSkill bound to this unit, in list
                    // order.
                    unit.SkillList.Add(new NormalSkill(unit, skill_id));
                }
            }
            return unit;
        }
    }
}
