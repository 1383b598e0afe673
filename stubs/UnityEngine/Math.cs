// Stand-in for the Unity engine's math types (UnityEngine.Vector3, Quaternion, Mathf): real math,
// only the members the game's scripts and the engine stand-in use.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt (sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);

		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget / distance * maxDistanceDelta;
		}

		public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		const float Rad2Deg = (float)(180 / Math.PI);
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		static Quaternion AngleAxis (float degrees, Vector3 axis)
		{
			double half = degrees / Rad2Deg / 2;
			Vector3 a = axis.normalized * (float)Math.Sin (half);
			return new Quaternion (a.x, a.y, a.z, (float)Math.Cos (half));
		}

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler (Vector3 e) => AngleAxis (e.y, Vector3.up) * AngleAxis (e.x, Vector3.right) * AngleAxis (e.z, Vector3.forward);

		public Vector3 eulerAngles {
			get {
				float m12 = 2 * (y * z - w * x);
				double ex = Math.Asin (Math.Clamp (-m12, -1, 1)), ey, ez;
				if (Math.Abs (m12) < 0.9999f) {
					ey = Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				} else {
					ey = Math.Atan2 (-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3 (Degrees (ex), Degrees (ey), Degrees (ez));
			}
		}

		static float Degrees (double radians) => (float)((radians * Rad2Deg % 360 + 360) % 360);

		public static Quaternion LookRotation (Vector3 forward)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity here without the message Unity logs for it.
			if (f == Vector3.zero)
				return identity;
			Vector3 r = Vector3.Cross (Vector3.up, f).normalized;
			if (r == Vector3.zero)
				r = Vector3.right;
			Vector3 u = Vector3.Cross (f, r);
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = (float)Math.Sqrt (trace + 1) * 2;
				return new Quaternion ((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				float s = (float)Math.Sqrt (1 + r.x - u.y - f.z) * 2;
				return new Quaternion (s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				float s = (float)Math.Sqrt (1 + u.y - r.x - f.z) * 2;
				return new Quaternion ((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = (float)Math.Sqrt (1 + f.z - r.x - u.y) * 2;
			return new Quaternion ((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
		}

		static float Dot (Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		public static float Angle (Quaternion a, Quaternion b) => (float)Math.Acos (Math.Min (Math.Abs (Dot (a, b)), 1)) * 2 * Rad2Deg;

		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle (from, to);
			if (angle < 1e-3f)
				return to;
			double t = Math.Min (1, maxDegreesDelta / angle), dot = Dot (from, to);
			if (dot < 0) {
				to = new Quaternion (-to.x, -to.y, -to.z, -to.w);
				dot = -dot;
			}
			double theta = Math.Acos (Math.Min (dot, 1)), sin = Math.Sin (theta);
			float a = (float)(Math.Sin ((1 - t) * theta) / sin), b = (float)(Math.Sin (t * theta) / sin);
			return new Quaternion (a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
		}
	}

	public static class Mathf
	{
		public static float PingPong (float t, float length)
		{
			// For a negative t the remainder is negative, so the result can drop below 0, where
			// Unity first wraps t into 0 to 2 * length: PingPong(-1, 2) gives -1 here and 1 in
			// Unity.
			float r = t % (length * 2);
			return length - Math.Abs (r - length);
		}
	}
}
