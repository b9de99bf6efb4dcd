/*
 * Loads battle maps by scene build index and remembers the current map id; AsyncLoad loads a scene
 * by name in the background and activates it once loading has finished.
 */
using System.Collections;
using UnityEngine.SceneManagement;

namespace RtsBattle
{

    public class SceneManager : BaseManager
    {

        public int CurrentMapId
        {
            get;
            private set;
        }

        protected override void Init()
        {
            
        }

        public void EnterScene(int map_id)
        {
            CurrentMapId = map_id;
            // Loads by build index, so map_id must match a scene's index in the build settings.
            UnityEngine.SceneManagement.SceneManager.LoadScene(map_id);
        }

        private IEnumerator AsyncLoad(string name)
        {
            UnityEngine.AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
            ao.allowSceneActivation = false;

            // Declared as null first so the lambda can unsubscribe itself after the first
            // sceneLoaded event.
            UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> onLoaded = null;
            onLoaded = (scene, loadSceneMode) =>
            {
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= onLoaded;
            };
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += onLoaded;

            // While activation is held, progress stops at 0.9, so this loop ends when loading is
            // done but before the scene switches.
            while (!(ao.progress >= 0.9f))
            {
                yield return null;
            }
            ao.allowSceneActivation = true;
        }
    }
}
