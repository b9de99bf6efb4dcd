/*
 * Defines the states a unit switches between. Each keeps its unit in a StateData, and the two
 * moving states pass Enter, Update and Exit on to a mover, giving the state itself as the
 * argument.
 */
using UnityEngine;

namespace RtsBattle.FSM
{
    public class StateData
    {
        private BaseUnit m_unit;

        public StateData(BaseUnit unit)
        {
            m_unit = unit;
        }

        public BaseUnit GetUnit()
        {
            return m_unit;
        }
    }

    /// <summary>
    /// A unit's state; the unit enters it, updates it every frame and exits it on change.
    /// </summary>
    public abstract class BaseState
    {
        public StateData Data { get; private set; }
        public string Name { get; private set; }

        protected BaseState(BaseUnit unit, string name)
        {
            Data = new StateData(unit);
            Name = name;
        }

        public virtual void Enter() { }
        public virtual void Exit() { }
        public virtual void Update() { }
    }

    /// <summary>
    /// A state with no behaviour: its Enter, Update and Exit are the empty base ones.
    /// </summary>
    public class IdleState : BaseState
    {
        public IdleState(BaseUnit unit) : base(unit, "Idle") { }
    }

    /// <summary>
    /// Runs a mover to a destination, then goes back to idle.
    /// </summary>
    public class MovingState : BaseState
    {
        private BaseMover m_mover;
        private Vector3 m_destination;

        public MovingState(BaseUnit unit, BaseMover mover, Vector3 destination) : base(unit, "Moving")
        {
            m_mover = mover;
            m_destination = destination;
        }

        /// <summary>
        /// Here the mover is entered before it gets the destination, while FollowState sets the
        /// target first; keep each order when changing these calls.
        /// </summary>
        public override void Enter()
        {
            m_mover.Enter(this);
            m_mover.SetDestination(this, m_destination);
        }

        public override void Exit()
        {
            m_mover.Exit(this);
        }

        public override void Update()
        {
            m_mover.Update(this);
            // The check runs right after the mover's update, so the state switches to idle in the
            // same frame the mover ends.
            if (m_mover.IsEnd)
            {
                Data.GetUnit().ChangeState(new IdleState(Data.GetUnit()));
            }
        }
    }

    /// <summary>
    /// A troop member keeping its formation slot while its troop moves.
    /// </summary>
    public class FollowState : BaseState
    {
        private FollowMover m_mover;
        private Transform m_troop;

        public FollowState(BaseUnit unit, FollowMover mover, Transform troop) : base(unit, "Follow")
        {
            m_mover = mover;
            m_troop = troop;
        }

        public override void Enter()
        {
            // The troop Transform is handed over once, on entry; Update never sets a new
            // destination.
            m_mover.SetDestination(this, m_troop);
            m_mover.Enter(this);
        }

        public override void Exit()
        {
            m_mover.Exit(this);
        }

        public override void Update()
        {
            m_mover.Update(this);
        }
    }
}
