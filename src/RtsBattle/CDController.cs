/*
 * Stores the remaining time and the starting time per skill id. Tick counts the remaining time
 * down, and the getters return it either raw or as a fraction of the start.
 */
using System.Collections.Generic;

namespace RtsBattle
{
    /// <summary>
    /// Skill cooldowns of one unit, in seconds of game time.
    /// </summary>
    public class CDController
    {
        private Dictionary<int, float> m_left = new Dictionary<int, float>();
        private Dictionary<int, float> m_total = new Dictionary<int, float>();

        public void StartSkillCd(int skill_id, float seconds)
        {
            m_left[skill_id] = seconds;
            m_total[skill_id] = seconds;
        }

        public float GetSkillCd(int skill_id)
        {
            float left;
            // An id that was never started reads 0, the same as a finished cooldown.
            return m_left.TryGetValue(skill_id, out left) ? left : 0;
        }

        public float GetSkillCdNormalized(int skill_id)
        {
            float total;
            // For example, 2 of 8 seconds left gives 0.25; a zero total gives 0 instead of a
            // division by zero.
            return m_total.TryGetValue(skill_id, out total) && total > 0 ? GetSkillCd(skill_id) / total : 0;
        }

        public void Tick(float delta_time)
        {
            // The keys are copied first so the loop can assign m_left entries while iterating.
            // Remaining time stops at 0.
            foreach (var id in new List<int>(m_left.Keys))
            {
                m_left[id] = System.Math.Max(0, m_left[id] - delta_time);
            }
        }
    }
}
