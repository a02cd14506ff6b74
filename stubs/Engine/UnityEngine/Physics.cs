// Stand-in for Unity's physics (Rigidbody, colliders, physic materials, Physics.Raycast): a plain
// replacement. Each fixed step moves every non-kinematic rigidbody, tests its spheres against the
// other colliders, sends trigger and collision messages, and pushes solid contacts apart with a
// bounce.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;

		public PhysicMaterial(string name)
		{
			this.name = name;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		internal Vector3 force;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		/// <summary>
		/// The mode is ignored: every push is summed and applied in the next Physics.Step as force
		/// / mass * dt. Unity also has Acceleration, Impulse and VelocityChange modes, which scale
		/// the push differently.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			force += f;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null)
					{
						return rb;
					}
				}
				return null;
			}
		}

		internal virtual float BoundingRadius
		{
			get { return 0f; }
		}

		internal virtual Vector3 WorldCenter
		{
			get { return transform.position; }
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			}
		}

		internal override Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		internal override float BoundingRadius
		{
			get { return WorldRadius; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		internal override Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		internal override float BoundingRadius
		{
			get { return Vector3.Scale(size, transform.lossyScale).magnitude * 0.5f; }
		}
	}

	/// <summary>
	/// Overlap and RayHit have no case for this collider and return false for it. So it neither
	/// collides, triggers nor stops a raycast, unlike Unity's mesh collider.
	/// </summary>
	public class MeshCollider : Collider
	{
	}

	public class Collision
	{
		public Collider collider { get; internal set; }

		/// <summary>
		/// These return the hit collider's own object and transform even when its rigidbody sits on
		/// a parent. Unity's Collision gives the rigidbody's object and transform in that case.
		/// </summary>
		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider.transform; }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;

		static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> collisionPairs = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			triggerPairs.Clear();
			collisionPairs.Clear();
		}

		static bool Live(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					if (c is Rigidbody rb && !rb.isKinematic && !rb.destroyed)
					{
						bodies.Add(rb);
					}
					else if (c is Collider col && col.enabled && !col.destroyed)
					{
						colliders.Add(col);
					}
				}
			}
			HashSet<(Collider, Collider)> triggersNow = new HashSet<(Collider, Collider)>();
			HashSet<(Collider, Collider)> collisionsNow = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody rb in bodies)
			{
				if (rb.useGravity)
				{
					rb.velocity += gravity * dt;
				}
				rb.velocity += rb.force / rb.mass * dt;
				rb.force = Vector3.zero;
				rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
				rb.position += rb.velocity * dt;
				// Only sphere colliders of moving, non-kinematic bodies are tested, each against
				// every enabled collider. A body whose colliders are boxes touches nothing.
				// Kinematic bodies and static colliders raise no trigger or collision messages
				// among themselves. Unity also handles box colliders on bodies and triggers on
				// kinematic bodies.
				foreach (SphereCollider sphere in rb.gameObject.GetComponentsInChildren<SphereCollider>())
				{
					if (!Live(sphere) || sphere.attachedRigidbody != rb)
					{
						continue;
					}
					foreach (Collider other in colliders)
					{
						if (other == sphere || other.attachedRigidbody == rb || other.destroyed)
						{
							continue;
						}
						Vector3 normal;
						float depth;
						if (!Overlap(sphere, other, out normal, out depth))
						{
							continue;
						}
						if (sphere.isTrigger || other.isTrigger)
						{
							triggersNow.Add((sphere, other));
							// A message is sent only on the first step of an overlap. There is no
							// OnTriggerStay or OnCollisionStay, which Unity sends on every step a
							// contact lasts.
							if (!triggerPairs.Contains((sphere, other)))
							{
								Send(sphere, other, "OnTriggerEnter", other, sphere);
							}
						}
						else
						{
							// The moving body alone takes the whole push and velocity change. The
							// other collider's rigidbody, mass and velocity play no part, whereas
							// Unity's solver shares the response between two dynamic bodies by
							// mass.
							rb.position += normal * depth;
							float along = Vector3.Dot(rb.velocity, normal);
							if (along < 0f)
							{
								// Only the other collider's material counts, and there is no
								// friction. Unity combines the bounciness of both colliders'
								// materials, averaging them by default, and applies friction.
								float bounce = other.material != null ? other.material.bounciness : 0f;
								rb.velocity -= normal * (along * (1f + bounce));
							}
							collisionsNow.Add((sphere, other));
							if (!collisionPairs.Contains((sphere, other)))
							{
								Collision toBody = new Collision { collider = other };
								Collision toOther = new Collision { collider = sphere };
								Send(sphere, other, "OnCollisionEnter", toBody, toOther);
							}
						}
					}
				}
			}
			foreach ((Collider, Collider) pair in triggerPairs)
			{
				if (!triggersNow.Contains(pair) && Live(pair.Item1) && Live(pair.Item2))
				{
					Send(pair.Item1, pair.Item2, "OnTriggerExit", pair.Item2, pair.Item1);
				}
			}
			foreach ((Collider, Collider) pair in collisionPairs)
			{
				if (!collisionsNow.Contains(pair) && Live(pair.Item1) && Live(pair.Item2))
				{
					Collision toBody = new Collision { collider = pair.Item2 };
					Collision toOther = new Collision { collider = pair.Item1 };
					Send(pair.Item1, pair.Item2, "OnCollisionExit", toBody, toOther);
				}
			}
			triggerPairs = triggersNow;
			collisionPairs = collisionsNow;
		}

		/// <summary>
		/// The mover's object gets the message about the other; the other's object, and the object
		/// of its rigidbody when that sits higher up, get it about the mover.
		/// </summary>
		static void Send(Collider mover, Collider other, string message, object toMover, object toOther)
		{
			GameObject moverObject = mover.attachedRigidbody != null ? mover.attachedRigidbody.gameObject : mover.gameObject;
			EngineHost.SendPhysicsMessage(moverObject, message, toMover);
			EngineHost.SendPhysicsMessage(other.gameObject, message, toOther);
			Rigidbody otherBody = other.attachedRigidbody;
			if (otherBody != null && otherBody.gameObject != other.gameObject)
			{
				EngineHost.SendPhysicsMessage(otherBody.gameObject, message, toOther);
			}
		}

		static bool Overlap(SphereCollider sphere, Collider other, out Vector3 normal, out float depth)
		{
			normal = Vector3.up;
			depth = 0f;
			Vector3 c = sphere.WorldCenter;
			float r = sphere.WorldRadius;
			if ((other.WorldCenter - c).magnitude > r + other.BoundingRadius)
			{
				return false;
			}
			if (other is SphereCollider s)
			{
				Vector3 d = c - s.WorldCenter;
				float dist = d.magnitude;
				float sum = r + s.WorldRadius;
				if (dist >= sum)
				{
					return false;
				}
				normal = dist > 0f ? d / dist : Vector3.up;
				depth = sum - dist;
				return true;
			}
			if (other is BoxCollider b)
			{
				Matrix4x4 toWorld = b.transform.localToWorldMatrix;
				Matrix4x4 toLocal = toWorld.inverse;
				Vector3 local = toLocal.MultiplyPoint3x4(c) - b.center;
				Vector3 h = b.size * 0.5f;
				Vector3 q = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
				bool inside = q == local;
				if (inside)
				{
					float dx = h.x - Mathf.Abs(local.x), dy = h.y - Mathf.Abs(local.y), dz = h.z - Mathf.Abs(local.z);
					if (dx <= dy && dx <= dz)
					{
						q.x = local.x >= 0f ? h.x : -h.x;
					}
					else if (dy <= dz)
					{
						q.y = local.y >= 0f ? h.y : -h.y;
					}
					else
					{
						q.z = local.z >= 0f ? h.z : -h.z;
					}
				}
				Vector3 closest = toWorld.MultiplyPoint3x4(q + b.center);
				Vector3 d = c - closest;
				float dist = d.magnitude;
				if (!inside && dist >= r)
				{
					return false;
				}
				if (inside)
				{
					normal = dist > 0f ? -d / dist : Vector3.up;
					depth = r + dist;
				}
				else
				{
					normal = dist > 0f ? d / dist : Vector3.up;
					depth = r - dist;
				}
				return true;
			}
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
				{
					continue;
				}
				foreach (Component comp in go.components)
				{
					Collider c = comp as Collider;
					if (c == null || !c.enabled)
					{
						continue;
					}
					float dist;
					if (RayHit(ray, c, out dist) && dist <= best)
					{
						best = dist;
						found = true;
						hitInfo = new RaycastHit { point = ray.GetPoint(dist) };
					}
				}
			}
			return found;
		}

		/// <summary>
		/// A ray that starts inside a collider does not hit it, as in Unity.
		/// </summary>
		static bool RayHit(Ray ray, Collider c, out float dist)
		{
			dist = 0f;
			if (c is SphereCollider s)
			{
				Vector3 oc = ray.origin - s.WorldCenter;
				float r = s.WorldRadius;
				float bq = Vector3.Dot(oc, ray.direction);
				float cq = oc.sqrMagnitude - r * r;
				float disc = bq * bq - cq;
				float sq = disc < 0f ? 0f : Mathf.Sqrt(disc);
				dist = -bq - sq;
				if (disc < 0f || dist < 0f)
				{
					return false;
				}
				return true;
			}
			if (c is BoxCollider b)
			{
				Matrix4x4 toWorld = b.transform.localToWorldMatrix;
				Matrix4x4 toLocal = toWorld.inverse;
				Vector3 o = toLocal.MultiplyPoint3x4(ray.origin) - b.center;
				Vector3 d = toLocal.MultiplyVector(ray.direction);
				Vector3 h = b.size * 0.5f;
				float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(d[i]) < 1e-8f)
					{
						if (o[i] < -h[i] || o[i] > h[i])
						{
							return false;
						}
						continue;
					}
					float t1 = (-h[i] - o[i]) / d[i];
					float t2 = (h[i] - o[i]) / d[i];
					if (t1 > t2)
					{
						float tmp = t1;
						t1 = t2;
						t2 = tmp;
					}
					if (t1 > tMin)
					{
						tMin = t1;
					}
					tMax = Mathf.Min(tMax, t2);
					if (tMin > tMax)
					{
						return false;
					}
				}
				float tLocal = tMin;
				if (tLocal < 0f)
				{
					return false;
				}
				Vector3 hitWorld = toWorld.MultiplyPoint3x4(o + d * tLocal + b.center);
				dist = Vector3.Distance(ray.origin, hitWorld);
				return true;
			}
			return false;
		}
	}
}
