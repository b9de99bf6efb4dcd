// Stand-in for Unity's navigation system (UnityEngine.AI): the agent walks its transform along the
// corners it was given at its speed, facing the way it walks; there is no baked mesh, so every
// point is on the mesh.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 source, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = source };
            return true;
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
        public void ClearCorners() { corners = new Vector3[0]; }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8f, stoppingDistance;
        private Queue<Vector3> m_corners = new Queue<Vector3>();

        public bool CalculatePath(Vector3 target, NavMeshPath path)
        {
            path.corners = new[] { transform.position, target };
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            m_corners = new Queue<Vector3>(path.corners);
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            var path = new NavMeshPath();
            CalculatePath(target, path);
            return SetPath(path);
        }

        private void Update()
        {
            float step = speed * Time.deltaTime;
            while (m_corners.Count > 0 && step > 0)
            {
                Vector3 to = m_corners.Peek() - transform.position;
                if (to.x != 0 || to.z != 0) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
                if (to.magnitude > step) { transform.position += to.normalized * step; return; }
                transform.position = m_corners.Dequeue();
                step -= to.magnitude;
            }
        }
    }
}
