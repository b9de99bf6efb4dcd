// Stand-in for Unity's engine (UnityEngine): renderers, line renderers, materials and the animator.
// Nothing is drawn or animated: each keeps the state the project sets, to be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Shader.Find here always returns a new shader carrying the given name, where Unity returns
    /// null for a name it cannot find. Material is a plain field here, not a per-renderer copy as
    /// in Unity.
    /// </summary>
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : ""; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material;
    }

    public class LineRenderer : Renderer
    {
        private List<Vector3> m_positions = new List<Vector3>();
        public float startWidth, endWidth;
        public Color startColor, endColor;

        public int positionCount
        {
            get { return m_positions.Count; }
            set { while (m_positions.Count > value) m_positions.RemoveAt(m_positions.Count - 1); while (m_positions.Count < value) m_positions.Add(Vector3.zero); }
        }

        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < m_positions.Count; i++) m_positions[i] = positions[i]; }
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class RuntimeAnimatorController : Object { }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    /// <summary>Records the state it was told to play; it animates nothing.</summary>
    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        public RuntimeAnimatorController runtimeAnimatorController;
        public string CurrentState { get; private set; }
        public void Play(string state) { CurrentState = state; }
        public void CrossFade(string state, float transitionDuration) { CurrentState = state; }
    }
}
