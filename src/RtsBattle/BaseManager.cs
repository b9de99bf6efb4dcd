using UnityEngine;

namespace RtsBattle
{
    /// <summary>
    /// A manager component on the Game object; Init runs from Awake, when Game adds it.
    /// </summary>
    public abstract class BaseManager : MonoBehaviour
    {
        protected abstract void Init();

        void Awake()
        {
            Init();
        }
    }
}
