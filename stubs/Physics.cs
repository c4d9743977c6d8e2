// Stand-in for Unity's 2D physics and camera: bodies moved by velocity and gravity, axis-aligned
// boxes, contact messages, and a push out of colliders that have no body. No rotation, bounce or
// friction. Camera projects orthographically.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;
		public float angularVelocity;
		internal Vector2? moveTo;

		public void AddTorque(float torque) {
			// Torque is added straight to angularVelocity, and Step never turns the transform by
			// it; Unity scales the torque by the body's inertia and the step time and rotates the
			// body.
			angularVelocity += torque;
		}

		public void MovePosition(Vector2 position) {
			moveTo = position;
		}

		public void MoveRotation(float angle) {
			// Sets the rotation at once, while Unity applies MoveRotation during the next physics
			// step.
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body) {
						return body;
					}
				}
				return null;
			}
		}

		internal virtual Vector2 center { get { return transform.position; } }
		internal virtual Vector2 half { get { return new Vector2(0, 0); } }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal override Vector2 center {
			get {
				Vector3 scale = transform.lossyScale;
				return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
			}
		}

		internal override Vector2 half {
			get {
				Vector3 scale = transform.lossyScale;
				return new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
			}
		}
	}

	public class Collision2D {
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step(float deltaTime) {
			foreach (Rigidbody2D body in Engine.Components<Rigidbody2D>()) {
				Vector3 position = body.transform.position;
				if (body.moveTo.HasValue) {
					position = new Vector3(body.moveTo.Value.x, body.moveTo.Value.y, position.z);
					body.moveTo = null;
				} else {
					if (!body.isKinematic) {
						body.velocity += gravity * (body.gravityScale * deltaTime);
					}
					position += (Vector3)(body.velocity * deltaTime);
				}
				body.transform.position = position;
			}

			List<Collider2D> colliders = Engine.Components<Collider2D>();
			Dictionary<Collider2D, Rigidbody2D> bodies = new Dictionary<Collider2D, Rigidbody2D>(ReferenceEqualityComparer.Instance);
			foreach (Collider2D collider in colliders) {
				bodies[collider] = collider.attachedRigidbody;
			}
			HashSet<(Collider2D, Collider2D)> current = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					Vector2 overlap = Overlap(a, b);
					if (!ReferenceEquals(bodies[a], bodies[b]) && overlap.x >= -1e-4f && overlap.y >= -1e-4f) {
						current.Add(contacts.Contains((b, a)) ? (b, a) : (a, b));
					}
				}
			}
			foreach ((Collider2D a, Collider2D b) in new List<(Collider2D, Collider2D)>(contacts)) {
				if (!current.Contains((a, b))) {
					contacts.Remove((a, b));
					Notify(a, b, "Exit");
				}
			}
			List<(Rigidbody2D, Collider2D, Collider2D)> pushes = new List<(Rigidbody2D, Collider2D, Collider2D)>();
			foreach ((Collider2D a, Collider2D b) in current) {
				if (contacts.Add((a, b))) {
					Notify(a, b, "Enter");
				}
				if (!a.isTrigger && !b.isTrigger && bodies[a] == null != (bodies[b] == null)) {
					Collider2D moving = bodies[a] ? a : b;
					Rigidbody2D body = bodies[moving];
					if (!body.isKinematic) {
						pushes.Add((body, moving, moving == a ? b : a));
					}
				}
			}
			// The widest contacts go first, so that a body crossing the seam of two grounds is lifted
			// by the one it stands on before the other can stop it.
			pushes.Sort((p, q) => Overlap(q.Item2, q.Item3).x.CompareTo(Overlap(p.Item2, p.Item3).x));
			foreach ((Rigidbody2D body, Collider2D moving, Collider2D solid) in pushes) {
				Push(body, moving, solid);
			}
		}

		// How far two boxes overlap on each axis; touching gives 0.
		static Vector2 Overlap(Collider2D a, Collider2D b) {
			Vector2 delta = a.center - b.center;
			return new Vector2(a.half.x + b.half.x - Math.Abs(delta.x), a.half.y + b.half.y - Math.Abs(delta.y));
		}

		static void Push(Rigidbody2D body, Collider2D moving, Collider2D solid) {
			if (!body || !moving || !solid) {
				return;
			}
			Vector2 overlap = Overlap(moving, solid);
			Vector2 delta = moving.center - solid.center;
			if (overlap.x <= 0 || overlap.y <= 0) {
				return;
			}
			Vector3 position = body.transform.position;
			if (overlap.x < overlap.y) {
				position.x += delta.x < 0 ? -overlap.x : overlap.x;
				body.velocity = new Vector2(0, body.velocity.y);
			} else {
				position.y += delta.y < 0 ? -overlap.y : overlap.y;
				body.velocity = new Vector2(body.velocity.x, 0);
			}
			body.transform.position = position;
		}

		// Sends the message to the scripts on both objects, and on the body's object where a
		// collider belongs to a body on a parent.
		static void Notify(Collider2D a, Collider2D b, string phase) {
			bool trigger = a.isTrigger || b.isTrigger;
			Deliver(a, b, trigger, phase);
			Deliver(b, a, trigger, phase);
		}

		static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase) {
			object argument = trigger ? other : new Collision2D { gameObject = other.gameObject };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			Engine.SendMessage(self.gameObject, message, argument);
			Rigidbody2D body = self.attachedRigidbody;
			if (body && body.gameObject != self.gameObject) {
				Engine.SendMessage(body.gameObject, message, argument);
			}
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach (Camera camera in Engine.Components<Camera>()) {
					if (camera.tag == "MainCamera") {
						return camera;
					}
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 delta = position - transform.position;
			float unitsPerPixel = orthographicSize * 2 / Screen.height;
			return new Vector3(Screen.width / 2f + delta.x / unitsPerPixel, Screen.height / 2f + delta.y / unitsPerPixel, delta.z);
		}
	}
}
