// Stand-in for Unity (UnityEngine): colliders, rigidbodies and the CharacterController as holders of their settings; no physics runs, so nothing collides (but a character controller with its floor) and no ray hits.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	public class SphereCollider : Collider
	{
	}

	// Move carries the object by the motion asked for. The scenes' ground colliders are not there: the floor is the height at
	// which the scene places the controller (where it is at its first move); a move down onto it stops there, grounded.
	public class CharacterController : Collider
	{
		float? m_Floor;

		public Vector3 center { get; set; }
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		public void Move(Vector3 motion)
		{
			Vector3 from = transform.position;
			if (!m_Floor.HasValue)
				m_Floor = from.y;
			Vector3 to = from + motion;
			isGrounded = motion.y <= 0f && to.y <= m_Floor.Value;
			if (to.y < m_Floor.Value)
				to.y = m_Floor.Value;
			transform.position = to;
			velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
		}
	}

	public class BoxCollider2D : Behaviour
	{
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezeAll = 126
	}

	public enum ForceMode { Force = 0, Impulse = 1 }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }

		// Forces would move the body in the physics step, which does not run here.
		public void AddForce(Vector3 force, ForceMode mode) { }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Transform transform { get { return null; } }

		public static implicit operator bool(RaycastHit2D hit) { return false; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D(); }
	}
}
