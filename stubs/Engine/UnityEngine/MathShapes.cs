// Stand-in for UnityEngine.Rect, Ray, Plane and Bounds, the engine's geometric value types.
// A plain replacement written for this project from the callers and the documented behaviour.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect : IEquatable<Rect>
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

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		public bool Equals(Rect other)
		{
			return m_XMin.Equals(other.m_XMin) && m_YMin.Equals(other.m_YMin) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
		}

		public override bool Equals(object other)
		{
			return other is Rect r && Equals(r);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(m_XMin, m_YMin, m_Width, m_Height);
		}

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(x:" + x.ToString("F2", c) + ", y:" + y.ToString("F2", c) + ", width:" + width.ToString("F2", c) + ", height:" + height.ToString("F2", c) + ")";
		}
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
			set { m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return m_Origin + m_Direction * distance;
		}

		public override string ToString()
		{
			return "Origin: " + m_Origin + ", Dir: " + m_Direction;
		}
	}

	public struct Plane
	{
		Vector3 m_Normal;
		float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		// enter: distance along the ray to the plane (negative when the plane is behind); false when
		// the ray runs parallel to the plane or the plane is behind it.
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, m_Normal);
			float toPlane = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Mathf.Approximately(along, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = toPlane / along;
			return enter > 0f;
		}

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(normal:" + m_Normal + ", distance:" + m_Distance.ToString("F1", c) + ")";
		}
	}

	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
			set { SetMinMax(value, max); }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public bool Equals(Bounds other)
		{
			return m_Center.Equals(other.m_Center) && m_Extents.Equals(other.m_Extents);
		}

		public override bool Equals(object other)
		{
			return other is Bounds b && Equals(b);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(m_Center, m_Extents);
		}

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}
