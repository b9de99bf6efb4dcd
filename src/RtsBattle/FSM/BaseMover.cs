/*
 * Holds the IsEnd flag that movers set when a move finishes; the default hooks do nothing and
 * SetDestination returns false, meaning no destination was accepted.
 */
using UnityEngine;

namespace RtsBattle.FSM
{
    // 抽象行动
    public abstract class BaseMover
    {
        // 结束标记
        private bool m_is_end = false;

        public virtual bool IsEnd {
            get {
                return m_is_end;
            }

            set {
                m_is_end = value;
            }
        }

        public virtual bool SetDestination(BaseState state, Vector3 dest)
        {
            return false;
        }

        public virtual void Enter(BaseState state) { }

        public virtual void Exit(BaseState state) { }

        public virtual void Update(BaseState state) { }
    }
}
