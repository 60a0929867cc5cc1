// Stand-in for the Unity engine (UnityEngine): Quaternion rotations, with Unity's conventions (left-handed, Euler order Z, X, Y).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		const float kEpsilon = 0.000001f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		// Euler angles in degrees, each in [0, 360) give or take Unity's snapping of values within 0.0057 degrees of 0 or 360.
		public Vector3 eulerAngles
		{
			get { return MakePositive(ToEulerRad(this) * Mathf.Rad2Deg); }
			set { this = FromEulerRad(value * Mathf.Deg2Rad); }
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		// Rotates the point by the rotation.
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f;
			float y2 = rotation.y * 2f;
			float z2 = rotation.z * 2f;
			float xx = rotation.x * x2;
			float yy = rotation.y * y2;
			float zz = rotation.z * z2;
			float xy = rotation.x * y2;
			float xz = rotation.x * z2;
			float yz = rotation.y * z2;
			float wx = rotation.w * x2;
			float wy = rotation.w * y2;
			float wz = rotation.w * z2;

			Vector3 res;
			res.x = (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
			res.y = (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z;
			res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z;
			return res;
		}

		// Unity treats two rotations as equal when their dot product is within 1e-6 of 1.
		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return IsEqualUsingDot(Dot(lhs, rhs));
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		// The angle in degrees between two rotations.
		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return IsEqualUsingDot(dot) ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		// Rotation of z degrees around the z axis, then x degrees around the x axis, then y degrees around the y axis.
		public static Quaternion Euler(float x, float y, float z)
		{
			return FromEulerRad(new Vector3(x, y, z) * Mathf.Deg2Rad);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return FromEulerRad(euler * Mathf.Deg2Rad);
		}

		// Rotation of angle degrees around axis (identity when the axis is too short).
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag <= 0.000001f)
			{
				return identity;
			}
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin(half) / mag;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		// Conjugate, which is the inverse of a unit quaternion (Unity does the same).
		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		// Rotation whose z axis points along forward and whose y axis is as close to upwards as possible.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float mag = forward.magnitude;
			if (mag < Vector3Epsilon)
			{
				// Unity logs "Look rotation viewing vector is zero" and returns identity.
				return identity;
			}
			Vector3 zAxis = forward / mag;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			float xMag = xAxis.magnitude;
			if (xMag < Vector3Epsilon)
			{
				// forward is parallel to upwards: Unity falls back to the shortest rotation from the z axis to forward.
				return FromToZAxis(zAxis);
			}
			xAxis = xAxis / xMag;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			return FromBasis(xAxis, yAxis, zAxis);
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
			{
				return false;
			}
			Quaternion q = (Quaternion)other;
			return x == q.x && y == q.y && z == q.z && w == q.w;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		// Unity's Vector3f::epsilon, used by its native look-rotation code.
		const float Vector3Epsilon = 0.00001f;

		static bool IsEqualUsingDot(float dot)
		{
			return dot > 1f - kEpsilon;
		}

		// Unity's EulerToQuaternion: q = qY * qX * qZ (angles in radians).
		static Quaternion FromEulerRad(Vector3 euler)
		{
			float cx = (float)Math.Cos(euler.x * 0.5f);
			float sx = (float)Math.Sin(euler.x * 0.5f);
			float cy = (float)Math.Cos(euler.y * 0.5f);
			float sy = (float)Math.Sin(euler.y * 0.5f);
			float cz = (float)Math.Cos(euler.z * 0.5f);
			float sz = (float)Math.Sin(euler.z * 0.5f);
			Quaternion qx = new Quaternion(sx, 0f, 0f, cx);
			Quaternion qy = new Quaternion(0f, sy, 0f, cy);
			Quaternion qz = new Quaternion(0f, 0f, sz, cz);
			return (qy * qx) * qz;
		}

		// Unity's QuaternionToEuler: through the rotation matrix, order Z, X, Y, radians.
		static Vector3 ToEulerRad(Quaternion q)
		{
			// the rotation matrix's columns: the turned axes
			Vector3 right = q * new Vector3(1f, 0f, 0f), up = q * new Vector3(0f, 1f, 0f), forward = q * new Vector3(0f, 0f, 1f);
			float m00 = right.x, m10 = right.y, m01 = up.x, m11 = up.y, m02 = forward.x, m12 = forward.y, m22 = forward.z;

			// Away from the poles (|x| below about 89.9 degrees) the angles are read off the matrix;
			// at the poles only y - z or y + z is defined, so z is set to 0 (Unity's singularity cut-off 0.499999 on m12 / 2).
			Vector3 v;
			if (m12 < 0.999998f)
			{
				if (m12 > -0.999998f)
				{
					v.x = (float)Math.Asin(-m12);
					v.y = (float)Math.Atan2(m02, m22);
					v.z = (float)Math.Atan2(m10, m11);
				}
				else
				{
					v.x = (float)Math.PI * 0.5f;
					v.y = (float)Math.Atan2(m01, m00);
					v.z = 0f;
				}
			}
			else
			{
				v.x = -(float)Math.PI * 0.5f;
				v.y = (float)Math.Atan2(-m01, m00);
				v.z = 0f;
			}
			return v;
		}

		// Unity's Internal_MakePositive: brings each angle (degrees) into [0, 360), snapping values near the ends.
		static Vector3 MakePositive(Vector3 euler)
		{
			float negativeFlip = -0.0001f * Mathf.Rad2Deg;
			float positiveFlip = 360f + negativeFlip;
			euler.x = MakePositive(euler.x, negativeFlip, positiveFlip);
			euler.y = MakePositive(euler.y, negativeFlip, positiveFlip);
			euler.z = MakePositive(euler.z, negativeFlip, positiveFlip);
			return euler;
		}

		static float MakePositive(float angle, float negativeFlip, float positiveFlip)
		{
			if (angle < negativeFlip)
			{
				return angle + 360f;
			}
			if (angle > positiveFlip)
			{
				return angle - 360f;
			}
			return angle;
		}

		// Unity's MatrixToQuaternion for the rotation whose columns are xAxis, yAxis and zAxis.
		static Quaternion FromBasis(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
		{
			float[,] m =
			{
				{ xAxis.x, yAxis.x, zAxis.x },
				{ xAxis.y, yAxis.y, zAxis.y },
				{ xAxis.z, yAxis.z, zAxis.z },
			};
			float[] q = new float[3];
			float w;
			float trace = m[0, 0] + m[1, 1] + m[2, 2];
			if (trace > 0f)
			{
				float root = (float)Math.Sqrt(trace + 1f);
				w = 0.5f * root;
				root = 0.5f / root;
				q[0] = (m[2, 1] - m[1, 2]) * root;
				q[1] = (m[0, 2] - m[2, 0]) * root;
				q[2] = (m[1, 0] - m[0, 1]) * root;
			}
			else
			{
				int i = 0;
				if (m[1, 1] > m[0, 0])
				{
					i = 1;
				}
				if (m[2, 2] > m[i, i])
				{
					i = 2;
				}
				int j = (i + 1) % 3;
				int k = (j + 1) % 3;
				float root = (float)Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
				q[i] = 0.5f * root;
				root = 0.5f / root;
				w = (m[k, j] - m[j, k]) * root;
				q[j] = (m[j, i] + m[i, j]) * root;
				q[k] = (m[k, i] + m[i, k]) * root;
			}
			return Normalized(new Quaternion(q[0], q[1], q[2], w));
		}

		// Shortest rotation taking the z axis onto the unit vector to (Unity's fallback in LookRotation).
		static Quaternion FromToZAxis(Vector3 to)
		{
			if (to.z < -1f + kEpsilon)
			{
				// Opposite directions: Unity's from-to matrix turns half a circle around the x axis.
				return new Quaternion(1f, 0f, 0f, 0f);
			}
			// Axis is Cross(forward, to), and w = 1 + Dot(forward, to), then normalised.
			return Normalized(new Quaternion(-to.y, to.x, 0f, 1f + to.z));
		}

		static Quaternion Normalized(Quaternion q)
		{
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}
	}
}
