// Stands in for the Unity engine: vectors, colours, Mathf and Random, with the members that the
// game's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0f, 0f);
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator *(Vector3 vector, float factor) => new Vector3(vector.x * factor, vector.y * factor, vector.z * factor);
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);

		public static Color operator *(Color color, float factor) => new Color(color.r * factor, color.g * factor, color.b * factor, color.a * factor);
	}

	public static class Mathf
	{
		/// <summary>
		/// Goes from 0 up to length and back down again as t grows.
		/// </summary>
		public static float PingPong(float t, float length)
		{
			float l_position = t % (length * 2f);
			if (l_position < 0f)
			{
				l_position += length * 2f;
			}
			return length - Math.Abs(l_position - length);
		}

		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

		/// <summary>
		/// Lerp along the shorter way round the circle.
		/// </summary>
		public static float LerpAngle(float a, float b, float t)
		{
			float l_delta = ((b - a) % 360f + 360f) % 360f;
			if (l_delta > 180f)
			{
				l_delta -= 360f;
			}
			return a + l_delta * Math.Clamp(t, 0f, 1f);
		}
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static void InitState(int seed)
		{
			s_random = new System.Random(seed);
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)s_random.NextDouble() * (maxInclusive - minInclusive);
		}
	}
}
