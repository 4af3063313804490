// Stand-in for the Unity engine's physics, kept plain: axis-aligned boxes, gravity onto box tops, trigger
// messages while a body's position lies inside a trigger box, and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal Vector3 Middle => transform.position + center;
		internal bool Contains(Vector3 p) => Enumerable.Range(0, 3).All(a => Math.Abs(p[a] - Middle[a]) <= size[a] / 2);
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		internal HashSet<Collider> inside = new HashSet<Collider>();

		/// <summary>
		/// Read-only here; Unity's Rigidbody.rotation can also be set.
		/// </summary>
		public Quaternion rotation => transform.rotation;
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force * (1 / mass);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public class Camera : Component
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		// A ray from the screen point straight into the scene.
		public Ray ScreenPointToRay(Vector3 position) =>
			new Ray(transform.position + new Vector3(position.x, position.y, 0), transform.TransformDirection(Vector3.forward));
	}

	public static class Physics
	{
		const float gravity = 9.81f;

		static IEnumerable<BoxCollider> Boxes() => Engine.objects.ToArray().SelectMany(o => o.components.OfType<BoxCollider>()).Where(b => b.enabled && b.gameObject.activeInHierarchy);

		// The nearest solid box on the ray; triggers are not hit.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
		{
			hit = default;
			float best = maxDistance;
			foreach (var box in Boxes().Where(b => !b.isTrigger))
			{
				// Because near starts at 0, a ray that starts inside a solid box hits it at
				// distance 0; Unity's raycasts do not hit a collider they start inside.
				float near = 0, far = best;
				for (int a = 0; a < 3 && near <= far; a++)
				{
					float o = ray.origin[a], d = ray.direction[a], c = box.Middle[a], h = box.size[a] / 2;
					if (Math.Abs(d) < 1e-6f)
					{
						if (Math.Abs(o - c) > h) near = float.PositiveInfinity;
						continue;
					}
					float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
				{
					best = near;
					hit = new RaycastHit { collider = box, point = ray.origin + ray.direction * near };
				}
			}
			return hit.collider != null;
		}

		internal static void Simulate(float dt)
		{
			foreach (var body in Engine.objects.ToArray().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
			{
				if (body.useGravity)
					body.velocity.y -= gravity * dt;
				var from = body.transform.position;
				var to = from + body.velocity * dt;
				// Falling stops on the top of a solid box.
				if (to.y < from.y && Raycast(new Ray(from, Vector3.down), out var ground, from.y - to.y))
				{
					to.y = ground.point.y;
					body.velocity.y = 0;
				}
				body.transform.position = to;

				var now = Boxes().Where(b => b.isTrigger && b.Contains(to)).ToHashSet<Collider>();
				foreach (var c in now)
					Message(body, body.inside.Contains(c) ? "OnTriggerStay" : "OnTriggerEnter", c);
				foreach (var c in body.inside.Where(c => !now.Contains(c)))
					Message(body, "OnTriggerExit", c);
				body.inside = now;
			}
		}

		static void Message(Rigidbody body, string message, Collider other)
		{
			foreach (var script in body.gameObject.components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(script, message, other);
		}
	}
}
