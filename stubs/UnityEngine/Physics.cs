// Stand-in for the Unity engine (UnityEngine): Rigidbody moving by its velocity each fixed step, colliders, cloth, and Physics with no level geometry.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		static readonly List<Rigidbody> bodies = new List<Rigidbody>();

		public Vector3 velocity;
		// Radians a second, in world space.
		public Vector3 angularVelocity;
		public bool isKinematic;
		// How much of the velocity is lost a second, as set on a prefab; Unity's defaults.
		public float drag;
		public float angularDrag = 0.05f;
		bool moving;
		Vector3 moveTo;

		public Rigidbody()
		{
			bodies.Add(this);
		}

		public Vector3 position
		{
			get { return transform.position; }
		}

		// A kinematic body is taken to the position at the next fixed step; any other goes there at once, as setting its position would.
		public void MovePosition(Vector3 position)
		{
			if (!isKinematic)
			{
				transform.position = position;
				return;
			}
			moving = true;
			moveTo = position;
		}

		// Only ForceMode.VelocityChange is used: the force, in the body's own axes, adds straight to the velocity.
		public void AddRelativeForce(float x, float y, float z, ForceMode mode)
		{
			velocity += transform.rotation * new Vector3(x, y, z);
		}

		public void AddRelativeTorque(float x, float y, float z, ForceMode mode)
		{
			angularVelocity += transform.rotation * new Vector3(x, y, z);
		}

		// One fixed step of every live body, after the FixedUpdate messages.
		internal static void Simulate(float dt)
		{
			bodies.RemoveAll(b => b.destroyed);
			foreach (Rigidbody body in bodies.ToArray())
			{
				if (!body.gameObject.activeInHierarchy) continue;
				Transform t = body.transform;
				if (body.moving) t.position = body.moveTo;
				body.moving = false;
				if (body.isKinematic) continue;
				body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
				body.angularVelocity *= Mathf.Clamp01(1f - body.angularDrag * dt);
				t.position += body.velocity * dt;
				float speed = body.angularVelocity.magnitude;
				if (speed > 0f) t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, body.angularVelocity / speed) * t.rotation;
			}
		}
	}

	public enum ForceMode
	{
		VelocityChange = 2
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Cloth : Component
	{
		public bool enabled = true;
	}

	public static class Physics
	{
		// There is no level geometry in the stand-in, so a ray never hits anything.
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return false;
		}
	}
}
