// Stand-in for the Wwise sound engine's Unity integration: a bank is a text file, one `name length_seconds` event a line; events play silently.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public enum AKRESULT { AK_Success, AK_Fail, AK_FileNotFound, AK_IDNotFound, AK_BankAlreadyLoaded }

public enum AkCallbackType { AK_EndOfEvent = 1 }

public enum AkPreparationType { Preparation_Load, Preparation_Unload }

public static class AkCallbackManager
{
    public delegate void EventCallback(object in_cookie, AkCallbackType in_type, object in_info);
}

/// <summary>Renders the sound engine each frame on unscaled time; a new one starts a fresh engine.</summary>
public class AkInitializer : MonoBehaviour
{
    private float m_last;

    void Awake()
    {
        AkSoundEngine.Term();
        m_last = Time.realtimeSinceStartup;
    }

    void LateUpdate()
    {
        AkSoundEngine.Render(Time.realtimeSinceStartup - m_last);
        m_last = Time.realtimeSinceStartup;
    }
}

public class AkAudioListener : MonoBehaviour { }

public static class AkSoundEngine
{
    class Playing
    {
        public uint m_id, m_flags;
        public string m_name;
        public float m_left;
        public AkCallbackManager.EventCallback m_callback;
        public object m_cookie;
    }

    static string s_base_path = "";
    static uint s_next_id;
    static Dictionary<string, Dictionary<string, float>> s_banks = new Dictionary<string, Dictionary<string, float>>();
    static Dictionary<string, uint> s_bank_ids = new Dictionary<string, uint>();
    static List<Playing> s_playing = new List<Playing>();

    /// <summary>The names of the events posted whose end has not been rendered yet.</summary>
    public static List<string> PlayingEvents { get { return s_playing.ConvertAll(p => p.m_name); } }

    /// <summary>Drops every bank, the base path and the playing events.</summary>
    public static void Term()
    {
        s_base_path = "";
        s_banks.Clear();
        s_bank_ids.Clear();
        s_playing.Clear();
    }

    public static AKRESULT AddBasePath(string path)
    {
        s_base_path = path;
        return AKRESULT.AK_Success;
    }

    /// <summary>Reads `base path/name.bnk`.</summary>
    public static AKRESULT LoadBank(string name, int memPoolId, out uint bankId)
    {
        if (s_bank_ids.TryGetValue(name, out bankId))
            return AKRESULT.AK_BankAlreadyLoaded;
        string path = Path.Combine(s_base_path, name + ".bnk");
        if (!File.Exists(path))
            return AKRESULT.AK_FileNotFound;
        var events = new Dictionary<string, float>();
        foreach (var line in File.ReadAllLines(path))
        {
            var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2)
                events[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
        }
        s_banks[name] = events;
        s_bank_ids[name] = bankId = ++s_next_id;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT UnloadBank(string name, IntPtr memPoolId)
    {
        s_bank_ids.Remove(name);
        return s_banks.Remove(name) ? AKRESULT.AK_Success : AKRESULT.AK_Fail;
    }

    static bool Find(string name, out float length)
    {
        length = 0;
        foreach (var events in s_banks.Values)
            if (events.TryGetValue(name, out length))
                return true;
        return false;
    }

    /// <summary>Fails unless a loaded bank holds every event named.</summary>
    public static AKRESULT PrepareEvent(AkPreparationType type, string[] names, uint count)
    {
        float length;
        for (int i = 0; i < count; i++)
            if (!Find(names[i], out length))
                return AKRESULT.AK_IDNotFound;
        return AKRESULT.AK_Success;
    }

    /// <summary>Returns the playing id, 0 on failure. STOP_X ends the playing PLAY_X events at the next render.</summary>
    public static uint PostEvent(string name, GameObject gameObject, uint flags, AkCallbackManager.EventCallback callback, object cookie)
    {
        float length;
        if (!Find(name, out length))
            return 0;
        if (name.StartsWith("STOP_"))
            foreach (var p in s_playing)
                if (p.m_name == "PLAY_" + name.Substring(5))
                    p.m_left = 0;
        var e = new Playing { m_id = ++s_next_id, m_flags = flags, m_name = name, m_left = length, m_callback = callback, m_cookie = cookie };
        s_playing.Add(e);
        return e.m_id;
    }

    /// <summary>Advances the playing events by dt seconds; a negative length loops until stopped.</summary>
    internal static void Render(float dt)
    {
        foreach (var p in s_playing.ToArray())
        {
            if (p.m_left < 0 || (p.m_left -= dt) > 1e-5f)
                continue;
            s_playing.Remove(p);
            if (p.m_callback != null && (p.m_flags & (uint)AkCallbackType.AK_EndOfEvent) != 0)
                p.m_callback(p.m_cookie, AkCallbackType.AK_EndOfEvent, p.m_id);
        }
    }
}
