/*
 * Keeps the registry of battle units. AddUnit gives each unit a fresh id from a static counter and
 * files it by id and by camp, and also in a per-camp hero list when it is a hero; RemoveUnit
 * undoes the same filing. GetUnits and GetUnitByFilter return new lists, while the camp and hero
 * getters return the internal lists themselves, so changes made through those lists change the
 * registry.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

namespace RtsBattle
{
    public class UnitManager : BaseManager
    {
        /// <summary>
        /// Static, so the counter is shared by every UnitManager and survives ClearUnits; ids are
        /// not reused while the process runs.
        /// </summary>
        private static int m_next_unit_id = 1;
        private Dictionary<int, BaseUnit> m_units = new Dictionary<int, BaseUnit>();
        private List<BaseUnit> m_attacker_units = new List<BaseUnit>();
        private List<BaseUnit> m_defender_units = new List<BaseUnit>();
        private List<HeroUnit> m_attacker_heros = new List<HeroUnit>();
        private List<HeroUnit> m_defender_heros = new List<HeroUnit>();
        protected override void Init()
        {

        }

        private static int NextUnitID
        {
            get
            {
                // Post-increment: the first call returns 1 and the next returns 2.
                return m_next_unit_id++;
            }
        }

        public void AddUnit(BaseUnit unit)
        {
            var id = NextUnitID;
            unit.SetUnitId(id);
            m_units.Add(id, unit);
            // Units of any other camp go only into m_units.
            if(unit.CampType == CampType.Attacker)
            {
                m_attacker_units.Add(unit);
                if (unit.ObjType == EnumObjType.Hero)
                    m_attacker_heros.Add((HeroUnit)unit);
            }
            else if(unit.CampType== CampType.Defender)
            {
                m_defender_units.Add(unit);
                if (unit.ObjType == EnumObjType.Hero)
                    m_defender_heros.Add((HeroUnit)unit);
            }
        }

        public bool RemoveUnit(BaseUnit unit)
        {
            return RemoveUnit(unit.GetUnitId());
        }

        public bool RemoveUnit(int id)
        {
            BaseUnit unit;
            if (m_units.TryGetValue(id, out unit))
            {
                m_units.Remove(id);

                if(unit.CampType == CampType.Attacker)
                {
                    m_attacker_units.Remove(unit);
                    if (unit.ObjType == EnumObjType.Hero)
                        m_attacker_heros.Remove((HeroUnit)unit);
                }
                else
                {
                    // Any unit that is not an Attacker is taken out of the defender lists;
                    // List.Remove just returns false if it is absent.
                    m_defender_units.Remove(unit);
                    if (unit.ObjType == EnumObjType.Hero)
                        m_defender_heros.Remove((HeroUnit)unit);
                }
                return true;
            }
            return false;
        }

        public BaseUnit GetUnit(int id)
        {
            BaseUnit unit;
            if (m_units.TryGetValue(id, out unit))
            {
                return unit;
            }
            return null;
        }

        public List<BaseUnit> GetUnits()
        {
            // Returns a new list, so later adds and removes do not affect it.
            return m_units.Values.ToList();
        }

        public List<BaseUnit> GetAttackerUnits()
        {
            return m_attacker_units;
        }

        public List<BaseUnit> GetDefenderUnits()
        {
            return m_defender_units;
        }

        public List<HeroUnit> GetAttackerHeros()
        {
            return m_attacker_heros;
        }

        public List<HeroUnit> GetDefenderHeros()
        {
            return m_defender_heros;
        }

        public List<BaseUnit> GetUnitByFilter(Func<BaseUnit,bool> filter)
        {
            return GetUnitByFilter<BaseUnit>(filter);
        }

        public List<T> GetUnitByFilter<T>(Func<BaseUnit,bool> filter) where T:BaseUnit
        {
            List<T> list = new List<T>();
            foreach (var item in m_units)
            {
                if(filter(item.Value))
                {
                    // Throws InvalidCastException if the filter accepts a unit that is not a T;
                    // the order follows dictionary enumeration.
                    list.Add((T)item.Value);
                }
            }
            return list;
        }

        public void ClearUnits()
        {
            // The id counter is not reset here.
            m_units.Clear();
            m_attacker_units.Clear();
            m_defender_units.Clear();
            m_attacker_heros.Clear();
            m_defender_heros.Clear();
        }
    }
}
