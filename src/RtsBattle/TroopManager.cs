/*
 * Tracks registered troops plus an index from each member's unit id to its troop, so
 * GetTroopFromUnit is a single dictionary lookup. Registering and unregistering walk the troop's
 * members, and AddTroopMember and RemoveTroopMember keep the index in step when membership changes
 * later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RtsBattle
{
    public class TroopManager : BaseManager
    {
        private Dictionary<int, TroopUnit> m_troop_by_unit = new Dictionary<int, TroopUnit>();
        private List<TroopUnit> m_troops = new List<TroopUnit>();

        protected override void Init()
        {
           
        }

        public bool RegisterTroop(TroopUnit troop)
        {
            if(!m_troops.Contains(troop))
            {
                var members = troop.TroopMembers;
                foreach (var item in members)
                {
                    // Dictionary.Add throws ArgumentException if a member's unit id already maps
                    // to a troop.
                    m_troop_by_unit.Add(item.unit.GetUnitId(), troop);
                }
                m_troops.Add(troop);
                return true;
            }
            else
            {
                Debug.LogError("重复注册已存在的队伍！！");
                return false;
            }
        }

        public bool UnregisterTroop(TroopUnit troop)
        {
            if (m_troops.Contains(troop))
            {
                var members = troop.TroopMembers;
                foreach (var item in members)
                {
                    m_troop_by_unit.Remove(item.unit.GetUnitId());
                }
                m_troops.Remove(troop);
                return true;
            }
            return false;
        }

        public bool AddTroopMember(TroopUnit troop, BaseUnit unit)
        {
            // Updates only the lookup, and a unit id that is already indexed throws.
            m_troop_by_unit.Add(unit.GetUnitId(), troop);
            return true;
        }

        public bool RemoveTroopMember(TroopUnit troop, BaseUnit unit)
        {
            // The troop argument is not consulted; the unit's entry is removed whichever troop it
            // maps to.
            return m_troop_by_unit.Remove(unit.GetUnitId());
        }

        public TroopUnit GetTroopFromUnit(BaseUnit unit)
        {
            if (unit == null)
                return null;

            TroopUnit troop;
            if (m_troop_by_unit.TryGetValue(unit.GetUnitId(),out troop))
            {
                return troop;
            }
            return null;
        }

        public List<TroopUnit> GetTroops()
        {
            // Returns the live list, so callers see later registrations.
            return m_troops;
        }
    }
}
