// Stand-in for UnityEngine.Matrix4x4, the engine's 4x4 transform matrix (column vectors, [row, column]).
// A plain replacement written for this project from the callers and the documented behaviour.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Transform matrix stored as sixteen float fields whose digits give row then column. The
	/// single indexer walks down columns, and TRS scales each rotation column by s and puts pos in
	/// the last column. Inverse row-reduces a double copy and gives the zero matrix once a pivot
	/// falls under 1e-12.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		// Column-major index, as the engine stores it: index = row + column * 4.
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public float this[int row, int column]
		{
			get
			{
				return this[row + column * 4];
			}
			set
			{
				this[row + column * 4] = value;
			}
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 r = Rotate(q);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = r.m00 * s.x; m.m01 = r.m01 * s.y; m.m02 = r.m02 * s.z; m.m03 = pos.x;
			m.m10 = r.m10 * s.x; m.m11 = r.m11 * s.y; m.m12 = r.m12 * s.z; m.m13 = pos.y;
			m.m20 = r.m20 * s.x; m.m21 = r.m21 * s.y; m.m22 = r.m22 * s.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		public static Matrix4x4 Rotate(Quaternion q)
		{
			float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
			float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
			float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = 1f - 2f * (yy + zz); m.m01 = 2f * (xy - wz); m.m02 = 2f * (xz + wy);
			m.m10 = 2f * (xy + wz); m.m11 = 1f - 2f * (xx + zz); m.m12 = 2f * (yz - wx);
			m.m20 = 2f * (xz - wy); m.m21 = 2f * (yz + wx); m.m22 = 1f - 2f * (xx + yy);
			m.m33 = 1f;
			return m;
		}

		public Matrix4x4 inverse { get { return Inverse(this); } }

		// General inverse by Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero.
		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			double[] inv = new double[16];
			double det = DeterminantAndInverse(m.ToArray(), inv);
			Matrix4x4 result = new Matrix4x4();
			if (det == 0.0)
			{
				return result;
			}
			for (int i = 0; i < 16; i++)
			{
				result[i / 4, i % 4] = (float)inv[i];
			}
			return result;
		}

		// Row-major copy: a[row * 4 + column].
		float[] ToArray()
		{
			float[] a = new float[16];
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					a[r * 4 + c] = this[r, c];
				}
			}
			return a;
		}

		static double DeterminantAndInverse(float[] source, double[] inverse)
		{
			double[,] a = new double[4, 8];
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					a[r, c] = source[r * 4 + c];
				}
				a[r, 4 + r] = 1.0;
			}
			double det = 1.0;
			for (int col = 0; col < 4; col++)
			{
				int pivot = col;
				for (int r = col + 1; r < 4; r++)
				{
					if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
					{
						pivot = r;
					}
				}
				if (Math.Abs(a[pivot, col]) < 1e-12)
				{
					return 0.0;
				}
				if (pivot != col)
				{
					for (int c = 0; c < 8; c++)
					{
						double tmp = a[col, c];
						a[col, c] = a[pivot, c];
						a[pivot, c] = tmp;
					}
					det = -det;
				}
				double p = a[col, col];
				det *= p;
				for (int c = 0; c < 8; c++)
				{
					a[col, c] /= p;
				}
				for (int r = 0; r < 4; r++)
				{
					if (r == col)
					{
						continue;
					}
					double f = a[r, col];
					if (f == 0.0)
					{
						continue;
					}
					for (int c = 0; c < 8; c++)
					{
						a[r, c] -= f * a[col, c];
					}
				}
			}
			if (inverse != null)
			{
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++)
					{
						inverse[r * 4 + c] = a[r, 4 + c];
					}
				}
			}
			return det;
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
				}
			}
			return m;
		}
	}
}
