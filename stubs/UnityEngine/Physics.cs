// Stand-in for the Unity engine: plain physics with no simulation. Rays test box colliders; bodies
// move only where the host puts them.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass, force;
		public float angularDrag;
		public void AddForce (float x, float y, float z) { force += new Vector3 (x, y, z); }
		public void AddRelativeForce (float x, float y, float z) { force += transform.TransformDirection (x, y, z); }
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class Collision
	{
		public Collider collider { get; set; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator LayerMask (int v) { return new LayerMask { value = v }; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		// The nearest active box collider the ray enters within maxDistance; boxes holding the origin
		// are passed over.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = -1)
		{
			hit = new RaycastHit ();
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			foreach (GameObject g in Engine.objects.ToArray ()) {
				if (g.destroyed || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0)
					continue;
				foreach (Component c in g.components) {
					BoxCollider box = c as BoxCollider;
					if (box == null)
						continue;
					float d = Enter (box, origin, dir);
					if (d > 0 && d <= best) {
						best = d;
						hit = new RaycastHit { collider = box, point = origin + dir * d, distance = d };
					}
				}
			}
			return hit.collider != null;
		}

		// Distance along dir at which the ray enters the box, or -1.
		static float Enter (BoxCollider box, Vector3 origin, Vector3 dir)
		{
			Vector3 o = box.transform.InverseTransformPoint (origin) - box.center, d = box.transform.InverseTransformVector (dir);
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (dd [i]) < 1e-7f) {
					if (Math.Abs (oo [i]) > half [i])
						return -1;
					continue;
				}
				float a = (-half [i] - oo [i]) / dd [i], b = (half [i] - oo [i]) / dd [i];
				near = Math.Max (near, Math.Min (a, b));
				far = Math.Min (far, Math.Max (a, b));
			}
			return near > 0 && near <= far ? near : -1;
		}
	}

	public struct JointSpring
	{
		public float spring, damper;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, motorTorque, brakeTorque, steerAngle, suspensionDistance = 0.3f, mass = 1;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;

		Rigidbody body {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody> () != null)
						return t.GetComponent<Rigidbody> ();
				return null;
			}
		}

		// The body's forward speed over the wheel's circumference, in turns a minute.
		public float rpm {
			get {
				Rigidbody b = body;
				return b == null ? 0 : Vector3.Dot (b.velocity, b.transform.forward) / (2 * (float)Math.PI * radius) * 60;
			}
		}

		// True where a collider lies within radius plus suspension travel below the wheel.
		public bool GetGroundHit (out WheelHit hit)
		{
			RaycastHit ray;
			bool found = Physics.Raycast (transform.position, -Vector3.up, out ray, radius + suspensionDistance);
			hit = new WheelHit { point = ray.point };
			return found;
		}
	}
}
