/*
 * Abstract base for a skill cast by one unit. The constructor takes the unit's animator, transform
 * and both blackboards, reads the battle config from the public blackboard, looks up this skill's
 * config by id, derives an area zone from its bullets and fetches the shared collider-to-unit
 * table. Subclasses drive a cast through the coroutines Ready and Action and stop it with
 * Interrupt, advancing m_stage through m_stage_list, which they must assign themselves. SkillBuff
 * pairs a buff id with its cast probability.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RtsBattle
{
    #region 抽象技能基类
    public abstract class BaseSkill
    {
        /// <summary>
        /// Subclasses such as NormalSkill invoke this with the zero-based stage index just before
        /// each stage starts; it is null when nothing listens, so callers check it first.
        /// </summary>
        public System.Action<int> OnCastSegment;

        protected BlackBoard m_private_blackboard;
        protected BlackBoard m_public_blackboard;
        protected Dictionary<Collider, BaseUnit> m_collider_table;

        protected BaseUnit m_unit;  //施放技能的单位
        protected Animator m_animator;    //动画组件
        protected Transform m_trans;
        protected SkillZoneConfig m_zone_config; //技能范围配置
        protected int m_id; //技能Id
        protected EnumSkillType m_type; //技能类型

        protected RealBattleConfig m_config;    //战斗配置
        protected SkillConfig m_skill_config;   //技能配置

        protected int m_stage;  //当前技能段数
        /// <summary>
        /// Left null by this class; a subclass constructor must assign it before StageList is read.
        /// </summary>
        protected List<SkillStageConfig> m_stage_list;  //技能阶段配置表


        public abstract IEnumerator Ready();
        public abstract IEnumerator Action(BaseUnit to_unit, Vector3 to_pos = default(Vector3));
        public abstract void Interrupt();     //强行打断


        public BaseSkill(BaseUnit unit, int id)
        {
            m_id = id;

            m_unit = unit;
            m_animator = m_unit.Animator;
            m_trans = m_unit.Trans;
            m_private_blackboard = unit.PrivateBlackboard;
            m_public_blackboard = unit.PublicBlackBoard;

            // The public blackboard must already hold the battle config under CONFIG, because
            // every later lookup in this constructor reads from it.
            m_config = m_public_blackboard.GetVariable<RealBattleConfig>(BlackBoardName.CONFIG);

            // An id that is missing from the skill table fails here, and the skill is never built.
            m_skill_config = m_config.m_skill_config_dict[m_id];
            m_type = m_skill_config.m_type;
            // Must run after m_config and m_skill_config are set, since GetZoneConfig reads both.
            m_zone_config = GetZoneConfig();

            m_collider_table = m_public_blackboard.GetVariable<Dictionary<Collider, BaseUnit>>(BlackBoardName.COLLIDER_TO_UNIT_TABLE);

            // Casting starts from the first stage.
            m_stage = 0;
        }
  
        #region 技能属性
        public BlackBoard PrivateBlackboard
        {
            get
            {
                return m_private_blackboard;
            }
        }

        public BlackBoard PublicBlackboard
        {
            get
            {
                return m_public_blackboard;
            }
        }

        public Dictionary<Collider, BaseUnit> ColliderTable
        {
            get
            {
                return m_collider_table;
            }
        }

        public BaseUnit Unit
        {
            get
            {
                return m_unit;
            }
        }

        public Animator Animator
        {
            get
            {
                return m_animator;
            }
        }

        public Transform Trans
        {
            get
            {
                return m_trans;
            }
        }

        public SkillZoneConfig ZoneConfig
        {
            get
            {
                return m_zone_config;
            }
        }

        public int Id
        {
            get
            {
                return m_id;
            }
        }

        public EnumSkillType Type
        {
            get
            {
                return m_type;
            }
        }

        public RealBattleConfig Config
        {
            get
            {
                return m_config;
            }
        }

        public SkillConfig SkillConfig
        {
            get
            {
                return m_skill_config;
            }
        }

        public int Stage
        {
            get
            {
                return this.m_stage;
            }
        }

        public List<SkillStageConfig> StageList
        {
            get
            {
                return m_stage_list;
            }
        }

        #endregion

        #region 技能配置
        /// <summary>
        /// Walks every stage's bullet ids in order and, within a stage, takes the zone of the first
        /// bullet that is not single-target. The break only leaves the inner loop, so a later stage
        /// with such a bullet overwrites the result. Example: stage 0 has bullets [single, area A]
        /// and stage 1 has [area B], which gives B. The result is null when every bullet is
        /// single-target or there are no stages.
        /// </summary>
        protected SkillZoneConfig GetZoneConfig()
        {
            var config = m_skill_config.m_stage_list;
            SkillZoneConfig zoneconfig = null;
            for (int i = 0; i < config.Count; i++)
            {
                var stageconfig = config[i];
                var list = stageconfig.m_bullet_list;
                for (int j = 0; j < list.Count; j++)
                {
                    var bullet_id = list[j];
                    var bullet_config = m_config.m_bullet_config_dict[bullet_id];
                    if (!bullet_config.m_single_target)
                    {
                        zoneconfig = bullet_config.m_zone_config;
                        break;
                    }
                }
            }
            return zoneconfig;
        }

        /// <summary>
        /// Reads from the skill config's own stage list at m_stage; an m_stage outside that list
        /// makes the indexer throw ArgumentOutOfRangeException.
        /// </summary>
        protected SkillStageConfig GetCurrentConfig()
        {
            return m_skill_config.m_stage_list[m_stage];
        }
        #endregion
    }

    public class SkillBuff
    {
        public int m_buff_id;   //buff id
        public float m_buff_probability;    //buff 施放几率
        public SkillBuff(int id, float probability)
        {
            m_buff_id = id;
            m_buff_probability = probability;
        }
    }

    #endregion

}
