// Stand-in for UnityEngine's physics: Rigidbody integrated each fixed step under gravity, a body's collider
// taken as a sphere that static boxes stop, the solid spheres of two bodies kept apart, triggers, collision
// messages and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5,
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126,
	}

	public class Rigidbody : Component
	{
		// The engine's default cap on spin, in radians per second.
		const float kMaxAngularVelocity = 7f;

		public Vector3 velocity { get; set; }
		/// <summary>
		/// Radians per second about each world axis.
		/// </summary>
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);

		/// <summary>
		/// The change of speed that an amount gives in one fixed step; mass stands in for the inertia of torques too.
		/// </summary>
		Vector3 Change(Vector3 amount, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return amount * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
				case ForceMode.Impulse: return amount / mass;
				default: return amount;
			}
		}

		public void MovePosition(Vector3 position) => transform.position = position;
		public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;

		/// <summary>
		/// One fixed step of motion: gravity, drag, the frozen axes, then position and rotation.
		/// </summary>
		internal void Integrate(float deltaTime)
		{
			Vector3 linear = velocity;
			Vector3 angular = angularVelocity;
			if (useGravity)
				linear += Physics.gravity * deltaTime;
			linear *= Mathf.Clamp01(1f - drag * deltaTime);
			angular *= Mathf.Clamp01(1f - angularDrag * deltaTime);
			if (angular.magnitude > kMaxAngularVelocity)
				angular = angular.normalized * kMaxAngularVelocity;
			for (int axis = 0; axis < 3; axis++)
			{
				if (((int)constraints & (2 << axis)) != 0)
					linear[axis] = 0f;
				if (((int)constraints & (16 << axis)) != 0)
					angular[axis] = 0f;
			}
			velocity = linear;
			angularVelocity = angular;
			transform.position += linear * deltaTime;
			float turn = angular.magnitude * deltaTime;
			if (turn > 0f)
				transform.rotation = Quaternion.AngleAxis(turn * Mathf.Rad2Deg, angular) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		// What the collider's world shape was computed from: the transform clock and the bodies' count of changes.
		[NonSerialized] int cachedAt = -1, cachedBodies;
		[NonSerialized] Rigidbody body;
		[NonSerialized] internal Vector3 worldCenter, halfExtents;
		[NonSerialized] internal Quaternion worldRotation;
		[NonSerialized] internal float sphereRadius, bound;

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>
		/// The Rigidbody on this object or the nearest one above it.
		/// </summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				Refresh();
				return body;
			}
		}

		internal bool Usable => enabled && !destroyed && gameObject.activeInHierarchy;
		internal void Invalidate() => cachedAt = -1;

		/// <summary>
		/// Recomputes the world shape when the transform chain, the shape or the bodies changed.
		/// </summary>
		internal void Refresh()
		{
			if (cachedAt >= 0 && cachedBodies == EngineHost.bodyVersion && cachedAt >= transform.LastChange)
				return;
			cachedAt = Transform.Clock;
			cachedBodies = EngineHost.bodyVersion;
			body = null;
			for (Transform node = transform; node != null && body == null; node = node.parent)
				body = node.GetComponent<Rigidbody>();
			worldRotation = transform.rotation;
			Measure(transform.lossyScale);
		}

		internal virtual void Measure(Vector3 scale)
		{
			worldCenter = transform.position;
		}

		internal virtual bool Raycast(Ray ray, out float distance)
		{
			distance = 0f;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 sizeValue = Vector3.one;

		public Vector3 size
		{
			get => sizeValue;
			set { sizeValue = value; Invalidate(); }
		}

		/// <summary>
		/// World half extents from size and scale; as a body it is a sphere of the smallest of them.
		/// </summary>
		internal override void Measure(Vector3 scale)
		{
			worldCenter = transform.position;
			halfExtents = new Vector3(Mathf.Abs(sizeValue.x * scale.x), Mathf.Abs(sizeValue.y * scale.y), Mathf.Abs(sizeValue.z * scale.z)) * 0.5f;
			sphereRadius = Mathf.Min(halfExtents.x, Mathf.Min(halfExtents.y, halfExtents.z));
			bound = halfExtents.magnitude;
		}

		/// <summary>
		/// The slab test in the box's own axes; a ray starting inside does not hit.
		/// </summary>
		internal override bool Raycast(Ray ray, out float distance)
		{
			Quaternion toLocal = Quaternion.Inverse(worldRotation);
			Vector3 origin = toLocal * (ray.origin - worldCenter);
			Vector3 direction = toLocal * ray.direction;
			Vector3 half = halfExtents;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			distance = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				if (Mathf.Abs(direction[axis]) < 1e-8f)
				{
					if (Mathf.Abs(origin[axis]) > half[axis])
						return false;
					continue;
				}
				float near = (-half[axis] - origin[axis]) / direction[axis];
				float far = (half[axis] - origin[axis]) / direction[axis];
				if (near > far)
					(near, far) = (far, near);
				enter = Mathf.Max(enter, near);
				exit = Mathf.Min(exit, far);
			}
			if (exit < enter || enter < 0f)
				return false;
			distance = enter;
			return true;
		}

		/// <summary>
		/// How a sphere meets this box: the outward normal at the nearest point and how deep the sphere reaches in.
		/// </summary>
		internal bool Touch(Vector3 sphereCenter, float radius, float margin, out Vector3 normal, out float depth)
		{
			if ((sphereCenter - worldCenter).magnitude > bound + radius + margin)
			{
				normal = Vector3.zero;
				depth = 0f;
				return false;
			}
			Vector3 local = Quaternion.Inverse(worldRotation) * (sphereCenter - worldCenter);
			Vector3 half = halfExtents;
			Vector3 closest = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
			Vector3 outside = local - closest;
			float distance = outside.magnitude;
			normal = Vector3.zero;
			if (distance > 0f)
			{
				depth = radius - distance;
				normal = outside / distance;
			}
			else
			{
				// The centre is inside: leave through the nearest face.
				int axis = 0;
				for (int i = 1; i < 3; i++)
					if (half[i] - Mathf.Abs(local[i]) < half[axis] - Mathf.Abs(local[axis]))
						axis = i;
				normal[axis] = local[axis] < 0f ? -1f : 1f;
				depth = radius + half[axis] - Mathf.Abs(local[axis]);
			}
			normal = worldRotation * normal;
			return depth > -margin;
		}
	}

	public class SphereCollider : Collider
	{
		float radiusValue = 0.5f;

		public float radius
		{
			get => radiusValue;
			set { radiusValue = value; Invalidate(); }
		}

		internal override void Measure(Vector3 scale)
		{
			worldCenter = transform.position;
			sphereRadius = bound = radiusValue * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
		}

		internal override bool Raycast(Ray ray, out float distance)
		{
			Vector3 offset = ray.origin - worldCenter;
			float along = Vector3.Dot(offset, ray.direction);
			float rest = offset.sqrMagnitude - sphereRadius * sphereRadius;
			float discriminant = along * along - rest;
			distance = -along - Mathf.Sqrt(Mathf.Max(discriminant, 0f));
			return discriminant >= 0f && rest >= 0f && distance >= 0f;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		// Resting bodies sink this far into a box, so they stay in contact from step to step.
		const float kContactSlop = 0.005f;
		// Sliding speed and spin kept after each step a body presses into a box.
		const float kContactDamping = 0.85f;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		static HashSet<(Rigidbody, Collider)> contacts = new HashSet<(Rigidbody, Collider)>();
		static HashSet<(Rigidbody, Collider)> overlaps = new HashSet<(Rigidbody, Collider)>();
		static List<BoxCollider> nearby = new List<BoxCollider>();

		internal static void Clear()
		{
			contacts.Clear();
			overlaps.Clear();
		}

		/// <summary>
		/// Moves every body, stops it at the static boxes, and then sends the collision and trigger messages.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			// The region the bodies can reach this step; boxes wholly outside it are left out.
			Vector3 low = Vector3.one * float.PositiveInfinity, high = -low;
			foreach (Rigidbody body in EngineHost.bodies)
			{
				Collider own = body.destroyed ? null : body.GetComponent<Collider>();
				if (own == null || !own.gameObject.activeInHierarchy)
					continue;
				own.Refresh();
				float reach = own.sphereRadius + body.velocity.magnitude * deltaTime + 1f;
				for (int axis = 0; axis < 3; axis++)
				{
					low[axis] = Mathf.Min(low[axis], own.worldCenter[axis] - reach);
					high[axis] = Mathf.Max(high[axis], own.worldCenter[axis] + reach);
				}
			}
			List<BoxCollider> solids = new List<BoxCollider>();
			List<Collider> triggers = new List<Collider>();
			foreach (Collider collider in EngineHost.colliders)
			{
				if (!collider.Usable || collider.attachedRigidbody != null)
					continue;
				Vector3 center = collider.worldCenter;
				if (center.x + collider.bound < low.x || center.x - collider.bound > high.x || center.y + collider.bound < low.y
					|| center.y - collider.bound > high.y || center.z + collider.bound < low.z || center.z - collider.bound > high.z)
					continue;
				if (collider.isTrigger)
					triggers.Add(collider);
				else if (collider is BoxCollider box)
					solids.Add(box);
			}
			HashSet<(Rigidbody, Collider)> newContacts = new HashSet<(Rigidbody, Collider)>();
			HashSet<(Rigidbody, Collider)> newOverlaps = new HashSet<(Rigidbody, Collider)>();
			List<(GameObject, string, object)> messages = new List<(GameObject, string, object)>();
			Meet(newContacts, messages);
			int count = EngineHost.bodies.Count;
			for (int i = 0; i < count; i++)
			{
				Rigidbody body = EngineHost.bodies[i];
				if (body.destroyed || !body.gameObject.activeInHierarchy)
					continue;
				Collider own = body.GetComponent<Collider>();
				// A body whose collider is off keeps out of the boxes by its other solid collider, at its size now.
				Collider shape = own != null && !own.enabled ? Other(body) : own;
				bool solid = shape != null && !shape.isTrigger;
				// A fast body moves in steps of at most half its radius, so it cannot pass through a thin box.
				int parts = 1;
				nearby.Clear();
				if (solid)
				{
					shape.Refresh();
					float travel = body.velocity.magnitude * deltaTime;
					parts = Math.Min((int)(travel / Mathf.Max(shape.sphereRadius * 0.5f, 0.01f)) + 1, 20);
					float reach = shape.sphereRadius + travel + 1f;
					foreach (BoxCollider box in solids)
						if ((box.worldCenter - shape.worldCenter).magnitude < box.bound + reach)
							nearby.Add(box);
				}
				bool pressed = false;
				for (int part = 0; part < parts; part++)
				{
					body.Integrate(deltaTime / parts);
					if (solid)
						pressed |= Collide(body, shape, nearby, newContacts, messages);
				}
				if (pressed)
				{
					body.velocity *= kContactDamping;
					body.angularVelocity *= kContactDamping;
				}
				if (own == null || !own.enabled)
					continue;
				own.Refresh();
				Vector3 center = own.worldCenter;
				float radius = own.sphereRadius;
				foreach (Collider trigger in triggers)
				{
					bool inside = trigger is BoxCollider box
						? box.Touch(center, radius, 0f, out _, out _)
						: (trigger.worldCenter - center).magnitude < radius + trigger.sphereRadius;
					if (!inside)
						continue;
					newOverlaps.Add((body, trigger));
					if (!overlaps.Contains((body, trigger)))
					{
						messages.Add((body.gameObject, "OnTriggerEnter", trigger));
						messages.Add((trigger.gameObject, "OnTriggerEnter", own));
					}
				}
			}
			foreach ((Rigidbody body, Collider trigger) in overlaps)
			{
				Collider own = body.destroyed ? null : body.GetComponent<Collider>();
				if (!newOverlaps.Contains((body, trigger)) && own != null && own.Usable && trigger.Usable)
				{
					messages.Add((body.gameObject, "OnTriggerExit", trigger));
					messages.Add((trigger.gameObject, "OnTriggerExit", own));
				}
			}
			contacts = newContacts;
			overlaps = newOverlaps;
			foreach ((GameObject receiver, string message, object argument) in messages)
				if (receiver.activeInHierarchy)
					EngineHost.Send(receiver, message, argument);
		}

		/// <summary>
		/// Pushes the body's sphere out of each box it reaches and takes away its speed into the box; true if
		/// it pressed on one.
		/// </summary>
		static bool Collide(Rigidbody body, Collider own, List<BoxCollider> solids, HashSet<(Rigidbody, Collider)> newContacts, List<(GameObject, string, object)> messages)
		{
			bool pressed = false;
			foreach (BoxCollider box in solids)
			{
				own.Refresh();
				if (!box.Touch(own.worldCenter, own.sphereRadius, 0.01f, out Vector3 normal, out float depth))
					continue;
				Vector3 velocity = body.velocity;
				if (newContacts.Add((body, box)) && !contacts.Contains((body, box)))
				{
					messages.Add((body.gameObject, "OnCollisionEnter", new Collision { gameObject = box.gameObject }));
					messages.Add((box.gameObject, "OnCollisionEnter", new Collision { gameObject = body.gameObject }));
				}
				if (depth > kContactSlop)
					body.transform.position += normal * (depth - kContactSlop);
				float intoBox = Vector3.Dot(velocity, normal);
				if (intoBox < 0f)
				{
					body.velocity = velocity - normal * intoBox;
					pressed = true;
				}
			}
			return pressed;
		}

		/// <summary>
		/// The first enabled collider that moves with the body and is not a trigger.
		/// </summary>
		static Collider Other(Rigidbody body)
		{
			foreach (Collider collider in body.GetComponentsInChildren<Collider>())
				if (collider.Usable && !collider.isTrigger && collider.attachedRigidbody == body)
					return collider;
			return null;
		}

		/// <summary>
		/// Pushes apart the solid spheres of two bodies that overlap and takes away the speed with which they
		/// close; on first contact each body is told of the other.
		/// </summary>
		static void Meet(HashSet<(Rigidbody, Collider)> newContacts, List<(GameObject, string, object)> messages)
		{
			List<SphereCollider> spheres = new List<SphereCollider>();
			foreach (Collider collider in EngineHost.colliders)
				if (collider is SphereCollider sphere && !sphere.isTrigger && sphere.Usable && sphere.attachedRigidbody != null)
					spheres.Add(sphere);
			// The push runs across gravity, so a body falling on another in a corner slides off it rather than
			// coming to rest on top.
			Vector3 down = gravity.normalized;
			for (int i = 0; i < spheres.Count; i++)
			{
				for (int j = i + 1; j < spheres.Count; j++)
				{
					Rigidbody first = spheres[i].attachedRigidbody, second = spheres[j].attachedRigidbody;
					if (first == second)
						continue;
					spheres[i].Refresh();
					spheres[j].Refresh();
					Vector3 between = spheres[j].worldCenter - spheres[i].worldCenter;
					float depth = spheres[i].sphereRadius + spheres[j].sphereRadius - between.magnitude;
					if (depth <= 0f)
						continue;
					Vector3 normal = between - down * Vector3.Dot(between, down);
					normal = normal.magnitude > 1e-4f ? normal.normalized : Vector3.Cross(down, Vector3.right).normalized;
					if (newContacts.Add((first, spheres[j])) && !contacts.Contains((first, spheres[j])))
					{
						messages.Add((first.gameObject, "OnCollisionEnter", new Collision { gameObject = second.gameObject }));
						messages.Add((second.gameObject, "OnCollisionEnter", new Collision { gameObject = first.gameObject }));
					}
					first.transform.position -= normal * (depth * 0.5f);
					second.transform.position += normal * (depth * 0.5f);
					float closing = Vector3.Dot(second.velocity - first.velocity, normal);
					if (closing < 0f)
					{
						first.velocity += normal * (closing * 0.5f);
						second.velocity -= normal * (closing * 0.5f);
					}
				}
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

		/// <summary>
		/// Every enabled collider (triggers too) on an active object of the masked layers along the ray, nearest first.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in EngineHost.colliders)
			{
				if (!collider.Usable || (layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				collider.Refresh();
				if (collider.Raycast(ray, out float distance) && distance <= maxDistance)
					hits.Add(new RaycastHit { distance = distance, collider = collider });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
