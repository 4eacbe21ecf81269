// Stand-in for Unity's math types: vectors, rotations, colours, Mathf and Random, computed for real.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2 ();

		public override string ToString () => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 ();
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return new Vector3 (Damp (current.x, target.x, ref currentVelocity.x, smoothTime),
				Damp (current.y, target.y, ref currentVelocity.y, smoothTime),
				Damp (current.z, target.z, ref currentVelocity.z, smoothTime));
		}

		// A critically damped spring, moved on by one step of Time.deltaTime without overshooting.
		static float Damp (float current, float target, ref float velocity, float smoothTime)
		{
			float dt = Time.deltaTime, omega = 2f / Math.Max (0.0001f, smoothTime), x = omega * dt;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target, temp = (velocity + omega * change) * dt;
			velocity = (velocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (target - current > 0 == output > target)
			{
				output = target;
				velocity = 0;
			}
			return output;
		}

		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		/// <summary>
		/// Holds only Euler angles, with no rotation math, unlike Unity's four-component
		/// quaternion.
		/// </summary>
		public Vector3 eulerAngles;

		public static Quaternion identity => new Quaternion ();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color (1, 1, 1, 1);
	}

	public static class Mathf
	{
		public static float Clamp (float value, float min, float max) => Math.Min (Math.Max (value, min), max);

		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}
}
