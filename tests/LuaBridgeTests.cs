/*
 * Binds C# types into a LuaState, hands Lua a CameraEffectManager under two names plus an enum
 * value, and checks that Lua field writes, reads, equality and Set calls match what C# sees.
 */
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LuaBridgeTests
    {
        [Fact]
        public void LuaReadsWritesAndSetsCameraEffects()
        {
            Host.Reset();
            using var L = new LuaState();
            LuaBinder.Bind(L);
            var cem = new GameObject("camera").AddComponent<CameraEffectManager>();
            L["cem"] = cem;
            L["cem2"] = cem;
            L["fog"] = CameraEffectManager.EffectType.Fog;
            L.DoString(@"
                cem.iterations = 4
                cem.blurSpread = 0.5
                cem.fogColor = {r = 0.25, g = 0.5, b = 0.75, a = 1}
                local c = cem.fogColor
                assert(cem.iterations == 4 and cem.blurSpread == 0.5)
                assert(c.r == 0.25 and c.g == 0.5 and c.b == 0.75 and c.a == 1)
                assert(cem == cem2 and tostring(fog) == 'Fog')
                cem:Set(fog)");
            Assert.Equal(4, cem.iterations);
            Assert.Equal(0.5f, cem.blurSpread);
            Assert.Equal(0.75f, cem.fogColor.b);
            Assert.Equal(CameraEffectManager.EffectType.Fog, cem.effectType);
            Assert.True(cem.enabled);

            // Errors from C# come back as Lua errors, again and again, and the state stays usable.
            L.DoString(@"
                for i = 1, 50 do ok, err = pcall(function() cem.iterations = 'many' end) end
                ro = pcall(function() cem.effectType = fog end)");
            // ok and err hold only the last of the 50 failures; a string written to the numeric
            // field must fail with number expected, and ro shows effectType rejects writes from
            // Lua.
            Assert.False((bool)L["ok"]);
            Assert.Contains("number expected", (string)L["err"]);
            Assert.False((bool)L["ro"]);
            Assert.Throws<LuaException>(() => L.DoString("cem:Set(4)"));
            L.DoString("n = cem.iterations");
            // Lua numbers come back boxed as long, hence 4L; the value shows the failed writes
            // left iterations at 4.
            Assert.Equal(4L, L["n"]);
        }
    }
}
