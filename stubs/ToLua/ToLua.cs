// Replacement for ToLua's ToLua and LuaDLL helpers, handing on to KeraLua (real Lua 5.4).
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    // C# objects go to Lua as 4-byte userdata holding an id into objs; __gc frees the id.
    public static class ToLua
    {
        static readonly ConcurrentDictionary<int, object> objs = new ConcurrentDictionary<int, object>();
        static int next;

        internal static Lua Helper(IntPtr L, string field)
        {
            var l = Lua.FromIntPtr(L);
            l.GetField(LuaRegistry.Index, "tolua");
            l.GetField(-1, field);
            l.Remove(-2);
            return l;
        }

        internal static void Free(IntPtr L)
        {
            try { objs.TryRemove(Marshal.ReadInt32(Lua.FromIntPtr(L).ToUserData(1)), out _); } catch { }
        }

        static object Get(Lua l, int i) =>
            l.Type(i) == LuaType.UserData && objs.TryGetValue(Marshal.ReadInt32(l.ToUserData(i)), out var o) ? o : null;

        public static object ToObject(IntPtr L, int i)
        {
            var l = Lua.FromIntPtr(L);
            return l.Type(i) switch
            {
                LuaType.Number => l.IsInteger(i) ? (object)l.ToInteger(i) : l.ToNumber(i),
                LuaType.String => l.ToString(i),
                LuaType.Boolean => l.ToBoolean(i),
                _ => Get(l, i),
            };
        }

        public static void CheckArgsCount(IntPtr L, int n)
        {
            int c = Lua.FromIntPtr(L).GetTop();
            if (c != n) throw new LuaException($"expects {n} arguments, got {c}");
        }

        // Only an object pushed from C# of type t (or nil for a class) passes: a Lua number is no enum.
        public static object CheckObject(IntPtr L, int i, Type t)
        {
            var l = Lua.FromIntPtr(L);
            var o = Get(l, i);
            if (o == null ? !l.IsNil(i) || t.IsValueType : !t.IsInstanceOfType(o))
                throw new LuaException($"bad argument #{i} ({t.Name} expected, got {o?.GetType().Name ?? l.TypeName(i)})");
            return o;
        }

        public static object CheckUnityObject(IntPtr L, int i, Type t)
        {
            var o = CheckObject(L, i, t);
            return o is UnityEngine.Object u && !u ? null : o;
        }

        public static Color ToColor(IntPtr L, int i)
        {
            var l = Lua.FromIntPtr(L);
            if (!l.IsTable(i)) throw new LuaException($"bad argument #{i} (Color expected, got {l.TypeName(i)})");
            i = l.AbsIndex(i);
            float F(string k, double d = 0) { l.GetField(i, k); var v = l.ToNumberX(-1) ?? d; l.Pop(1); return (float)v; }
            return new Color(F("r"), F("g"), F("b"), F("a", 1));
        }

        public static void Push(IntPtr L, Color c)
        {
            var l = Lua.FromIntPtr(L);
            l.CreateTable(0, 4);
            foreach (var (k, v) in new[] { ("r", c.r), ("g", c.g), ("b", c.b), ("a", c.a) }) { l.PushNumber(v); l.SetField(-2, k); }
        }

        public static void Push(IntPtr L, object o)
        {
            var l = Lua.FromIntPtr(L);
            switch (o)
            {
                case null: l.PushNil(); return;
                case UnityEngine.Object u when !u: l.PushNil(); return;
                case string s: l.PushString(s); return;
                case bool b: l.PushBoolean(b); return;
                case int or long: l.PushInteger(Convert.ToInt64(o)); return;
                case float or double: l.PushNumber(Convert.ToDouble(o)); return;
                case Color c: Push(L, c); return;
            }
            int id = Interlocked.Increment(ref next);
            objs[id] = o;
            Marshal.WriteInt32(l.NewUserData(4), id);
            Helper(L, "C");
            // The metatable of the nearest registered class, else the plain one ("").
            for (var t = o.GetType(); l.GetField(-1, t?.FullName ?? "") != LuaType.Table; t = t.BaseType) l.Pop(1);
            l.Remove(-2);
            l.SetMetaTable(-2);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            try { Lua.FromIntPtr(L).PushString(ToObject(L, 1)?.ToString() ?? "null"); return 1; }
            catch (Exception e) { return LuaDLL.toluaL_exception(L, e, null); }
        }
    }

    public static class LuaDLL
    {
        public static void lua_pushnumber(IntPtr L, double n) => Lua.FromIntPtr(L).PushNumber(n);
        public static void lua_pushinteger(IntPtr L, long n) => Lua.FromIntPtr(L).PushInteger(n);
        public static void lua_pushboolean(IntPtr L, bool b) => Lua.FromIntPtr(L).PushBoolean(b);

        // Throws (never a Lua error); numeric strings pass as in Lua.
        public static double luaL_checknumber(IntPtr L, int i)
        {
            var l = Lua.FromIntPtr(L);
            return l.ToNumberX(i) ?? throw new LuaException($"bad argument #{i} (number expected, got {l.TypeName(i)})");
        }

        // Returns the marker and message; the Lua-side wrapper raises error(msg).
        public static int toluaL_exception(IntPtr L, Exception e, string msg)
        {
            ToLua.Helper(L, "M").PushString(msg ?? e.Message);
            return 2;
        }
    }
}
