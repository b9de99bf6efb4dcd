/*
 * Messages sent to a unit, which BaseUnit.OnHandleAgentMsg tells apart by type: start a cast,
 * resume a cast held for input, or set one data value.
 */
using UnityEngine;

namespace RtsBattle
{
    // 单位消息
    public abstract class AgentMsg
    {
    }

    public class AgentCastSkillMsg : AgentMsg
    {
        public int m_skill_id;
        public BaseUnit m_target;
        public Vector3 m_pos;
        public bool m_wait_input;   //前摇后等待玩家输入

        public AgentCastSkillMsg(int skill_id, BaseUnit target, Vector3 pos, bool wait_input = false)
        {
            m_skill_id = skill_id;
            m_target = target;
            m_pos = pos;
            m_wait_input = wait_input;
        }
    }

    /// <summary>
    /// Supplies the target and point for a held cast's Action stage, and releases the hold.
    /// </summary>
    public class AgentContinueCastSkillMsg : AgentMsg
    {
        public BaseUnit m_target;
        public Vector3 m_pos;

        public AgentContinueCastSkillMsg(BaseUnit target, Vector3 pos)
        {
            m_target = target;
            m_pos = pos;
        }
    }

    /// <summary>
    /// Sets the value that m_type names; BaseUnit handles Health, MaxHealth, Speed and Anger.
    /// </summary>
    public class AgentDataChange : AgentMsg
    {
        public AgentDataType m_type;
        public float m_value;

        public AgentDataChange(AgentDataType type, float value)
        {
            m_type = type;
            m_value = value;
        }
    }
}
