/*
 * Forwards this component's Update, LateUpdate, FixedUpdate and OnDrawGizmosSelected callbacks to
 * the actions registered for each one. Callers must unregister the same delegate instance they
 * registered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RtsBattle
{
    public class MonoEventManager : BaseManager
    {

        /// <summary>
        /// HashSets ignore duplicate registrations, so an action runs at most once per callback,
        /// and the run order is not the registration order.
        /// </summary>
        private HashSet<System.Action> updates = new HashSet<System.Action>();
        private HashSet<System.Action> lateUpdates = new HashSet<System.Action>();
        private HashSet<System.Action> fixedUpdates = new HashSet<System.Action>();
        private HashSet<System.Action> drawGizmos = new HashSet<System.Action>();
        private List<System.Action> temp = new List<System.Action>();

        protected override void Init()
        {
            
        }

        #region update
        public void RegisterUpdate(System.Action a)
        {
            updates.Add(a);
        }

        public void UnregisterUpdate(System.Action a)
        {
            updates.Remove(a);
        }

        private void Update()
        {
            Execute(updates);
        }
        #endregion

        #region lateupdate
        public void RegisterLateUpdate(System.Action a)
        {
            lateUpdates.Add(a);
        }

        public void UnregisterLateUpdate(System.Action a)
        {
            lateUpdates.Remove(a);
        }

        private void LateUpdate()
        {
            Execute(lateUpdates);
        }
        #endregion

        #region fixedupdate
        public void RegisterFixedUpdate(System.Action a)
        {
            fixedUpdates.Add(a);
        }

        public void UnregisterFixedUpdate(System.Action a)
        {
            fixedUpdates.Remove(a);
        }

        private void FixedUpdate()
        {
            Execute(fixedUpdates);
        }
        #endregion

        #region OnDrawGizmosSelected
        public void RegisterDrawGizmos(System.Action a)
        {
            drawGizmos.Add(a);
        }

        public void UnregisterDrawGizmos(System.Action a)
        {
            drawGizmos.Remove(a);
        }

        private void OnDrawGizmosSelected()
        {
            // Gizmo handlers run only in play mode.
            if (!Application.isPlaying)
            {
                return;
            }
            Execute(drawGizmos);
        }
        #endregion

        private void Execute(HashSet<System.Action> actions)
        {
            // Copies the set into the shared temp list so handlers can register or unregister
            // during the loop without changing the set being enumerated. A handler removed
            // mid-loop still runs on this pass.
            temp.Clear();
            temp.AddRange(actions);
            foreach (var item in temp)
            {
                item();
            }
        }
    }
}
