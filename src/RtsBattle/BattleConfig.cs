/*
 * Plain config classes that BattleManager fills from battle_config.json, reading public fields and
 * enums written by name. The battle field's troop list decides which units are spawned and where.
 * Unit, skill and bullet configs sit in dictionaries keyed by unit tag or by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RtsBattle
{
    // 单位配置标签
    public enum EnumUnitTag
    {
        None,
        Hero1,
        Hero2,
        Infantry,
        Monster4,   //全局技能的隐藏单位
    }

    /// <summary>
    /// The battle's configuration, loaded by BattleManager from StreamingAssets/battle_config.json.
    /// </summary>
    public class RealBattleConfig
    {
        /// <summary>
        /// Keyed by skill id; BattleManager.OnSkillCloseup indexes it directly.
        /// </summary>
        public Dictionary<int, SkillConfig> m_skill_config_dict;
        public Dictionary<int, SkillBulletConfig> m_bullet_config_dict;
        public Dictionary<EnumUnitTag, UnitConfig> m_unit_config_dict;
        public BattleFieldConfig m_battle_field_config;
    }

    public class UnitConfig
    {
        public EnumObjType m_obj_type;
        public EnumUnitType m_unit_type;
        public float m_health;
        public float m_speed;
        public float m_max_speed;
        public float m_obstacle_radius;
        public List<int> m_skill_list;
    }

    public class BattleFieldConfig
    {
        public CampType m_player_camp;
        /// <summary>
        /// CameraManager receives these bounds and field-of-view limits at battle start.
        /// </summary>
        public Vector3 m_camera_min;
        public Vector3 m_camera_max;
        public float m_camera_min_fov;
        public float m_camera_max_fov;
        public List<TroopConfig> m_troop_list;
    }

    public class TroopConfig
    {
        public CampType m_camp;
        public EnumUnitTag m_hero;
        /// <summary>
        /// This becomes the hero's Id and part of the troop object's name; for example, 3 gives
        /// "troop_3".
        /// </summary>
        public int m_hero_id;
        public EnumUnitTag m_soldier;
        /// <summary>
        /// Soldiers are added after the hero; a count of 0 gives a troop with only its hero.
        /// </summary>
        public int m_soldier_count;
        public Vector3 m_position;
        /// <summary>
        /// Applied as a rotation about the Y axis, in degrees.
        /// </summary>
        public float m_direction;   //朝向角度
    }

    public class SkillConfig
    {
        public EnumSkillType m_type;
        /// <summary>
        /// FindSkillTarget searches for enemies within this range; a range of 0 or less aims 10
        /// units ahead.
        /// </summary>
        public int m_release_range;
        /// <summary>
        /// Passed to StartSkillCd when a cast's Action stage finishes.
        /// </summary>
        public float m_cooldown;
        public string m_closeup_anim;   //技能特写镜头动画
        /// <summary>
        /// Handed to CameraManager along with the animation; an empty m_closeup_anim plays nothing.
        /// </summary>
        public float m_closeup_duration;
        public List<SkillStageConfig> m_stage_list;
    }

    public class SkillStageConfig
    {
        public bool m_is_ready_stage;
        public string m_anim_name;
        public float m_duration;
        public List<int> m_bullet_list;
    }

    public class SkillBulletConfig
    {
        public bool m_single_target;
        public SkillZoneConfig m_zone_config;
        public SkillSpawnResourceConfig m_spawn_resource_config;
        public EnumSkillBulletMoveType m_move_type;
        public float m_speed;
        public float m_damage;
    }

    public class SkillSpawnResourceConfig
    {
        public Vector3 m_spawn_offset;
    }

    public class SkillZoneConfig
    {
        /// <summary>
        /// Fan and LargeFan build the same FanShape from m_radius and m_angle.
        /// </summary>
        public EnumShapeType m_shape;
        public float m_radius;  //圆形和扇形半径
        public float m_angle;   //扇形角度
        public float m_width;   //矩形宽度
        public float m_length;  //矩形长度
    }
}
