// Registers the game's generated Lua wrappers, as ToLua's LuaBinder does at Lua start.
using LuaInterface;

public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        CameraEffectManagerWrap.Register(L);
    }
}
