/*
 * Runs a stage-based skill: each stage plays its animation and waits its configured duration in a
 * coroutine started on the unit. Ready plays the leading stages up to the first ready stage, where
 * the animator is frozen. Action then plays the remaining stages, spawns each stage's bullets
 * toward the target after its wait, and resets the stage counter. OnCastSegment fires before each
 * stage, and Interrupt stops any running stage coroutine and resets the counter. Calling Action
 * without Ready runs every stage from m_stage, ready stages included.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace RtsBattle
{
    public class NormalSkill : BaseSkill
    {
        /// <summary>
        /// Holds the first ready stage found before any action stage, or -1 when stage 0 is an
        /// action stage.
        /// </summary>
        private int m_ready_start_index = -1;
        private int m_action_start_index = -1;
        private List<Coroutine> m_stage_coroutine_list;

        public NormalSkill(BaseUnit unit, int id) : base(unit, id)
        {
            m_stage_list = m_skill_config.m_stage_list;

            for (int i = 0; i < m_stage_list.Count; i++)
            {
                // The loop stops at the first non-ready stage. Example: [ready, ready, action]
                // gives a ready index of 0 and an action index of 2; [action, ready] gives -1 and
                // 0.
                if (m_stage_list[i].m_is_ready_stage && m_ready_start_index == -1)
                {
                    m_ready_start_index = i;
                }
                if (!m_stage_list[i].m_is_ready_stage && m_action_start_index == -1)
                {
                    m_action_start_index = i;
                    break;
                }
            }

            // One slot per stage holds its running coroutine so Interrupt can stop it.
            m_stage_coroutine_list = new List<Coroutine>(m_stage_list.Count);
            for (int i = 0; i < m_stage_list.Count; i++)
            {
                m_stage_coroutine_list.Add(null);
            }
        }

        public override IEnumerator Ready()
        {
            // Runs stages from m_stage through the first ready stage only. With [ready, ready,
            // action], only stage 0 runs here and Action continues at stage 1. Nothing runs when
            // the index is -1.
            while (m_ready_start_index != -1 && m_stage <= m_ready_start_index)
            {
                if (OnCastSegment != null)
                {
                    OnCastSegment(m_stage);
                }
                m_stage_coroutine_list[m_stage] = m_unit.StartCoroutine(DoStage(m_stage));
                // Yielding a Coroutine waits until DoStage has finished.
                yield return m_stage_coroutine_list[m_stage];
                m_stage_coroutine_list[m_stage] = null;
                this.m_stage++;
            }
            yield return null;
        }

        public override IEnumerator Action(BaseUnit to_unit, Vector3 to_pos)
        {
            while (m_stage < m_stage_list.Count)
            {
                if (OnCastSegment != null)
                {
                    OnCastSegment(m_stage);
                }
                m_stage_coroutine_list[m_stage] = m_unit.StartCoroutine(DoStage(m_stage));
                yield return m_stage_coroutine_list[m_stage];
                // Bullets spawn only after the stage's wait has finished.
                DoAction(m_stage, to_unit, to_pos);
                m_stage_coroutine_list[m_stage] = null;
                this.m_stage++;
            }
            // Resets so the next cast starts again from stage 0.
            this.m_stage = 0;
            yield return null;
        }

        public override void Interrupt()
        {
            //停止所有阶段协程
            for (int i = 0; i < m_stage_coroutine_list.Count; i++)
            {
                var item = m_stage_coroutine_list[i];
                if (item != null)
                    m_unit.StopCoroutine(item);
            }
            // Only the per-stage coroutines are stopped here, and the counter returns to the first
            // stage.
            this.m_stage = 0;
        }

        #region 技能机制
        //技能阶段
        private IEnumerator DoStage(int index)
        {
            SkillStageConfig config = m_stage_list[index];

            if (!string.IsNullOrEmpty(config.m_anim_name))
            {
                BattleUtil.PlayAnimState(m_animator, config.m_anim_name, true);
            }

            // Re-enables the animator, which an earlier ready stage may have frozen.
            m_animator.enabled = true;
            // Waits in real time when the animator ignores time scale, so the stage timing matches
            // the animation.
            if (m_animator.updateMode == AnimatorUpdateMode.UnscaledTime)
            {
                yield return new WaitForSecondsRealtime(config.m_duration);
            }
            else
            {
                yield return new WaitForSeconds(config.m_duration);
            }

            //这个技能段是否需要等待玩家输入
            if (config.m_is_ready_stage)
            {
                // Freezes the pose at the end of a ready stage until the next stage's DoStage
                // enables the animator again.
                m_animator.enabled = false;
            }
        }

        //技能表现
        private void DoAction(int index, BaseUnit to_unit, Vector3 to_pos)
        {
            List<int> list = m_stage_list[index].m_bullet_list;
            for (int i = 0; i < list.Count; i++)
            {
                SkillBulletConfig config = m_config.m_bullet_config_dict[list[i]];

                Transform trans = m_unit.Trans;

                // The offset is rotated into the unit's facing. Example: at yaw 90, an offset of
                // (0,1,2) becomes (2,1,0) and is added to the position.
                Vector3 spawn_pos = trans.position + (trans.rotation * config.m_spawn_resource_config.m_spawn_offset);
                // A given target unit's current position takes precedence over to_pos.
                Vector3 to_position = (to_unit == null) ? to_pos : to_unit.Trans.position;
                Bullet.Create(config, m_unit, to_unit, spawn_pos, to_position);
            }
        }
        #endregion
    }
}
