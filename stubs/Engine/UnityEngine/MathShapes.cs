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

		public Rect(Vector2 position, Vector2 size)
		{
			m_XMin = position.x;
			m_YMin = position.y;
			m_Width = size.x;
			m_Height = size.y;
		}

		public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
		{
			return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		}

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		public Vector2 position
		{
			get { return new Vector2(m_XMin, m_YMin); }
			set { m_XMin = value.x; m_YMin = value.y; }
		}

		public Vector2 size
		{
			get { return new Vector2(m_Width, m_Height); }
			set { m_Width = value.x; m_Height = value.y; }
		}

		public Vector2 center
		{
			get { return new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f); }
			set { m_XMin = value.x - m_Width / 2f; m_YMin = value.y - m_Height / 2f; }
		}

		public Vector2 min
		{
			get { return new Vector2(xMin, yMin); }
			set { xMin = value.x; yMin = value.y; }
		}

		public Vector2 max
		{
			get { return new Vector2(xMax, yMax); }
			set { xMax = value.x; yMax = value.y; }
		}

		public float xMin
		{
			get { return Mathf.Min(m_XMin, m_XMin + m_Width); }
			set { float oldMax = xMax; m_XMin = value; m_Width = oldMax - m_XMin; }
		}

		public float yMin
		{
			get { return Mathf.Min(m_YMin, m_YMin + m_Height); }
			set { float oldMax = yMax; m_YMin = value; m_Height = oldMax - m_YMin; }
		}

		public float xMax
		{
			get { return Mathf.Max(m_XMin, m_XMin + m_Width); }
			set { m_Width = value - m_XMin; }
		}

		public float yMax
		{
			get { return Mathf.Max(m_YMin, m_YMin + m_Height); }
			set { m_Height = value - m_YMin; }
		}

		public void Set(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return Contains(new Vector2(point.x, point.y));
		}

		public bool Overlaps(Rect other)
		{
			return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
		}

		public static bool operator ==(Rect a, Rect b)
		{
			return a.m_XMin == b.m_XMin && a.m_YMin == b.m_YMin && a.m_Width == b.m_Width && a.m_Height == b.m_Height;
		}

		public static bool operator !=(Rect a, Rect b)
		{
			return !(a == b);
		}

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

		public Plane(Vector3 inNormal, float d)
		{
			m_Normal = inNormal.normalized;
			m_Distance = d;
		}

		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			m_Normal = Vector3.Cross(b - a, c - a).normalized;
			m_Distance = -Vector3.Dot(m_Normal, a);
		}

		public Vector3 normal
		{
			get { return m_Normal; }
			set { m_Normal = value; }
		}

		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}

		public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		public float GetDistanceToPoint(Vector3 point)
		{
			return Vector3.Dot(m_Normal, point) + m_Distance;
		}

		public bool GetSide(Vector3 point)
		{
			return GetDistanceToPoint(point) > 0f;
		}

		public bool SameSide(Vector3 a, Vector3 b)
		{
			return GetSide(a) == GetSide(b);
		}

		public Vector3 ClosestPointOnPlane(Vector3 point)
		{
			return point - m_Normal * GetDistanceToPoint(point);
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

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Extents * 2f; }
			set { m_Extents = value * 0.5f; }
		}

		public Vector3 extents
		{
			get { return m_Extents; }
			set { m_Extents = value; }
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

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		public void Expand(float amount)
		{
			m_Extents += new Vector3(amount, amount, amount) * 0.5f;
		}

		public void Expand(Vector3 amount)
		{
			m_Extents += amount * 0.5f;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			return Vector3.Min(Vector3.Max(point, min), max);
		}

		public float SqrDistance(Vector3 point)
		{
			return (ClosestPoint(point) - point).sqrMagnitude;
		}

		public static bool operator ==(Bounds a, Bounds b)
		{
			return a.m_Center == b.m_Center && a.m_Extents == b.m_Extents;
		}

		public static bool operator !=(Bounds a, Bounds b)
		{
			return !(a == b);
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
