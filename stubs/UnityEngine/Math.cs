// Stand-in of the engine's value types: Vector2, Vector3, Quaternion, Rect and Color, with the
// operators and members the scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float iX, float iY) { x = iX; y = iY; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator +(Vector2 iA, Vector2 iB) { return new Vector2(iA.x + iB.x, iA.y + iB.y); }
		public static Vector2 operator -(Vector2 iA, Vector2 iB) { return new Vector2(iA.x - iB.x, iA.y - iB.y); }
		public static Vector2 operator *(Vector2 iA, float iB) { return new Vector2(iA.x * iB, iA.y * iB); }
		/// <summary>
		/// Compares exactly, whereas the engine's Vector2 equality also holds for vectors that are
		/// only approximately equal.
		/// </summary>
		public static bool operator ==(Vector2 iA, Vector2 iB) { return iA.x == iB.x && iA.y == iB.y; }
		public static bool operator !=(Vector2 iA, Vector2 iB) { return !(iA == iB); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float iX, float iY, float iZ) { x = iX; y = iY; z = iZ; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		/// <summary>
		/// A zero vector gives NaN components here, whereas the engine's normalized returns the
		/// zero vector for very small magnitudes.
		/// </summary>
		public Vector3 normalized { get { return this * (1 / magnitude); } }
		public static Vector3 operator +(Vector3 iA, Vector3 iB) { return new Vector3(iA.x + iB.x, iA.y + iB.y, iA.z + iB.z); }
		public static Vector3 operator -(Vector3 iA, Vector3 iB) { return new Vector3(iA.x - iB.x, iA.y - iB.y, iA.z - iB.z); }
		public static Vector3 operator *(Vector3 iA, float iB) { return new Vector3(iA.x * iB, iA.y * iB, iA.z * iB); }
		public static implicit operator Vector3(Vector2 iV) { return new Vector3(iV.x, iV.y, 0); }
		public static implicit operator Vector2(Vector3 iV) { return new Vector2(iV.x, iV.y); }
		public static float Distance(Vector3 iA, Vector3 iB) { return (iA - iB).magnitude; }
		public static float Dot(Vector3 iA, Vector3 iB) { return iA.x * iB.x + iA.y * iB.y + iA.z * iB.z; }
		public static Vector3 Cross(Vector3 iA, Vector3 iB) { return new Vector3(iA.y * iB.z - iA.z * iB.y, iA.z * iB.x - iA.x * iB.z, iA.x * iB.y - iA.y * iB.x); }
		public static Vector3 Scale(Vector3 iA, Vector3 iB) { return new Vector3(iA.x * iB.x, iA.y * iB.y, iA.z * iB.z); }
		internal static Vector3 Divide(Vector3 iA, Vector3 iB) { return new Vector3(iA.x / iB.x, iA.y / iB.y, iA.z / iB.z); }
		public override string ToString() { return "(" + x.ToString("0.###") + ", " + y.ToString("0.###") + ", " + z.ToString("0.###") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float iX, float iY, float iZ, float iW) { x = iX; y = iY; z = iZ; w = iW; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion Inverse(Quaternion iQ) { return new Quaternion(-iQ.x, -iQ.y, -iQ.z, iQ.w); }

		public static Quaternion operator *(Quaternion iA, Quaternion iB)
		{
			return new Quaternion(
				iA.w * iB.x + iA.x * iB.w + iA.y * iB.z - iA.z * iB.y,
				iA.w * iB.y - iA.x * iB.z + iA.y * iB.w + iA.z * iB.x,
				iA.w * iB.z + iA.x * iB.y - iA.y * iB.x + iA.z * iB.w,
				iA.w * iB.w - iA.x * iB.x - iA.y * iB.y - iA.z * iB.z);
		}

		public static Vector3 operator *(Quaternion iQ, Vector3 iV)
		{
			Vector3 l_Axis = new Vector3(iQ.x, iQ.y, iQ.z);
			Vector3 l_T = Vector3.Cross(l_Axis, iV) * 2;
			return iV + l_T * iQ.w + Vector3.Cross(l_Axis, l_T);
		}

		/// <summary>The rotation whose forward is iForward and whose up lies towards iUp.</summary>
		public static Quaternion LookRotation(Vector3 iForward, Vector3 iUp)
		{
			// A zero forward gives NaN here, whereas the engine logs a message and returns the
			// identity rotation. The engine also has an overload without iUp, which this stub does
			// not offer.
			Vector3 l_Z = iForward.normalized;
			Vector3 l_X = Vector3.Cross(iUp, l_Z).normalized;
			Vector3 l_Y = Vector3.Cross(l_Z, l_X);
			float l_Trace = l_X.x + l_Y.y + l_Z.z;
			if (l_Trace > 0)
			{
				float l_S = (float)Math.Sqrt(l_Trace + 1) * 2;
				return new Quaternion((l_Y.z - l_Z.y) / l_S, (l_Z.x - l_X.z) / l_S, (l_X.y - l_Y.x) / l_S, 0.25f * l_S);
			}
			if (l_X.x > l_Y.y && l_X.x > l_Z.z)
			{
				float l_S = (float)Math.Sqrt(1 + l_X.x - l_Y.y - l_Z.z) * 2;
				return new Quaternion(0.25f * l_S, (l_Y.x + l_X.y) / l_S, (l_Z.x + l_X.z) / l_S, (l_Y.z - l_Z.y) / l_S);
			}
			if (l_Y.y > l_Z.z)
			{
				float l_S = (float)Math.Sqrt(1 + l_Y.y - l_X.x - l_Z.z) * 2;
				return new Quaternion((l_Y.x + l_X.y) / l_S, 0.25f * l_S, (l_Z.y + l_Y.z) / l_S, (l_Z.x - l_X.z) / l_S);
			}
			float l_R = (float)Math.Sqrt(1 + l_Z.z - l_X.x - l_Y.y) * 2;
			return new Quaternion((l_Z.x + l_X.z) / l_R, (l_Z.y + l_Y.z) / l_R, 0.25f * l_R, (l_X.y - l_Y.x) / l_R);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float iX, float iY, float iWidth, float iHeight) { x = iX; y = iY; width = iWidth; height = iHeight; }
		public bool Contains(Vector2 iPoint) { return iPoint.x >= x && iPoint.x < x + width && iPoint.y >= y && iPoint.y < y + height; }
		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float iR, float iG, float iB, float iA) { r = iR; g = iG; b = iB; a = iA; }
	}
}
