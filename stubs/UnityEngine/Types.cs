// Stand-in for Unity's value types and math: Vector2, Vector3, Quaternion (kept as Euler angles),
// Mathf, Random, Color and Rect.
using System;

namespace UnityEngine {

	public record struct Vector2(float x, float y) {
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}

	public record struct Quaternion(Vector3 eulerAngles) {
		public static Quaternion identity { get { return new Quaternion(Vector3.zero); } }

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			// Each Euler angle is lerped on its own, so going from 350 to 10 degrees sweeps
			// through 180. Unity's Lerp takes the shorter arc.
			return new Quaternion(Vector3.Lerp(a.eulerAngles, b.eulerAngles, t));
		}
	}

	public static class Mathf {
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>The maximum is excluded, as in Unity's int overload.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static int RandomRange(int min, int max) { return Range(min, max); }
	}

	public record struct Color(float r, float g, float b) {
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
	}

	public record struct Rect(float x, float y, float width, float height);
}
