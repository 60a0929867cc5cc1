// Stand-in for the Unity engine (UnityEngine): Mathf, Unity's float maths helpers.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;

		// Smallest positive float (Unity's value when flush-to-zero is off, as in .NET).
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Tan(float f)
		{
			return (float)Math.Tan(f);
		}

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int Abs(int value)
		{
			return Math.Abs(value);
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0f)
			{
				return 0f;
			}
			if (value > 1f)
			{
				return 1f;
			}
			return value;
		}

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		// Rounds to the nearest integer, halves to the even one (System.Math.Round, as Unity does).
		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		// True when a and b differ by less than a millionth of the larger of them (or by a few float.Epsilon near 0).
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(0.000001f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}

		// Loops t into [0, length].
		public static float Repeat(float t, float length)
		{
			return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
		}

		// Shortest signed difference in degrees from current to target, in (-180, 180].
		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if (delta > 180f)
			{
				delta -= 360f;
			}
			return delta;
		}
	}
}
