using UnityEngine;

public static class Manager
{
    private static GameObject s_manager_obj;

    /// <summary>
    /// The one "Manager" object, found or created, and kept across scene loads.
    /// </summary>
    public static GameObject GetManagerObj()
    {
        if (s_manager_obj == null)
        {
            s_manager_obj = GameObject.Find("Manager");
            if (s_manager_obj == null)
            {
                s_manager_obj = new GameObject("Manager");
            }
            Object.DontDestroyOnLoad(s_manager_obj);
        }
        return s_manager_obj;
    }
}
