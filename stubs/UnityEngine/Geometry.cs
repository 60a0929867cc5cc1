// Stand-in for the Unity engine (UnityEngine): Rect, Ray, Plane and Bounds.
namespace UnityEngine
{
	public struct Rect
	{
		float m_XMin;
		float m_YMin;
		float m_Width;
		float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public Rect(Vector2 position, Vector2 size)
		{
			m_XMin = position.x;
			m_YMin = position.y;
			m_Width = size.x;
			m_Height = size.y;
		}

		public Vector2 size
		{
			get { return new Vector2(m_Width, m_Height); }
		}

		public Vector2 center
		{
			get { return new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f); }
		}

		public float xMin
		{
			get { return m_XMin; }
		}

		public float yMin
		{
			get { return m_YMin; }
		}

		public float xMax
		{
			get { return m_Width + m_XMin; }
		}

		public float yMax
		{
			get { return m_Height + m_YMin; }
		}
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		// The direction is normalised, as in Unity.
		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			direction.Normalize();
			m_Direction = direction;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
		}

		public Vector3 GetPoint(float distance)
		{
			return m_Origin + m_Direction * distance;
		}
	}

	public struct Plane
	{
		Vector3 m_Normal;
		float m_Distance;

		// The plane through inPoint, facing inNormal (normalised).
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			inNormal.Normalize();
			m_Normal = inNormal;
			m_Distance = -Vector3.Dot(inNormal, inPoint);
		}

		// Distance along the ray to the plane; false (enter 0) when the ray is parallel, false (enter negative) when the plane is behind.
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Mathf.Approximately(vdot, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}

	// A box lined up with the world's axes.
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		// True when the boxes overlap or touch.
		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = m_Center - m_Extents, aMax = m_Center + m_Extents;
			Vector3 bMin = bounds.m_Center - bounds.m_Extents, bMax = bounds.m_Center + bounds.m_Extents;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}
	}
}
