// Stand-in for Unity's physics, plainly: a Rigidbody integrates velocity and gravity each fixed step;
// its motion is swept against the colliders' boxes; entering a trigger calls OnTriggerEnter, touching
// a solid collider bounces off it and calls OnCollisionEnter; Raycast hits the colliders' boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }
	}

	public class Collider : Component
	{
		bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool isTrigger { get; set; }
		PhysicMaterial mMaterial;
		public PhysicMaterial material { get { return mMaterial ?? (mMaterial = new PhysicMaterial()); } set { mMaterial = value; } }
		/// <summary>
		/// Both properties hold one and the same material per collider. Reading material does not
		/// make a per-collider copy, as Unity does, so changing it also changes any collider that
		/// shares that material.
		/// </summary>
		public PhysicMaterial sharedMaterial { get { return material; } set { mMaterial = value; } }
		public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
		/// <summary>The local box the collider covers; subclasses set it from their own shape.</summary>
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
		/// <summary>The world box around the local one, as placed, turned and scaled by the transform.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Bounds local = LocalBox;
				Vector3 c = transform.TransformPoint(local.center);
				Vector3 e = local.extents, min = c, max = c;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					min = Vector3.Min(min, corner); max = Vector3.Max(max, corner);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
		public bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float d;
			if (bounds.Contains(ray.origin) || !bounds.IntersectRay(ray, out d) || d > distance) return false;
			// The hit's normal is left at zero here; Unity fills in the surface normal at the hit
			// point.
			hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
			return true;
		}
		internal bool Live { get { return !mDestroyed && enabled && gameObject != null && gameObject.activeInHierarchy && !gameObject.mIsAsset; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		Vector3 mSize = Vector3.one;
		public Vector3 size { get { return mSize; } set { mSize = value; } }
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius = 0.5f;
		internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }
		/// <summary>A sphere's world box does not change as it turns.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))));
			}
		}
	}



	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass = 1f;
		public float drag { get; set; }
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public float maxAngularVelocity = 7f;
		internal Vector3 mForce, mTorque;
		internal readonly HashSet<Collider> mTouching = new HashSet<Collider>();

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: mForce += force / mass; break;
				case ForceMode.Acceleration: mForce += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			// Torque is divided by mass here; Unity divides it by the body's inertia tensor
			// instead. So rotation responds differently for any body whose inertia differs from
			// its mass.
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) mTorque += mode == ForceMode.Force ? torque / mass : torque;
			else angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque;
		}
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }

		internal IEnumerable<Collider> OwnColliders()
		{
			return gameObject.GetComponentsInChildren<Collider>(false).Where(c => c.Live && c.attachedRigidbody == this);
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<int> sIgnored = new HashSet<int>();

		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
		public static void IgnoreLayerCollision(int a, int b, bool ignore)
		{
			int key = Math.Min(a, b) * 32 + Math.Max(a, b);
			if (ignore) sIgnored.Add(key); else sIgnored.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int a, int b) { return sIgnored.Contains(Math.Min(a, b) * 32 + Math.Max(a, b)); }

		static IEnumerable<Collider> AllColliders()
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.Live);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in AllColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, distance) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(new Ray(origin, direction), out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask); }

		/// <summary>One fixed step: each body moves, and its move is swept against the other colliders.</summary>
		internal static void Step(float dt)
		{
			var colliders = AllColliders().ToList();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (body.mDestroyed) continue;
				var own = body.OwnColliders().ToList();
				var others = colliders.Where(c => c.Live && c.attachedRigidbody != body && !own.Any(o => GetIgnoreLayerCollision(o.gameObject.layer, c.gameObject.layer))).ToList();
				Vector3 from = body.transform.position;
				if (!body.isKinematic)
				{
					Vector3 v = body.velocity + body.mForce * dt;
					if (body.useGravity) v += gravity * dt;
					v *= Mathf.Clamp01(1f - body.drag * dt);
					body.velocity = v;
					Vector3 w = (body.angularVelocity + body.mTorque * dt) * Mathf.Clamp01(1f - body.angularDrag * dt);
					if (w.magnitude > body.maxAngularVelocity) w = w.normalized * body.maxAngularVelocity;
					body.angularVelocity = w;
					body.mForce = body.mTorque = Vector3.zero;
					if (!body.freezeRotation && w != Vector3.zero) body.transform.rotation = Quaternion.AngleAxis(w.magnitude * Mathf.Rad2Deg * dt, w) * body.transform.rotation;
					body.transform.position = from + v * dt;
				}
				Sweep(body, own, others, from);
			}
		}

		static void Sweep(Rigidbody body, List<Collider> own, List<Collider> others, Vector3 from)
		{
			Vector3 move = body.transform.position - from;
			var touching = new HashSet<Collider>();
			// A blocked move stops at the face and slides on along it with what is left, once for each axis.
			for (int pass = 0; pass < 3; pass++)
			{
				Collider blocker = null; Collider blockerOwn = null; float first = 1f; int axis = -1;
				foreach (Collider mine in own)
				{
					Bounds b = mine.bounds;
					Vector3 startCenter = b.center - move;
					foreach (Collider other in others)
					{
						if (own.Contains(other)) continue;
						Bounds o = other.bounds;
						var grown = new Bounds(o.center, o.size + b.size);
						float t; int hitAxis;
						if (!SegmentHits(grown, startCenter, move, out t, out hitAxis)) continue;
						touching.Add(other);
						if (!mine.isTrigger && !other.isTrigger && !body.isKinematic && t < first && hitAxis >= 0) { first = t; blocker = other; blockerOwn = mine; axis = hitAxis; }
					}
				}
				if (blocker == null) break;
				body.transform.position = from + move * first;
				Vector3 v = body.velocity;
				Vector3 normal = Vector3.zero;
				normal[axis] = -Mathf.Sign(move[axis]);
				float bounce = (blocker.material.bounciness + blockerOwn.material.bounciness) * 0.5f;
				v[axis] = -v[axis] * bounce;
				Vector3 relative = body.velocity;
				body.velocity = v;
				if (!body.mTouching.Contains(blocker))
				{
					var point = new ContactPoint { point = body.transform.position, normal = normal, thisCollider = blockerOwn, otherCollider = blocker };
					EngineLoop.SendToScripts(body.gameObject, "OnCollisionEnter", new Collision { collider = blocker, relativeVelocity = relative, contacts = new[] { point } });
					EngineLoop.SendToScripts(blocker.gameObject, "OnCollisionEnter", new Collision { collider = blockerOwn, relativeVelocity = -relative, contacts = new[] { point } });
				}
				from = body.transform.position;
				move *= 1f - first;
				move[axis] = 0f;
				body.transform.position = from + move;
			}
			foreach (Collider other in touching.ToArray())
			{
				if (body.mTouching.Contains(other)) continue;
				if (other.isTrigger || own.Any(c => c.isTrigger))
				{
					Collider mine = own.FirstOrDefault(c => c.isTrigger) ?? own.FirstOrDefault();
					EngineLoop.SendToScripts(body.gameObject, "OnTriggerEnter", other);
					if (other.Live) EngineLoop.SendToScripts(other.gameObject, "OnTriggerEnter", mine);
				}
			}
			// Only the moving body is told that it left a trigger; Unity also sends OnTriggerExit
			// to the other collider's scripts. Unity's OnTriggerStay, OnCollisionStay and
			// OnCollisionExit are never sent.
			foreach (Collider gone in body.mTouching.Where(c => !touching.Contains(c)).ToArray())
				if (gone.Live && (gone.isTrigger || own.Any(c => c.isTrigger))) EngineLoop.SendToScripts(body.gameObject, "OnTriggerExit", gone);
			body.mTouching.Clear();
			body.mTouching.UnionWith(touching);
		}

		/// <summary>How far a body may have sunk into a face and still be held by it.</summary>
		const float Skin = 0.01f;

		/// <summary>Whether the segment from start along move meets the box, at which fraction and through which face's axis
		/// (-1 when it starts deeper than Skin within the box or slides along a face, so that nothing blocks it).</summary>
		static bool SegmentHits(Bounds box, Vector3 start, Vector3 move, out float t, out int axis)
		{
			t = 0f; axis = -1;
			float tmin = 0f, tmax = 1f;
			Vector3 lo = box.min, hi = box.max;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(move[i]) < 1e-9f) { if (start[i] < lo[i] || start[i] > hi[i]) return false; continue; }
				if (move[i] > 0f ? start[i] >= hi[i] - 1e-5f : start[i] <= lo[i] + 1e-5f) return false;
				float t1 = (lo[i] - start[i]) / move[i], t2 = (hi[i] - start[i]) / move[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 >= tmin || (axis < 0 && t1 * Mathf.Abs(move[i]) > -Skin)) { tmin = Mathf.Max(tmin, t1); axis = i; }
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			t = tmin;
			return true;
		}
	}
}
