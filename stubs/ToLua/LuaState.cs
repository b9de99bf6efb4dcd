// Replacement for ToLua's LuaInterface, handing on to KeraLua (real Lua 5.4).
using System;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute { public MonoPInvokeCallbackAttribute(Type t) { } }

    public class LuaException : Exception { public LuaException(string msg) : base(msg) { } }

    // Every C# function reaches Lua inside a Lua closure (wrap) that turns toluaL_exception's marker
    // into error(msg), so no Lua error ever longjmps over managed frames.
    public class LuaState : IDisposable
    {
        const string Boot = @"local gc, ts = ...
local C, M = {}, {}
local function chk(m, ...) if rawequal(m, M) then error((...), 2) end return m, ... end
local function wrap(f) return function(...) return chk(f(...)) end end
local function find(m, k, w)
  while m do local v = rawget(w and m[w] or m, k) if v ~= nil then return v end m = C[m['.base']] end
end
local T = {C = C, M = M, wrap = wrap}
ts = wrap(ts)
function T.class(n, b)
  local mt = {['.get'] = {}, ['.set'] = {}, ['.base'] = b, __gc = gc, __tostring = ts}
  function mt.__index(o, k) local g = find(mt, k, '.get') if g then return g(o) end return find(mt, k) end
  function mt.__newindex(o, k, v)
    local s = find(mt, k, '.set') if s then return s(o, v) end
    error((find(mt, k, '.get') and 'field is read-only: ' or 'no such field: ') .. tostring(k), 2)
  end
  C[n] = mt
  return mt
end
T.class('')
return T";
        // Static: __gc may run when a forgotten state is closed by KeraLua's finalizer.
        static readonly LuaFunction Gc = l => { ToLua.Free(l); return 0; };
        readonly List<Delegate> keep = new List<Delegate>();
        public readonly Lua Lua = new Lua();
        public IntPtr L => Lua.Handle;

        public LuaState()
        {
            Lua.LoadString(Boot, "tolua");
            Lua.PushCFunction(Gc);
            Raw(ToLua.op_ToString);
            Lua.Call(2, 1);
            Lua.SetField((int)LuaRegistry.Index, "tolua");
        }

        void Raw(LuaCSFunction f) { var d = new LuaFunction(f); keep.Add(d); Lua.PushCFunction(d); }
        void Wrap(LuaCSFunction f) { ToLua.Helper(L, "wrap"); Raw(f); Lua.Call(1, 1); }

        // The class metatable stays on the stack until EndClass.
        public void BeginClass(Type t, Type baseType)
        {
            ToLua.Helper(L, "class");
            Lua.PushString(t.FullName);
            if (baseType == null) Lua.PushNil(); else Lua.PushString(baseType.FullName);
            Lua.Call(2, 1);
        }

        public void RegFunction(string name, LuaCSFunction f) { Wrap(f); Lua.SetField(-2, name); }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            foreach (var (w, f) in new[] { (".get", get), (".set", set) })
                if (f != null) { Lua.GetField(-1, w); Wrap(f); Lua.SetField(-2, name); Lua.Pop(1); }
        }

        public void EndClass() => Lua.Pop(1);

        public void DoString(string chunk, string chunkName = "chunk")
        {
            if (Lua.LoadString(chunk, chunkName) == LuaStatus.OK && Lua.PCall(0, 0, 0) == LuaStatus.OK) return;
            var msg = Lua.ToString(-1);
            Lua.Pop(1);
            throw new LuaException(msg);
        }

        public object this[string name]
        {
            get { Lua.GetGlobal(name); var o = ToLua.ToObject(L, -1); Lua.Pop(1); return o; }
            set { ToLua.Push(L, value); Lua.SetGlobal(name); }
        }

        public void Dispose() => Lua.Dispose();
    }
}
