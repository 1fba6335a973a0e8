// Stand-in for UnityEngine.Matrix4x4 (column-major, column vectors, as Unity).
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		[InlineArray(16)]
		struct Elements
		{
			float m_E;
		}

		Elements m_M;

		public float this[int row, int column]
		{
			get => m_M[row + column * 4];
			set => m_M[row + column * 4] = value;
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 l_X = q * Vector3.right * s.x, l_Y = q * Vector3.up * s.y, l_Z = q * Vector3.forward * s.z;
			Matrix4x4 l_M = new Matrix4x4();
			l_M[0, 0] = l_X.x; l_M[1, 0] = l_X.y; l_M[2, 0] = l_X.z;
			l_M[0, 1] = l_Y.x; l_M[1, 1] = l_Y.y; l_M[2, 1] = l_Y.z;
			l_M[0, 2] = l_Z.x; l_M[1, 2] = l_Z.y; l_M[2, 2] = l_Z.z;
			l_M[0, 3] = pos.x; l_M[1, 3] = pos.y; l_M[2, 3] = pos.z;
			l_M[3, 3] = 1f;
			return l_M;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 l_M = new Matrix4x4();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					l_M[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
			return l_M;
		}

		public Vector3 MultiplyPoint3x4(Vector3 p) => MultiplyVector(p) + new Vector3(this[0, 3], this[1, 3], this[2, 3]);

		public Vector3 MultiplyVector(Vector3 v) => new Vector3(
			this[0, 0] * v.x + this[0, 1] * v.y + this[0, 2] * v.z,
			this[1, 0] * v.x + this[1, 1] * v.y + this[1, 2] * v.z,
			this[2, 0] * v.x + this[2, 1] * v.y + this[2, 2] * v.z);

		public Matrix4x4 inverse
		{
			get
			{
				// Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero, as in Unity.
				double[,] l_A = new double[4, 8];
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++)
						l_A[r, c] = this[r, c];
					l_A[r, r + 4] = 1.0;
				}
				for (int c = 0; c < 4; c++)
				{
					int l_Pivot = c;
					for (int r = c + 1; r < 4; r++)
						if (Math.Abs(l_A[r, c]) > Math.Abs(l_A[l_Pivot, c]))
							l_Pivot = r;
					if (Math.Abs(l_A[l_Pivot, c]) < 1e-12)
						return new Matrix4x4();
					for (int k = 0; k < 8; k++)
						(l_A[c, k], l_A[l_Pivot, k]) = (l_A[l_Pivot, k], l_A[c, k]);
					double l_D = l_A[c, c];
					for (int k = 0; k < 8; k++)
						l_A[c, k] /= l_D;
					for (int r = 0; r < 4; r++)
					{
						if (r == c)
							continue;
						double l_F = l_A[r, c];
						for (int k = 0; k < 8; k++)
							l_A[r, k] -= l_F * l_A[c, k];
					}
				}
				Matrix4x4 l_M = new Matrix4x4();
				for (int r = 0; r < 4; r++)
					for (int c = 0; c < 4; c++)
						l_M[r, c] = (float)l_A[r, c + 4];
				return l_M;
			}
		}
	}
}
