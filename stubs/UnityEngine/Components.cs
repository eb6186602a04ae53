// Stand-in for the Unity engine (not Unity): the built-in components the game uses. Physics is
// plain: a Rigidbody moves by its velocity, gravity and forces each fixed step; colliders are
// axis-aligned boxes from position and scale (rotation ignored); overlaps send OnTriggerEnter/
// Stay/Exit or OnCollisionEnter/Stay/Exit; a solid contact pushes the moving body out and
// bounces it (restitution 0.4) and slows its sliding by a tenth (friction) each fixed step
// while they touch, so a rolling ball comes to rest. Raycast tests those boxes.
// Camera mapping (orthographic-like, rotation ignored): the camera looks along +z; screen pixel
// (sx, sy) from the bottom-left maps to world (cam.x + (sx - W/2) * k, cam.y + (sy - H/2) * k)
// with k = 2 * orthographicSize / Screen.height, and screen z is the distance cam.z + z.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's rigidbodies, colliders, camera, renderers, mesh, light and audio components
	/// so game code can run without the engine. The fixed-step loop drives the static Physics.Step,
	/// which reads every active object's Rigidbody and colliders, and Camera maps screen points
	/// through Screen. ForceMode here has only Force and Acceleration; Unity also has Impulse and
	/// VelocityChange.
	/// </summary>
	public enum ForceMode { Force, Acceleration }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		[NonSerialized] internal Vector3 pendingAcceleration;
		[NonSerialized] internal bool sleeping;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			sleeping = false;
			pendingAcceleration += mode == ForceMode.Force ? force / mass : force;
		}
		public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.rigidbody;
					if (r) return r;
				}
				return null;
			}
		}

		public Bounds bounds { get { return new Bounds(transform.TransformPoint(LocalCenter), Abs(Vector3.Scale(transform.lossyScale, LocalSize))); } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * (radius * 2); } }
	}

	/// <summary>
	/// Collision carries only the other collider and the relative velocity; Unity's Collision also
	/// reports contact points.
	/// </summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		const float restitution = 0.4f;
		const float friction = 0.1f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); touching.Clear(); }

		static List<Collider> ActiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Scene.objects.ToArray())
				if (go && go.active)
					foreach (Component c in go.components)
						if (c is Collider col && col) list.Add(col);
			return list;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Scene.objects.ToArray())
			{
				Rigidbody rb = go && go.active ? go.rigidbody : null;
				if (!rb || rb.isKinematic || rb.sleeping) { if (rb) rb.pendingAcceleration = Vector3.zero; continue; }
				Vector3 v = rb.velocity + rb.pendingAcceleration * dt;
				if (rb.useGravity) v += gravity * dt;
				rb.velocity = v;
				rb.pendingAcceleration = Vector3.zero;
				go.transform.position += v * dt;
			}

			List<Collider> cols = ActiveColliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((!ra && !rb) || (ra && ra == rb)) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					bool first = !touching.Contains((a, b));
					if (!trigger) Separate(a, b, ra, rb);
					Notify(a, b, trigger, first ? "Enter" : "Stay");
				}
			foreach ((Collider, Collider) p in touching)
				if (!now.Contains(p) && p.Item1 && p.Item2) Notify(p.Item1, p.Item2, p.Item1.isTrigger || p.Item2.isTrigger, "Exit");
			touching = now;
		}

		static void Notify(Collider a, Collider b, bool trigger, string phase)
		{
			if (trigger)
			{
				Scene.Send(a.gameObject, "OnTrigger" + phase, b, true);
				Scene.Send(b.gameObject, "OnTrigger" + phase, a, true);
			}
			else
			{
				Vector3 va = a.attachedRigidbody ? a.attachedRigidbody.velocity : Vector3.zero;
				Vector3 vb = b.attachedRigidbody ? b.attachedRigidbody.velocity : Vector3.zero;
				Scene.Send(a.gameObject, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va }, true);
				Scene.Send(b.gameObject, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb }, true);
			}
		}

		// Pushes the moving body out along the axis of least overlap and bounces that velocity part.
		static void Separate(Collider a, Collider b, Rigidbody ra, Rigidbody rb)
		{
			Rigidbody mover = ra && !ra.isKinematic ? ra : rb;
			if (!mover || mover.isKinematic) return;
			Collider self = mover == ra ? a : b, other = mover == ra ? b : a;
			Bounds s = self.bounds, o = other.bounds;
			Vector3 d = s.center - o.center;
			Vector3 overlap = s.extents + o.extents - new Vector3(Math.Abs(d.x), Math.Abs(d.y), Math.Abs(d.z));
			Vector3 push = Vector3.zero, v = mover.velocity;
			// Only x and y are compared, so a contact is never pushed apart along z. Where both
			// bodies are dynamic, only one of them is moved, while Unity's solver works in all
			// three axes and moves both bodies.
			if (overlap.x <= overlap.y) { push.x = Math.Sign(d.x == 0 ? 1 : d.x) * overlap.x; if (v.x * push.x < 0) v.x = -v.x * restitution; v.y *= 1f - friction; }
			else { push.y = Math.Sign(d.y == 0 ? 1 : d.y) * overlap.y; if (v.y * push.y < 0) v.y = -v.y * restitution; v.x *= 1f - friction; }
			mover.velocity = v;
			mover.transform.position += push;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			bool hit = false;
			foreach (Collider c in ActiveColliders())
			{
				float t;
				if (HitBox(ray, c.bounds, out t) && t <= best)
				{
					best = t;
					hit = true;
					hitInfo.collider = c;
				}
			}
			return hit;
		}

		static bool HitBox(Ray r, Bounds b, out float t)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			Vector3 mn = b.min, mx = b.max;
			float[] lo = { mn.x, mn.y, mn.z }, hi = { mx.x, mx.y, mx.z };
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			t = tmin;
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public Color backgroundColor { get; set; }

		public static Camera main
		{
			// Returns the first enabled camera found, where Unity returns the first enabled camera
			// tagged MainCamera.
			get { Camera[] all = allCameras; return all.Length > 0 ? all[0] : null; }
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled) list.Add((Camera)o);
				return list.ToArray();
			}
		}

		float Scale { get { return 2f * orthographicSize / Math.Max(1, Screen.height); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Scale, c.y + (p.y - Screen.height / 2f) * Scale, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / Scale + Screen.width / 2f, (w.y - c.y) / Scale + Screen.height / 2f, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward); }

		// Unity's camera space looks down -z.
		public Matrix4x4 cameraToWorldMatrix { get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1, 1, -1)); } }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public Material sharedMaterial { get; set; }
		[NonSerialized] Material instanceMaterial;

		// As in Unity, the first read makes the renderer's own copy of the shared material; a
		// renderer given none (art the project doesn't ship) gets a blank one.
		public Material material
		{
			get
			{
				if (instanceMaterial == null)
				{
					instanceMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					sharedMaterial = instanceMaterial;
				}
				return instanceMaterial;
			}
			set { instanceMaterial = value; sharedMaterial = value; }
		}

		/// <summary>
		/// These bounds come from the transform's position and scale, not from the mesh as in
		/// Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	// A quad by default (four vertices), as the sprite code expects.
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = { new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, -0.5f, 0) };
		public Vector2[] uv { get; set; } = { new Vector2(1, 1), new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, 0) };
		public void Optimize() { }
		internal override Object CloneAsset()
		{
			Mesh m = (Mesh)base.CloneAsset();
			m.vertices = (Vector3[])vertices.Clone();
			m.uv = (Vector2[])uv.Clone();
			return m;
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public class Animation : Behaviour { }
	public class Joint : Component { }

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	// No sound is made; nothing is ever playing.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
	}
}
