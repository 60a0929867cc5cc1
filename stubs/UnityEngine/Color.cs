// Stand-in for the Unity engine (UnityEngine): Color (floats 0..1) and Color32 (bytes 0..255).
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public static Color black
		{
			get { return new Color(0f, 0f, 0f, 1f); }
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static Color grey
		{
			get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
		}

		public static Color blue
		{
			get { return new Color(0f, 0f, 1f, 1f); }
		}

		// Arithmetic works on all four channels, alpha included, without clamping (as in Unity).
		public static Color operator +(Color a, Color b)
		{
			return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
		}

		public static Color operator *(Color a, float b)
		{
			return new Color(a.r * b, a.g * b, a.b * b, a.a * b);
		}

		// Unity compares colours as Vector4s: equal when the squared distance is below 1e-10.
		public static bool operator ==(Color lhs, Color rhs)
		{
			float dr = lhs.r - rhs.r;
			float dg = lhs.g - rhs.g;
			float db = lhs.b - rhs.b;
			float da = lhs.a - rhs.a;
			return dr * dr + dg * dg + db * db + da * da < 0.00001f * 0.00001f;
		}

		public static bool operator !=(Color lhs, Color rhs)
		{
			return !(lhs == rhs);
		}

		// Equals is exact, as in Unity (only == is approximate).
		public override bool Equals(object other)
		{
			if (!(other is Color))
			{
				return false;
			}
			Color c = (Color)other;
			return r == c.r && g == c.g && b == c.b && a == c.a;
		}

		public override int GetHashCode()
		{
			return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		}

		// Unity's format, "RGBA(1.000, 0.500, 0.000, 1.000)".
		public override string ToString()
		{
			return "RGBA(" + Format(r) + ", " + Format(g) + ", " + Format(b) + ", " + Format(a) + ")";
		}

		static string Format(float f)
		{
			return f.ToString("F3", CultureInfo.InvariantCulture);
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}
}
