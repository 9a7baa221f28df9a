// Stand-in for the Unity engine's physics and camera, kept simple: colliders are spheres about
// their object, bodies move by their velocity under gravity and rest on a flat terrain, contacts
// send OnCollisionEnter, and the camera is a perspective one with a 60 degree field of view.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Only Force and Impulse exist in this stub; Unity's ForceMode also has Acceleration and
	/// VelocityChange.
	/// </summary>
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		internal bool grounded;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);
		}

		/// <summary>Falls off to nothing at radius; the upwards modifier lowers the centre of the blast.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0) {
			float distance = Vector3.Distance(transform.position, explosionPosition);
			if (explosionRadius > 0 && distance > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
			Vector3 centre = explosionPosition - Vector3.up * upwardsModifier;
			AddForce((transform.position - centre).normalized * explosionForce * falloff);
		}
	}

	public class Collider : Component {
		/// <summary>
		/// Unity's base Collider has no radius; only SphereCollider does. Here every collider is a
		/// sphere of this radius about its object.
		/// </summary>
		public float radius = 0.5f;
	}

	public class CharacterController : Component {
		/// <summary>
		/// Moves by the whole motion with no collision, unlike Unity's CharacterController, which
		/// stops at colliders and slides along them.
		/// </summary>
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class Collision {
		public Rigidbody rigidbody;
		public GameObject gameObject;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<KeyValuePair<Rigidbody, Rigidbody>> contacts = new HashSet<KeyValuePair<Rigidbody, Rigidbody>>();

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Engine.Live<Collider>().FindAll(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
		}

		/// <summary>The nearest collider or terrain on the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			Terrain terrain = Terrain.activeTerrain;
			if (terrain && ray.direction.y < 0) best = (terrain.GetPosition().y - ray.origin.y) / ray.direction.y;
			float distance;
			Collider c = Pick(ray, out distance);
			if (c && distance < best) {
				best = distance;
				hitInfo.collider = c;
			}
			if (float.IsPositiveInfinity(best) || best < 0) return false;
			hitInfo.point = ray.origin + ray.direction * best;
			return true;
		}

		/// <summary>The nearest collider on the ray; one that holds the ray's origin is not hit.</summary>
		internal static Collider Pick(Ray ray, out float distance) {
			Collider nearest = null;
			distance = float.PositiveInfinity;
			foreach (Collider c in Engine.Live<Collider>()) {
				Vector3 oc = ray.origin - c.transform.position;
				float b = Vector3.Dot(oc, ray.direction);
				float disc = b * b - (Vector3.Dot(oc, oc) - c.radius * c.radius);
				if (disc < 0) continue;
				float t = -b - Mathf.Sqrt(disc);
				if (t >= 0 && t < distance) {
					distance = t;
					nearest = c;
				}
			}
			return nearest;
		}

		internal static void Step() {
			float dt = Time.deltaTime;
			Terrain terrain = Terrain.activeTerrain;
			List<Rigidbody> bodies = Engine.Live<Rigidbody>();
			Collider[] colliders = bodies.ConvertAll(b => b.GetComponent<Collider>()).ToArray();
			for (int i = 0; i < bodies.Count; i++) {
				Rigidbody b = bodies[i];
				Collider c = colliders[i];
				if (b.useGravity) b.velocity += gravity * dt;
				Vector3 p = b.transform.position + b.velocity * dt;
				if (terrain) {
					float floor = terrain.GetPosition().y + terrain.SampleHeight(p) + (c ? c.radius : 0);
					bool landed = p.y <= floor;
					if (landed) {
						p.y = floor;
						if (b.velocity.y < 0) b.velocity.y = 0;
					}
					b.transform.position = p;
					if (landed && !b.grounded) b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = terrain.gameObject });
					b.grounded = landed;
				}
				else b.transform.position = p;
			}
			HashSet<KeyValuePair<Rigidbody, Rigidbody>> touching = new HashSet<KeyValuePair<Rigidbody, Rigidbody>>();
			for (int i = 0; i < bodies.Count; i++) {
				Collider ci = colliders[i];
				if (!ci) continue;
				for (int j = i + 1; j < bodies.Count; j++) {
					Collider cj = colliders[j];
					if (!cj || Vector3.Distance(ci.transform.position, cj.transform.position) > ci.radius + cj.radius) continue;
					KeyValuePair<Rigidbody, Rigidbody> pair = new KeyValuePair<Rigidbody, Rigidbody>(bodies[i], bodies[j]);
					touching.Add(pair);
					if (contacts.Contains(pair)) continue;
					bodies[i].gameObject.SendMessage("OnCollisionEnter", new Collision { rigidbody = bodies[j], gameObject = bodies[j].gameObject });
					bodies[j].gameObject.SendMessage("OnCollisionEnter", new Collision { rigidbody = bodies[i], gameObject = bodies[i].gameObject });
				}
			}
			contacts = touching;
		}
	}

	/// <summary>Flat at its position.</summary>
	public class Terrain : Component {
		public static Terrain activeTerrain { get { List<Terrain> all = Engine.Live<Terrain>(); return all.Count > 0 ? all[0] : null; } }
		/// <summary>
		/// Always 0 in this stub, whereas Unity samples the terrain's heightmap at that point.
		/// </summary>
		public float SampleHeight(Vector3 worldPosition) { return 0; }
		public Vector3 GetPosition() { return transform.position; }
	}

	public class Camera : Component {
		public float fieldOfView = 60;

		/// <summary>The live camera tagged MainCamera.</summary>
		public static Camera main {
			get { return Engine.Live<Camera>().Find(c => c.gameObject.CompareTag("MainCamera")); }
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
