// Stand-in for Unity's engine (UnityEngine): cameras, rays, box colliders, raycasts with layer
// masks and an overlap query. Not a physics engine: colliders are boxes tested on demand.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only enabled BoxColliders on active objects take part in raycasts and overlaps here. Other
    /// colliders, including CharacterController, are never hit.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>A box around center of the given size, in the transform's space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// A ray that starts inside the box hits at distance 0 in this stub. Unity's raycast does
        /// not detect a collider that contains the ray's origin.
        /// </summary>
        internal bool Raycast(Ray ray, out float distance)
        {
            distance = 0;
            var q = Quaternion.Inverse(transform.rotation);
            Vector3 o = q * (ray.origin - transform.TransformPoint(center)), d = q * ray.direction;
            Vector3 h = Vector3.Scale(size, transform.localScale) / 2;
            float near = float.MinValue, far = float.MaxValue;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dd[i]) < 1e-8f) { if (Mathf.Abs(oo[i]) > hh[i]) return false; continue; }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (near > far || far < 0) return false;
            distance = Mathf.Max(near, 0);
            return true;
        }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 h = Vector3.Scale(size, transform.localScale) / 2;
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.TransformPoint(center));
            l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return transform.TransformPoint(center) + transform.rotation * l;
        }
    }

    /// <summary>Moves its transform by the motion given; this stand-in does no collision.</summary>
    public class CharacterController : Collider
    {
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public static class Physics
    {
        public const int AllLayers = -1;

        static IEnumerable<BoxCollider> Colliders(int mask)
        {
            return Host.s_objects.Where(o => o.activeInHierarchy && ((1 << o.layer) & mask) != 0)
                .SelectMany(o => o.m_components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (var c in Colliders(layerMask))
            {
                float d;
                if (c.Raycast(ray, out d) && d <= maxDistance && d < hit.distance)
                    hit = new RaycastHit { distance = d, point = ray.GetPoint(d), collider = c };
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).Where(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// In this stub, main is the first enabled camera on any active object, whereas Unity picks
        /// by the MainCamera tag.
        /// </summary>
        public static Camera main
        {
            get { return Host.s_objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components.OfType<Camera>()).FirstOrDefault(c => c.enabled); }
        }

        /// <summary>A perspective ray through a screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height;
            float y = (pos.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }
}
