/*
 * Exposes a CameraEffectManager component to Lua through the ToLua binding layer. Register
 * declares the class, its Set method, equality, string conversion and a getter/setter pair for
 * each field; Lua then invokes the static callbacks below with a raw state pointer. Every callback
 * reads its receiver from stack slot 1 and any argument from slot 2, works on the component
 * directly, and returns how many values it pushed. Exceptions are caught and passed to
 * LuaDLL.toluaL_exception, with a message that tells a nil receiver apart from other failures.
 * Register has to run against a state before Lua code in that state can use the type.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Holds no state of its own; every value read or written lives on the component instance that Lua
/// passes in slot 1.
/// </summary>
public class CameraEffectManagerWrap
{
	/// <summary>
	/// Every RegFunction and RegVar call between BeginClass and EndClass attaches to
	/// CameraEffectManager, so a new member must be registered inside that bracket or Lua will not
	/// see it.
	/// </summary>
	public static void Register(LuaState L)
	{
		// MonoBehaviour is given as the base type of the registered class.
		L.BeginClass(typeof(CameraEffectManager), typeof(MonoBehaviour));
		L.RegFunction("Set", new LuaCSFunction(CameraEffectManagerWrap.Set));
		// Maps Lua's == operator for these objects to op_Equality below, so comparisons go through
		// Unity's object equality instead of raw reference comparison of the Lua values.
		L.RegFunction("__eq", new LuaCSFunction(CameraEffectManagerWrap.op_Equality));
		// String conversion reuses the shared ToLua.op_ToString instead of a callback in this
		// class.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each string is the name Lua scripts index by, kept identical to the C# field name, odd
		// spellings such as IuminanceValue and nocalDis included; changing a string renames the
		// field for every script that uses it.
		L.RegVar("mat", new LuaCSFunction(CameraEffectManagerWrap.get_mat), new LuaCSFunction(CameraEffectManagerWrap.set_mat));
		L.RegVar("iterations", new LuaCSFunction(CameraEffectManagerWrap.get_iterations), new LuaCSFunction(CameraEffectManagerWrap.set_iterations));
		L.RegVar("blurSpread", new LuaCSFunction(CameraEffectManagerWrap.get_blurSpread), new LuaCSFunction(CameraEffectManagerWrap.set_blurSpread));
		L.RegVar("downSample", new LuaCSFunction(CameraEffectManagerWrap.get_downSample), new LuaCSFunction(CameraEffectManagerWrap.set_downSample));
		L.RegVar("blurRadius", new LuaCSFunction(CameraEffectManagerWrap.get_blurRadius), new LuaCSFunction(CameraEffectManagerWrap.set_blurRadius));
		L.RegVar("blurColorBlend", new LuaCSFunction(CameraEffectManagerWrap.get_blurColorBlend), new LuaCSFunction(CameraEffectManagerWrap.set_blurColorBlend));
		L.RegVar("IuminanceValue", new LuaCSFunction(CameraEffectManagerWrap.get_IuminanceValue), new LuaCSFunction(CameraEffectManagerWrap.set_IuminanceValue));
		L.RegVar("thresholdColor", new LuaCSFunction(CameraEffectManagerWrap.get_thresholdColor), new LuaCSFunction(CameraEffectManagerWrap.set_thresholdColor));
		L.RegVar("bloomRate", new LuaCSFunction(CameraEffectManagerWrap.get_bloomRate), new LuaCSFunction(CameraEffectManagerWrap.set_bloomRate));
		L.RegVar("focalDis", new LuaCSFunction(CameraEffectManagerWrap.get_focalDis), new LuaCSFunction(CameraEffectManagerWrap.set_focalDis));
		L.RegVar("nocalDis", new LuaCSFunction(CameraEffectManagerWrap.get_nocalDis), new LuaCSFunction(CameraEffectManagerWrap.set_nocalDis));
		L.RegVar("nearBlurScale", new LuaCSFunction(CameraEffectManagerWrap.get_nearBlurScale), new LuaCSFunction(CameraEffectManagerWrap.set_nearBlurScale));
		L.RegVar("farBlurScale", new LuaCSFunction(CameraEffectManagerWrap.get_farBlurScale), new LuaCSFunction(CameraEffectManagerWrap.set_farBlurScale));
		L.RegVar("fogBlurIteration", new LuaCSFunction(CameraEffectManagerWrap.get_fogBlurIteration), new LuaCSFunction(CameraEffectManagerWrap.set_fogBlurIteration));
		L.RegVar("fogBlurDownSample", new LuaCSFunction(CameraEffectManagerWrap.get_fogBlurDownSample), new LuaCSFunction(CameraEffectManagerWrap.set_fogBlurDownSample));
		L.RegVar("fogColor", new LuaCSFunction(CameraEffectManagerWrap.get_fogColor), new LuaCSFunction(CameraEffectManagerWrap.set_fogColor));
		L.RegVar("fogDispearSpeed", new LuaCSFunction(CameraEffectManagerWrap.get_fogDispearSpeed), new LuaCSFunction(CameraEffectManagerWrap.set_fogDispearSpeed));
		L.RegVar("fogRefreshTextureSpeed", new LuaCSFunction(CameraEffectManagerWrap.get_fogRefreshTextureSpeed), new LuaCSFunction(CameraEffectManagerWrap.set_fogRefreshTextureSpeed));
		// A null setter makes effectType read-only from Lua, so scripts can change it only by
		// calling Set.
		L.RegVar("effectType", new LuaCSFunction(CameraEffectManagerWrap.get_effectType), null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the static method as a native callback so it can be handed to the Lua
	/// runtime under ahead-of-time compilation; every callback in this class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Set(IntPtr L)
	{
		try
		{
			// Requires exactly two stack values, the receiver and the enum; a colon call such as
			// mgr:Set(t) supplies both, and any other count raises an error before the component
			// is touched.
			ToLua.CheckArgsCount(L, 2);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)ToLua.CheckObject(L, 1, typeof(CameraEffectManager));
			// The argument is fetched as an object checked against the nested EffectType enum,
			// then unboxed by the cast.
			CameraEffectManager.EffectType et = (CameraEffectManager.EffectType)ToLua.CheckObject(L, 2, typeof(CameraEffectManager.EffectType));
			// This is the only path from Lua that changes the effect type, since the effectType
			// field has no setter registered.
			cameraEffectManager.Set(et);
			// Returns 0 because nothing was pushed, so the Lua call yields no values.
			return 0;
		}
		catch (Exception e)
		{
			// A failed argument check or an exception from Set itself ends up here; unlike the
			// field accessors, no nil-receiver message is supplied.
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			// Lua passes both operands of == on the stack, so exactly two are required.
			ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check, so an operand that is not a UnityEngine.Object makes
			// this cast throw InvalidCastException, which the catch turns into a Lua error.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Uses UnityEngine.Object's overloaded ==, so a destroyed component compares equal to
			// null instead of only by reference.
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			// One boolean was pushed, so one value is reported.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mat(IntPtr L)
	{
		// Declared outside the try so the catch can see whether the receiver was nil when the
		// failure happened; every accessor below follows this pattern.
		object obj = null;
		try
		{
			// ToObject does not check the type; if slot 1 is nil, obj stays null, the cast on the
			// next line still succeeds, and the field read then throws NullReferenceException.
			obj = ToLua.ToObject(L, 1);
			// A non-null receiver of another type fails here with InvalidCastException instead.
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			Material mat = cameraEffectManager.mat;
			// Material is a reference type, so Lua receives the material the component points at,
			// not a separate copy.
			ToLua.Push(L, mat);
			// Getters push exactly one value and report 1.
			return 1;
		}
		catch (Exception e)
		{
			// With obj null the fixed nil message is used; with obj set, e.Message is passed on,
			// so a wrong receiver type shows the cast exception's own text.
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index mat on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_iterations(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			int iterations = cameraEffectManager.iterations;
			// Pushed as a Lua integer, so scripts read a whole number.
			LuaDLL.lua_pushinteger(L, iterations);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index iterations on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_blurSpread(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			float blurSpread = cameraEffectManager.blurSpread;
			// The float is widened to double by lua_pushnumber; widening is exact, so no precision
			// is lost on the way out.
			LuaDLL.lua_pushnumber(L, blurSpread);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index blurSpread on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_downSample(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			int downSample = cameraEffectManager.downSample;
			// Pushed as a Lua integer like iterations.
			LuaDLL.lua_pushinteger(L, downSample);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index downSample on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_blurRadius(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			float blurRadius = cameraEffectManager.blurRadius;
			LuaDLL.lua_pushnumber(L, blurRadius);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index blurRadius on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_blurColorBlend(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Color is a struct, so this local is a copy; changing the pushed value in Lua does
			// not alter the component until it is written back through set_blurColorBlend.
			Color blurColorBlend = cameraEffectManager.blurColorBlend;
			ToLua.Push(L, blurColorBlend);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index blurColorBlend on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IuminanceValue(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// The local name follows the field's spelling as it stands.
			float iuminanceValue = cameraEffectManager.IuminanceValue;
			LuaDLL.lua_pushnumber(L, iuminanceValue);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index IuminanceValue on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_thresholdColor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Same copy rule as blurColorBlend: write back through set_thresholdColor to change
			// the component.
			Color thresholdColor = cameraEffectManager.thresholdColor;
			ToLua.Push(L, thresholdColor);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index thresholdColor on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_bloomRate(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Float getters from here on follow the blurSpread pattern: read the field, widen to
			// double, push one number.
			float bloomRate = cameraEffectManager.bloomRate;
			LuaDLL.lua_pushnumber(L, bloomRate);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index bloomRate on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_focalDis(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Read directly from the field, with no conversion beyond float to double.
			float focalDis = cameraEffectManager.focalDis;
			LuaDLL.lua_pushnumber(L, focalDis);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index focalDis on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_nocalDis(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Same pattern as focalDis, for the nocalDis field.
			float nocalDis = cameraEffectManager.nocalDis;
			LuaDLL.lua_pushnumber(L, nocalDis);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index nocalDis on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_nearBlurScale(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Plain float read, widened on push.
			float nearBlurScale = cameraEffectManager.nearBlurScale;
			LuaDLL.lua_pushnumber(L, nearBlurScale);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index nearBlurScale on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_farBlurScale(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Plain float read, widened on push.
			float farBlurScale = cameraEffectManager.farBlurScale;
			LuaDLL.lua_pushnumber(L, farBlurScale);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index farBlurScale on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fogBlurIteration(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Integer field pushed as a Lua integer, like iterations.
			int fogBlurIteration = cameraEffectManager.fogBlurIteration;
			LuaDLL.lua_pushinteger(L, fogBlurIteration);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogBlurIteration on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fogBlurDownSample(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Integer field pushed as a Lua integer, like downSample.
			int fogBlurDownSample = cameraEffectManager.fogBlurDownSample;
			LuaDLL.lua_pushinteger(L, fogBlurDownSample);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogBlurDownSample on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fogColor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Color copy again; write back through set_fogColor to change the component.
			Color fogColor = cameraEffectManager.fogColor;
			ToLua.Push(L, fogColor);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogColor on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fogDispearSpeed(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Plain float read, widened on push.
			float fogDispearSpeed = cameraEffectManager.fogDispearSpeed;
			LuaDLL.lua_pushnumber(L, fogDispearSpeed);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogDispearSpeed on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fogRefreshTextureSpeed(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Plain float read, widened on push.
			float fogRefreshTextureSpeed = cameraEffectManager.fogRefreshTextureSpeed;
			LuaDLL.lua_pushnumber(L, fogRefreshTextureSpeed);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogRefreshTextureSpeed on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_effectType(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Read-only from Lua; this getter is the only registered accessor for the field.
			CameraEffectManager.EffectType effectType = cameraEffectManager.effectType;
			// The enum value is pushed through ToLua.Push, the same helper used for Material and
			// Color.
			ToLua.Push(L, effectType);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index effectType on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mat(IntPtr L)
	{
		object obj = null;
		try
		{
			// The receiver is read unchecked as in the getters; a nil self reaches the assignment
			// with a null reference and is reported as the nil-index message.
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// CheckUnityObject validates slot 2 against Material first, so a wrong argument raises
			// an error and mat keeps its old value.
			Material mat = (Material)((UnityEngine.Object)ToLua.CheckUnityObject(L, 2, typeof(Material)));
			cameraEffectManager.mat = mat;
			// Setters push nothing and report 0.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index mat on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_iterations(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// luaL_checknumber rejects non-number arguments; the cast to int truncates toward
			// zero, so 2.9 becomes 2 and -1.5 becomes -1.
			int iterations = (int)LuaDLL.luaL_checknumber(L, 2);
			// No range check is done here, so zero or negative counts reach the component
			// unchanged.
			cameraEffectManager.iterations = iterations;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index iterations on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_blurSpread(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// The double is narrowed to float; 0.1 is stored as the nearest float, about
			// 0.100000001.
			float blurSpread = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.blurSpread = blurSpread;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index blurSpread on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_downSample(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Same truncation as iterations: 4.5 becomes 4.
			int downSample = (int)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.downSample = downSample;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index downSample on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_blurRadius(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Narrowed from double to float like blurSpread.
			float blurRadius = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.blurRadius = blurRadius;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index blurRadius on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_blurColorBlend(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Read with ToColor rather than a check call, unlike the number setters that use
			// luaL_checknumber.
			Color blurColorBlend = ToLua.ToColor(L, 2);
			cameraEffectManager.blurColorBlend = blurColorBlend;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index blurColorBlend on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_IuminanceValue(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// The field name is used as it stands; the value is narrowed to float.
			float iuminanceValue = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.IuminanceValue = iuminanceValue;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index IuminanceValue on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_thresholdColor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Read with ToColor like blurColorBlend; the struct is assigned whole, so all four
			// channels are replaced at once.
			Color thresholdColor = ToLua.ToColor(L, 2);
			cameraEffectManager.thresholdColor = thresholdColor;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index thresholdColor on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_bloomRate(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Narrowed from double to float; no range check is applied.
			float bloomRate = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.bloomRate = bloomRate;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index bloomRate on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_focalDis(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Narrowed from double to float; no range check is applied.
			float focalDis = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.focalDis = focalDis;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index focalDis on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_nocalDis(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Narrowed from double to float; no range check is applied.
			float nocalDis = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.nocalDis = nocalDis;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index nocalDis on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_nearBlurScale(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Narrowed from double to float; no range check is applied.
			float nearBlurScale = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.nearBlurScale = nearBlurScale;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index nearBlurScale on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_farBlurScale(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Narrowed from double to float; no range check is applied.
			float farBlurScale = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.farBlurScale = farBlurScale;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index farBlurScale on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fogBlurIteration(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Truncated toward zero like iterations, so 3.7 becomes 3.
			int fogBlurIteration = (int)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.fogBlurIteration = fogBlurIteration;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogBlurIteration on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fogBlurDownSample(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Truncated toward zero like downSample, so 2.5 becomes 2.
			int fogBlurDownSample = (int)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.fogBlurDownSample = fogBlurDownSample;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogBlurDownSample on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fogColor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Read with ToColor like the other Color setters, replacing the whole color.
			Color fogColor = ToLua.ToColor(L, 2);
			cameraEffectManager.fogColor = fogColor;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogColor on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fogDispearSpeed(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Narrowed from double to float; no range check is applied.
			float fogDispearSpeed = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.fogDispearSpeed = fogDispearSpeed;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogDispearSpeed on a nil value"));
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fogRefreshTextureSpeed(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraEffectManager cameraEffectManager = (CameraEffectManager)obj;
			// Narrowed from double to float; this is the last registered setter, since effectType
			// has none.
			float fogRefreshTextureSpeed = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraEffectManager.fogRefreshTextureSpeed = fogRefreshTextureSpeed;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : ("attempt to index fogRefreshTextureSpeed on a nil value"));
		}
	}
}
