/*
 * Plays and stops Wwise events by sound name, loading the "events" sound bank on first use. Play
 * adds the PLAY_ prefix, records the name in the pool and the playing list, prepares the event and
 * posts it with an end-of-event callback; Stop posts the matching STOP_ event. The callback takes
 * the name off the playing list, which lets the pool's removal check pass so its removal handler
 * can unprepare the event. All state is static and shared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class NewSoundManager
{
    public static void Init()
    {
        // Skips all setup once a bank load has succeeded, and always when Const.USE_WWISE is
        // false.
        if (s_has_init == false && Const.USE_WWISE == true)
        {
            s_music_pool = new ObjectPool<string, string>(15);
            s_music_pool.HandleRemove = UnloadEvent;
            s_music_pool.CanRemove = CheckCanRemove;

            s_manager = Manager.GetManagerObj();
            if (s_manager.GetComponent<AkAudioListener>() == null)
            {
                s_manager.AddComponent<AkAudioListener>();
            }

            if (s_initial == null)
            {
                s_initial = s_manager.AddComponent<AkInitializer>();
            }

            s_playing_list.Clear();

            string bank_path = GetSoundBankPath();
            AKRESULT ret = AkSoundEngine.AddBasePath(bank_path);
            Debug.LogError("soundbank path: " + bank_path + "; AddBasePath:" + ret);

            uint bank_id = 0;
            // Any earlier copy of the bank is unloaded first; a load failure leaves s_has_init
            // false, so the next Init or Play runs the whole setup again.
            ret = AkSoundEngine.UnloadBank("events", new IntPtr());
            Debug.LogError("'events' soundbank unload :" + ret);

            ret = AkSoundEngine.LoadBank("events", -1, out bank_id);
            Debug.LogError("'events' soundbank load :" + ret);
            if (ret != AKRESULT.AK_Success && ret != AKRESULT.AK_BankAlreadyLoaded)
            {
                s_has_init = false;
                return;
            }

            s_has_init = true;
        }
    }

    public static void UnInit()
    {
        s_has_init = false;
    }

    public static bool Play(string sound_name)
    {
        // After a successful setup Init returns at once, so calling it on every Play only costs
        // the flag checks.
        Init();

        string event_name = m_prefix_play + sound_name;
        RecordEvent(event_name);

        AKRESULT ret = AkSoundEngine.PrepareEvent(AkPreparationType.Preparation_Load, new string[] { event_name }, 1);
        if (ret != AKRESULT.AK_Success)
        {
            Debug.LogWarning(event_name + " prepare ret:" + ret);
            return false;
        }

        AkCallbackManager.EventCallback callback = EventCallBack;
        // The cookie is the PLAY_ name, which EventCallBack uses to clear that name from
        // s_playing_list when the event ends.
        AkSoundEngine.PostEvent(event_name, s_manager, (uint)AkCallbackType.AK_EndOfEvent, callback, event_name);
        return true;
    }

    public static void Stop(string sound_name)
    {
        string event_name = m_prefix_play + sound_name;
        string stop_event_name = m_prefix_stop + sound_name;
        // For sound_name "hit", STOP_hit is posted only while PLAY_hit is listed, and PLAY_hit is
        // the cookie, so the end callback clears that entry.
        if (s_playing_list.Contains(event_name) == true)
        {
            AkCallbackManager.EventCallback callback = EventCallBack;
            AkSoundEngine.PostEvent(stop_event_name, s_manager, (uint)AkCallbackType.AK_EndOfEvent, callback, event_name);
        }
    }

    static void RecordEvent(string event_name)
    {
        string path = null;
        if (s_music_pool.GetObject(event_name, out path) == false)
        {
            s_music_pool.AddObject(event_name, event_name, string.Empty);
        }

        // Each name is listed at most once, so the single Remove in EventCallBack fully clears it.
        if (s_playing_list.Contains(event_name) == false)
        {
            s_playing_list.Add(event_name);
        }
    }

    static void UnloadEvent(string event_name, string audio)
    {
        AKRESULT ret = AkSoundEngine.PrepareEvent(AkPreparationType.Preparation_Unload, new string[] { event_name }, 1);
        if (ret != AKRESULT.AK_Success)
        {
            Debug.LogWarning(event_name + "unprepare ret:" + ret);
        }
    }

    static bool CheckCanRemove(string event_name, string audio)
    {
        // Events still listed as playing are refused, so the pool cannot unprepare them while they
        // play.
        return s_playing_list.Contains(event_name) == false;
    }

    static void EventCallBack(System.Object in_cookie, AkCallbackType type, System.Object in_info)
    {
        string event_name = in_cookie.ToString();
        if (s_playing_list.Contains(event_name))
        {
            s_playing_list.Remove(event_name);
        }
    }

    static string GetSoundBankPath()
    {
        // No separator is added between the asset path and "audio".
        return AssetUpdateManager.GetAssetPath()+ "audio";
    }

    static ObjectPool<string, string> s_music_pool;

    const string m_prefix_play = "PLAY_";
    const string m_prefix_stop = "STOP_";

    private static List<string> s_playing_list = new List<string>();
    private static SoundHelper s_helper = null;
    private static AkInitializer s_initial = null;
    private static GameObject s_manager = null;
    private static bool s_has_init = false;
}
