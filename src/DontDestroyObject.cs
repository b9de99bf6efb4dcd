using UnityEngine;

/// <summary>
/// The one object of type T, found by its name or created, and kept across scene loads.
/// </summary>
public class DontDestroyObject<T> : MonoBehaviour where T : DontDestroyObject<T>
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                var go = GameObject.Find(typeof(T).Name);
                if (go == null)
                {
                    go = new GameObject(typeof(T).Name);
                }
                s_instance = go.GetComponent<T>();
                if (s_instance == null)
                {
                    s_instance = go.AddComponent<T>();
                }
                DontDestroyOnLoad(go);
            }
            return s_instance;
        }
    }
}
