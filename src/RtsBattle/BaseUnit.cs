/*
 * Holds one battle unit's components, stats and skills, and runs its state machine and skill
 * casts. Each Update ticks the cooldowns first and then the current state. A cast starts from an
 * AgentCastSkillMsg and runs as a coroutine through the skill's Ready and Action stages. It can
 * hold for player input between the two stages, and it ends by starting the skill's cooldown.
 * Death, Frozen or Dizziness interrupt a cast, and CurrentSkillIndex of -1 means none is running.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using RtsBattle.FSM;
using UnityEngine;
using UnityEngine.AI;

namespace RtsBattle
{
    /// <summary>
    /// A battle unit: its components, data, skills, status tags and current state. UnitFactory
    /// fills it from the unit's config.
    /// </summary>
    public class BaseUnit : MonoBehaviour
    {
        private int m_unit_id;
        private float m_health;
        private BlackBoard m_private_blackboard = new BlackBoard();
        private BlackBoard m_public_blackboard;
        private List<BaseSkill> m_skill_list = new List<BaseSkill>();
        private HashSet<UnitStatusTag> m_status_tags = new HashSet<UnitStatusTag>();
        private CDController m_cd_controller = new CDController();
        private BaseState m_state;

        /// <summary>
        /// Both coroutines are kept so that InterruptSkill can stop the cast and whichever stage is
        /// running.
        /// </summary>
        private Coroutine m_cast_coroutine;
        private Coroutine m_stage_coroutine;   //正在运行的Ready或Action
        /// <summary>
        /// While this is true, Cast waits between Ready and Action; an AgentContinueCastSkillMsg
        /// clears it.
        /// </summary>
        private bool m_wait_input;
        /// <summary>
        /// The target and point passed to Action; a continue message replaces both.
        /// </summary>
        private BaseUnit m_cast_target;
        private Vector3 m_cast_pos;

        public Animator Animator { get; private set; }
        public Transform Trans { get; private set; }
        public NavMeshAgent NavAgent { get; private set; }
        public NavMeshObstacle NavObs { get; private set; }
        public Collider Obstacle { get; private set; }
        public Seeker Seeker { get; private set; }
        public GameObject PathObj { get; private set; }

        public BlackBoard PrivateBlackboard { get { return m_private_blackboard; } }
        public BlackBoard PublicBlackBoard { get { return m_public_blackboard; } set { m_public_blackboard = value; } }
        public List<BaseSkill> SkillList { get { return m_skill_list; } }
        public CDController CDController { get { return m_cd_controller; } }
        /// <summary>
        /// This is the index into SkillList of the skill being cast, or -1; CastSkill refuses any
        /// new cast while it is not -1.
        /// </summary>
        public int CurrentSkillIndex { get; private set; } = -1;

        public CampType CampType { get; set; }
        public EnumObjType ObjType { get; set; }
        public EnumUnitType UnitType { get; set; }
        public float Speed { get; set; }
        public float MaxSpeed { get; set; }
        public float ObstacleRadius { get; set; }
        public float MaxHealth { get; set; }
        public float Anger { get; set; }

        public virtual float Health
        {
            get { return m_health; }
            // Setting any value of zero or less interrupts a running cast, for example an
            // AgentDataChange that sets Health to 0.
            set
            {
                m_health = value;
                if (IsDead())
                {
                    InterruptSkill();
                }
            }
        }

        /// <summary>
        /// Awake adds the unit's own components, with the NavMeshAgent left disabled and the
        /// CharacterController serving as Obstacle. It also adds a "path" child object and starts
        /// in IdleState, so m_state is never null for Update or ChangeState.
        /// </summary>
        protected virtual void Awake()
        {
            Trans = transform;
            Animator = gameObject.AddComponent<Animator>();
            NavAgent = gameObject.AddComponent<NavMeshAgent>();
            NavAgent.enabled = false;
            NavObs = gameObject.AddComponent<NavMeshObstacle>();
            Obstacle = gameObject.AddComponent<CharacterController>();
            Seeker = gameObject.AddComponent<Seeker>();
            PathObj = new GameObject("path");
            PathObj.transform.parent = transform;
            m_state = new IdleState(this);
        }

        public int GetUnitId()
        {
            return m_unit_id;
        }

        public void SetUnitId(int id)
        {
            m_unit_id = id;
        }

        public bool IsDead()
        {
            // Zero counts as dead, so a unit whose Health was never set (0 by default) reads as
            // dead.
            return Health <= 0;
        }

        public bool HasStatusTag(UnitStatusTag tag)
        {
            return m_status_tags.Contains(tag);
        }

        public void AddStatusTag(UnitStatusTag tag)
        {
            // Adding a tag already present keeps one copy, but a Frozen or Dizziness add still
            // interrupts each time.
            m_status_tags.Add(tag);
            // 冰冻和眩晕打断施法
            if (tag == UnitStatusTag.Frozen || tag == UnitStatusTag.Dizziness)
            {
                InterruptSkill();
            }
        }

        public void RemoveStatusTag(UnitStatusTag tag)
        {
            m_status_tags.Remove(tag);
        }

        #region 状态
        public BaseState CurrentState { get { return m_state; } }

        public string GetCurrentStateName()
        {
            return m_state.Name;
        }

        public void ChangeState(BaseState state)
        {
            // The old state's Exit runs before the new state's Enter.
            m_state.Exit();
            m_state = state;
            m_state.Enter();
        }

        protected virtual void Update()
        {
            // Cooldowns tick before the state updates, both scaled by Time.deltaTime.
            m_cd_controller.Tick(Time.deltaTime);
            m_state.Update();
        }
        #endregion

        #region 消息
        /// <summary>
        /// Messages of any other type are ignored.
        /// </summary>
        public virtual void OnHandleAgentMsg(AgentMsg msg)
        {
            var cast = msg as AgentCastSkillMsg;
            if (cast != null)
            {
                CastSkill(cast);
            }
            var next = msg as AgentContinueCastSkillMsg;
            if (next != null)
            {
                m_cast_target = next.m_target;
                m_cast_pos = next.m_pos;
                // Clearing the flag lets Cast's wait loop go on to the Action stage on its next
                // frame.
                m_wait_input = false;
            }
            var data = msg as AgentDataChange;
            if (data != null)
            {
                switch (data.m_type)
                {
                    case AgentDataType.Health: Health = data.m_value; break;
                    case AgentDataType.MaxHealth: MaxHealth = data.m_value; break;
                    case AgentDataType.Speed: Speed = data.m_value; break;
                    case AgentDataType.Anger: Anger = data.m_value; break;
                }
            }
        }

        private void CastSkill(AgentCastSkillMsg msg)
        {
            // A skill id not in SkillList gives -1, and the guard below drops the message.
            int index = m_skill_list.FindIndex(s => s.Id == msg.m_skill_id);
            // 同时只能施放一个技能
            if (index < 0 || CurrentSkillIndex != -1 || IsDead() || HasStatusTag(UnitStatusTag.Frozen) || HasStatusTag(UnitStatusTag.Dizziness) || m_cd_controller.GetSkillCd(msg.m_skill_id) > 0)
            {
                return;
            }
            CurrentSkillIndex = index;
            m_wait_input = msg.m_wait_input;
            m_cast_target = msg.m_target;
            m_cast_pos = msg.m_pos;
            m_cast_coroutine = StartCoroutine(Cast(m_skill_list[index]));
        }

        private IEnumerator Cast(BaseSkill skill)
        {
            // The stages start next frame, so a caller can still set the animator's clock first.
            yield return null;
            // Ready runs as its own coroutine and is stored so that an interrupt can stop it.
            m_stage_coroutine = StartCoroutine(skill.Ready());
            yield return m_stage_coroutine;
            // With no input hold, this loop is skipped and Action follows Ready directly.
            while (m_wait_input)
            {
                yield return null;
            }
            // Action receives the target and point held at this moment, which a continue message
            // may have replaced.
            m_stage_coroutine = StartCoroutine(skill.Action(m_cast_target, m_cast_pos));
            yield return m_stage_coroutine;
            // The cooldown starts only after Action completes, so an interrupted cast never gets
            // here and starts no cooldown.
            m_cd_controller.StartSkillCd(skill.Id, skill.SkillConfig.m_cooldown);
            CurrentSkillIndex = -1;
        }

        private void InterruptSkill()
        {
            // With no cast running, a death or stun does nothing here.
            if (CurrentSkillIndex == -1)
            {
                return;
            }
            // The skill's own Interrupt runs first, then both coroutines are stopped so that Cast
            // never reaches its cooldown step.
            m_skill_list[CurrentSkillIndex].Interrupt();
            StopCoroutine(m_stage_coroutine);
            StopCoroutine(m_cast_coroutine);
            CurrentSkillIndex = -1;
        }
        #endregion
    }
}
