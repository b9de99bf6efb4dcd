/*
 * Keeps named values of any type in one dictionary; the constants name the entries that bullets
 * and the unit factory read.
 */
using System.Collections.Generic;

namespace RtsBattle
{
    public static class BlackBoardName
    {
        public const string CONFIG = "CONFIG";
        public const string COLLIDER_TO_UNIT_TABLE = "COLLIDER_TO_UNIT_TABLE";
    }

    /// <summary>
    /// Named values shared by the units and skills that hold this blackboard.
    /// </summary>
    public class BlackBoard
    {
        private Dictionary<string, object> m_variables = new Dictionary<string, object>();

        public T GetVariable<T>(string name)
        {
            object value;
            // A missing name gives default(T), such as null; a value stored under another type
            // makes the cast throw.
            return m_variables.TryGetValue(name, out value) ? (T)value : default(T);
        }

        public void SetVariable(string name, object value)
        {
            m_variables[name] = value;
        }
    }
}
