// Stand-in for the Unity engine: Mathf, vectors, quaternions, matrices, rects and colours.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Abs (float f) { return Math.Abs (f); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp (v, 0, 1); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float Repeat (float t, float length) { return t - (float)Math.Floor (t / length) * length; }
		public static float PingPong (float t, float length) { return length - Abs (Repeat (t, length * 2) - length); }

		public static float MoveTowards (float current, float target, float maxDelta)
		{
			return Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
		}

		public static float DeltaAngle (float current, float target)
		{
			float d = Repeat (target - current, 360);
			return d > 180 ? d - 360 : d;
		}

		public static float LerpAngle (float a, float b, float t) { return a + DeltaAngle (a, b) * Clamp01 (t); }

		// A critically damped spring solved exactly over one frame.
		public static float SmoothDampAngle (float current, float target, ref float velocity, float smoothTime)
		{
			target = current + DeltaAngle (current, target);
			// Unlike Unity's SmoothDampAngle, this takes no maximum speed, has no guard against
			// passing the target, and always uses Time.deltaTime.
			float omega = 2f / Max (0.0001f, smoothTime), dt = Time.deltaTime;
			float change = current - target, step = (velocity + omega * change) * dt, decay = (float)Math.Exp (-omega * dt);
			velocity = (velocity - omega * step) * decay;
			return target + (change + step) * decay;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public override string ToString () { return "(" + x.ToString ("0.#") + ", " + y.ToString ("0.#") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator * (float f, Vector3 a) { return a * f; }
		public static Vector3 operator / (Vector3 a, float f) { return new Vector3 (a.x / f, a.y / f, a.z / f); }
		internal N.Vector3 N { get { return new N.Vector3 (x, y, z); } }
		internal static Vector3 From (N.Vector3 v) { return new Vector3 (v.X, v.Y, v.Z); }
		public override string ToString () { return "(" + x.ToString ("0.0") + ", " + y.ToString ("0.0") + ", " + z.ToString ("0.0") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }
		N.Quaternion Q { get { return x == 0 && y == 0 && z == 0 && w == 0 ? N.Quaternion.Identity : new N.Quaternion (x, y, z, w); } }
		static Quaternion From (N.Quaternion q) { return new Quaternion (q.X, q.Y, q.Z, q.W); }
		const float Rad = (float)(Math.PI / 180);

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler (float x, float y, float z) { return From (N.Quaternion.CreateFromYawPitchRoll (y * Rad, x * Rad, z * Rad)); }
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }
		public static Quaternion Inverse (Quaternion q) { return From (N.Quaternion.Inverse (q.Q)); }
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) { return From (N.Quaternion.Lerp (a.Q, b.Q, Mathf.Clamp01 (t))); }
		public static Quaternion operator * (Quaternion a, Quaternion b) { return From (a.Q * b.Q); }
		public static Vector3 operator * (Quaternion q, Vector3 v) { return Vector3.From (N.Vector3.Transform (v.N, q.Q)); }

		public static Quaternion LookRotation (Vector3 f)
		{
			return Euler ((float)Math.Atan2 (-f.y, Math.Sqrt (f.x * f.x + f.z * f.z)) / Rad, (float)Math.Atan2 (f.x, f.z) / Rad, 0);
		}

		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * new Vector3 (1, 0, 0);
				float ex = (float)Math.Asin (Mathf.Clamp (-f.y, -1, 1)) / Rad;
				float ey = (float)Math.Atan2 (f.x, f.z) / Rad, ez = (float)Math.Atan2 (r.y, u.y) / Rad;
				return new Vector3 (Mathf.Repeat (ex, 360), Mathf.Repeat (ey, 360), Mathf.Repeat (ez, 360));
			}
		}
	}

	public struct Matrix4x4
	{
		internal N.Matrix4x4 m;
		public static Matrix4x4 identity { get { return new Matrix4x4 { m = N.Matrix4x4.Identity }; } }
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4 { m = N.Matrix4x4.CreateScale (s.N) * N.Matrix4x4.CreateFromQuaternion (new N.Quaternion (q.x, q.y, q.z, q.w)) * N.Matrix4x4.CreateTranslation (pos.N) };
		}
		// The turn about the screen's z axis, in degrees, that this matrix applies.
		internal float angle { get { return (float)(Math.Atan2 (m.M12, m.M11) * 180 / Math.PI); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString () { return "(" + (int)x + ", " + (int)y + ", " + (int)width + ", " + (int)height + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color green { get { return new Color (0, 1, 0, 1); } }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
	}
}
