/*
 * Area shape contract: overlapping colliders, point containment, line drawing and centre lookup.
 */
using UnityEngine;
using UnityEngine.AI;

namespace RtsBattle {
    public interface IShape
    {
		Collider[] IntersectColliders();

		bool Contains(Vector3 point);
		void Draw(LineRenderer lr);

		Vector3 GetCenter();
	}
}
