// Stands in for the Unity engine's maths: vectors, rotations (left-handed, y up, degrees), Mathf and Random.
using System;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(new N.Vector3(a.x, a.y, a.z), new N.Vector3(b.x, b.y, b.z));
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	// The turns compose as the engine's do: (a * b) * v is a * (b * v).
	public struct Quaternion {
		const float Rad = MathF.PI / 180;
		N.Quaternion q;

		public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

		// Turns about z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad) };

		public static Quaternion Inverse(Quaternion a) => new Quaternion { q = N.Quaternion.Inverse(a.q) };

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };

		public static Vector3 operator *(Quaternion a, Vector3 v) {
			var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
			return new Vector3(r.X, r.Y, r.Z);
		}

		// The angles that Euler takes, each in 0..360; straight up or down puts all the turn on y.
		public Vector3 eulerAngles {
			get {
				double x = q.X, y = q.Y, z = q.Z, w = q.W, sx = 2 * (w * x - y * z), ax, ay, az = 0;
				if (Math.Abs(sx) > 0.999999) {
					ax = Math.Sign(sx) * Math.PI / 2;
					ay = Math.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
				} else {
					ax = Math.Asin(sx);
					ay = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					az = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
			}
		}

		static float Degrees(double radians) => (float)((radians * 180 / Math.PI % 360 + 360) % 360);
	}

	public record struct Rect(float x, float y, float width, float height);

	public static class Mathf {
		public static float Sin(float f) => MathF.Sin(f);
		public static float Cos(float f) => MathF.Cos(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Round(float f) => MathF.Round(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		// The exact critically damped spring toward target over one frame, its rate set by smoothTime.
		public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime) {
			float rate = 2 / smoothTime, offset = current - target, t = (velocity + rate * offset) * Time.deltaTime;
			float decay = MathF.Exp(-rate * Time.deltaTime);
			velocity = (velocity - rate * t) * decay;
			return target + (offset + t) * decay;
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
