// Stand-in for Unity's scene loading (UnityEngine.SceneManagement) and UnityEngine.Events. Scenes
// hold nothing here: loading one drops what is not DontDestroyOnLoad and fires sceneLoaded.
namespace UnityEngine.Events
{
    /// <summary>
    /// In this stub, LoadSceneAsync loads nothing until allowSceneActivation is set to true, and
    /// LoadScene unloads and fires sceneLoaded during the call. Unity does both on later frames.
    /// </summary>
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string m_scene;
        private bool m_allow = true;
        public float progress { get; internal set; } = 0.9f;

        public bool allowSceneActivation
        {
            get { return m_allow; }
            set { m_allow = value; if (value && progress < 1) { progress = 1; SceneManagement.SceneManager.Load(m_scene, -1); } }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int buildIndex) { Load(null, buildIndex); }

        public static AsyncOperation LoadSceneAsync(string name) { return new AsyncOperation { m_scene = name }; }

        internal static void Load(string name, int index)
        {
            Host.UnloadScene();
            if (sceneLoaded != null) sceneLoaded(new Scene { name = name, buildIndex = index }, LoadSceneMode.Single);
        }
    }
}
