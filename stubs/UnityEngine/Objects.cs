// Stand-in for Unity's engine (UnityEngine): objects, components, transforms and behaviours, with
// only the members the project calls. Not a rebuild of Unity; Host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The == operator and the bool conversion treat destroyed objects as null, as Unity does, but
    /// Equals here compares references only. In Unity, Equals also treats a destroyed object as
    /// equal to null.
    /// </summary>
    public class Object
    {
        private string m_name;
        internal bool m_destroyed;
        internal bool m_keep;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool Dead(Object o) { return (object)o == null || o.m_destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>
        /// In this stub, destruction happens at once: children, components, coroutines and invokes
        /// are removed during the call. Unity defers destruction until the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (Dead(o)) return;
            var go = o as GameObject;
            if (go != null)
            {
                foreach (var child in go.transform.m_children.ToList()) Destroy(child.gameObject);
                foreach (var c in go.m_components.ToList()) Destroy(c);
                go.m_destroyed = true;
                go.transform.parent = null;
                Host.s_objects.Remove(go);
                return;
            }
            var comp = o as Component;
            if (comp != null)
            {
                comp.m_destroyed = true;
                comp.gameObject.m_components.Remove(comp);
                Host.s_coroutines.RemoveAll(c => c.m_owner == comp);
                Host.s_invokes.RemoveAll(c => c.m_owner == comp);
                return;
            }
            o.m_destroyed = true;
        }

        /// <summary>
        /// In this stub, Instantiate makes a shallow MemberwiseClone. The clone is not added to the
        /// scene, and a cloned GameObject shares its component list and transform with the
        /// original. Unity copies the whole hierarchy into a new object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var go = o is Component ? ((Component)o).gameObject : o as GameObject;
            if (go != null) go.m_keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        private bool m_active = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.m_game_object = this;
            m_components.Add(transform);
            Host.s_objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            m_active = value;
            if (!value) Host.s_coroutines.RemoveAll(c => c.m_owner.gameObject == this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_game_object = this;
            m_components.Add(c);
            if (c is Behaviour && activeInHierarchy) Host.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            if (!activeInHierarchy) return list.ToArray();
            list.AddRange(m_components.OfType<T>());
            foreach (var child in transform.m_children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list.ToArray();
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object, as Unity's messages do.</summary>
        public void SendMessage(string method, object value)
        {
            foreach (var c in m_components.OfType<MonoBehaviour>().ToList()) Host.Call(c, method, value);
        }

        public static GameObject Find(string name)
        {
            return Host.s_objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject m_game_object;
        public GameObject gameObject { get { return m_game_object; } }
        public Transform transform { get { return m_game_object.transform; } }
        public override string name { get { return m_game_object.name; } set { m_game_object.name = value; } }
        public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_game_object.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            // The setter keeps world position and rotation but leaves localScale unchanged,
            // whereas Unity also adjusts scale to keep the world scale.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (m_parent != null) m_parent.m_children.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
                position = p;
                rotation = r;
            }
        }

        Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        public void LookAt(Vector3 target)
        {
            if ((target - position).sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(target - position);
        }

        public void Translate(Vector3 t, Space space) { position += space == Space.World ? t : rotation * t; }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal bool m_done;
        internal int m_frame = -1;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_until;
        public WaitForSeconds(float seconds) { m_until = Time.time + seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_until;
        public WaitForSecondsRealtime(float seconds) { m_until = Time.realtimeSinceStartup + seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { m_owner = this };
            co.m_stack.Push(routine);
            Host.s_coroutines.Add(co);
            Host.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.m_done = true;
            Host.s_coroutines.Remove(co);
        }

        public void Invoke(string method, float time)
        {
            Host.s_invokes.Add(new Host.Timer { m_owner = this, m_method = method, m_at = Time.time + time });
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
