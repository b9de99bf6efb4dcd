/*
 * AddMember gives each unit a slot offset in the troop's local frame, moves the unit there and
 * puts it in a FollowState on the troop Transform. UpdateHpAnger writes health and anger fractions
 * into the two sprites that Awake builds under head_bar.
 */
using System.Collections.Generic;
using RtsBattle.FSM;
using UnityEngine;

namespace RtsBattle
{
    public class TroopMember
    {
        public BaseUnit unit;
        public Vector3 offset;  //队形中的位置,部队本地坐标
    }

    /// <summary>
    /// A troop: a hero and its soldiers in formation slots around the troop's position. Its
    /// health is that of its living members.
    /// </summary>
    public class TroopUnit : BaseUnit
    {
        private const float MAX_ANGER = 100f;
        private const float SLOT_SPACE = 1.5f;

        private List<TroopMember> m_members = new List<TroopMember>();

        public List<TroopMember> TroopMembers { get { return m_members; } }

        public override float Health
        {
            get
            {
                float health = 0;
                foreach (var member in m_members)
                {
                    if (!member.unit.IsDead())
                    {
                        health += member.unit.Health;
                    }
                }
                return health;
            }
            // The setter is empty, so assignments to a troop's Health are dropped; the value
            // changes only as members' health changes.
            set { }
        }

        protected override void Awake()
        {
            base.Awake();
            ObjType = EnumObjType.Troop;
            // 头顶血条和怒气条
            var bar = new GameObject("head_bar").transform;
            bar.parent = transform;
            // UpdateHpAnger finds these sprites by the paths head_bar/hp and head_bar/anger, so
            // these names must match.
            foreach (var name in new[] { "hp", "anger" })
            {
                var sprite = new GameObject(name);
                sprite.transform.parent = bar;
                sprite.AddComponent<UISprite>();
            }
        }

        /// <summary>
        /// Places the unit in the next formation slot and has it follow the troop from there.
        /// </summary>
        public void AddMember(BaseUnit unit)
        {
            int i = m_members.Count;
            // Slots fill rows of three, with each row further back. For example, member i = 4 gets
            // x = (1 - 1) * 1.5 = 0 and z = -1.5, the middle of the second row.
            var member = new TroopMember { unit = unit, offset = new Vector3((i % 3 - 1) * SLOT_SPACE, 0, -(i / 3) * SLOT_SPACE) };
            m_members.Add(member);
            unit.transform.position = transform.TransformPoint(member.offset);
            unit.transform.rotation = transform.rotation;
            unit.ChangeState(new FollowState(unit, new FollowMover(), transform));
        }

        public bool GetMemberPosition(BaseUnit unit, out Vector3 position)
        {
            var member = m_members.Find(m => m.unit == unit);
            // A unit outside the troop gives false and the zero vector. The position comes from
            // the troop's current transform on every call.
            position = member != null ? transform.TransformPoint(member.offset) : Vector3.zero;
            return member != null;
        }

        public void UpdateHpAnger()
        {
            // Max health includes dead members, while Health counts only living ones. For example,
            // members of 100 and 50 with the second one dead show 100/150. An empty troop shows an
            // empty bar instead of dividing by zero.
            float max_health = 0;
            foreach (var member in m_members)
            {
                max_health += member.unit.MaxHealth;
            }
            transform.Find("head_bar/hp").GetComponent<UISprite>().fillAmount = max_health > 0 ? Health / max_health : 0;
            transform.Find("head_bar/anger").GetComponent<UISprite>().fillAmount = Anger / MAX_ANGER;
        }
    }
}
