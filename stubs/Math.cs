// Stand-in for the Unity engine's math types (Mathf, Vector2, Vector3, Quaternion, Rect, Color),
// as far as the scripts in src/ and the host use them. Rotations follow the engine's convention:
// Euler(x, y, z) turns z about the forward axis, then x about the right axis, then y about up.
using System;
using System.Globalization;

namespace UnityEngine {
	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : new Vector2(0, 0); } }
		public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return Mathf.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 a = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad / 2);
			return new Quaternion(a.x, a.y, a.z, Mathf.Cos(angle * Mathf.Deg2Rad / 2));
		}

		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
				float pitch = (float)Math.Asin(Mathf.Clamp(-f.y, -1, 1));
				float yaw = (float)Math.Atan2(f.x, f.z);
				float roll = (float)Math.Atan2(r.y, u.y);
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}

		static float Degrees(float radians) {
			float d = radians / Mathf.Deg2Rad;
			return d < 0 ? d + 360 : d;
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
			Vector3 from = fromDirection.normalized, to = toDirection.normalized;
			float d = Vector3.Dot(from, to);
			if (d < -0.99999f) {
				Vector3 axis = Vector3.Cross(Vector3.right, from);
				if (axis.magnitude < 1e-3f) axis = Vector3.Cross(Vector3.up, from);
				return AngleAxis(180, axis);
			}
			Vector3 c = Vector3.Cross(from, to);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1 + d));
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			if (r.magnitude < 0.5f) return FromToRotation(Vector3.forward, f);
			Vector3 u = Vector3.Cross(f, r);
			// From the rotation matrix whose columns are right, up and forward.
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = Mathf.Sqrt(trace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				float s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				float s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
		}

		static Quaternion Normalize(Quaternion q) {
			float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public bool Contains(Vector2 p) { return p.x >= xMin && p.x <= xMax && p.y >= yMin && p.y <= yMax; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", x, y, width, height); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) {}
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
	}
}
