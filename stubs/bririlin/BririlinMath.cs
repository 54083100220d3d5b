// Stand-in for the maker's framework (bririlin.unity.math: BririlinMath, FastMath), written from its callers in Map.cs. Plane geometry on X and Z.
using bririlin.unity.m3d4.util3d;

namespace bririlin.unity.math
{
	public static class BririlinMath
	{
		/** The foot of p on the line through a and b (a itself when a and b coincide). */
		public static Vector3D GetCrossPlane(Vector3D a, Vector3D b, Vector3D p)
		{
			float dx = b.GetX() - a.GetX();
			float dy = b.GetY() - a.GetY();
			float dz = b.GetZ() - a.GetZ();
			float len2 = dx * dx + dy * dy + dz * dz;
			if (len2 == 0)
			{
				return new Vector3D(a.GetX(), a.GetY(), a.GetZ());
			}
			float t = ((p.GetX() - a.GetX()) * dx + (p.GetY() - a.GetY()) * dy + (p.GetZ() - a.GetZ()) * dz) / len2;
			return new Vector3D(a.GetX() + dx * t, a.GetY() + dy * t, a.GetZ() + dz * t);
		}

		/** Degrees in [0, 360) of atan2(-y, x). */
		public static float VecToAngle(float x, float y)
		{
			float deg = (float)(System.Math.Atan2(-y, x) * 180.0 / System.Math.PI);
			if (deg < 0)
			{
				deg += 360;
			}
			return deg >= 360 ? 0 : deg;
		}

		/** The angle from vector 1 to vector 2, in [0, 360). */
		public static float VecToAngle(float x1, float y1, float x2, float y2)
		{
			float deg = VecToAngle(x2, y2) - VecToAngle(x1, y1);
			if (deg < 0)
			{
				deg += 360;
			}
			return deg >= 360 ? 0 : deg;
		}

		/**
		 * The crossing of the line a1-a2 with the line b1-b2 on X-Z. Parallel lines give the
		 * point half-way between a1 and b1, never null.
		 */
		public static Vector3D GetCrossLine(Vector3D a1, Vector3D a2, Vector3D b1, Vector3D b2)
		{
			float ax = a2.GetX() - a1.GetX();
			float az = a2.GetZ() - a1.GetZ();
			float bx = b2.GetX() - b1.GetX();
			float bz = b2.GetZ() - b1.GetZ();
			float den = ax * bz - az * bx;
			if (den == 0)
			{
				return new Vector3D((a1.GetX() + b1.GetX()) / 2, 0, (a1.GetZ() + b1.GetZ()) / 2);
			}
			float t = ((b1.GetX() - a1.GetX()) * bz - (b1.GetZ() - a1.GetZ()) * bx) / den;
			return new Vector3D(a1.GetX() + ax * t, 0, a1.GetZ() + az * t);
		}

		/** (p1 - p0) . (p2 - p0). */
		public static float DotProduct(float x0, float y0, float x1, float y1, float x2, float y2)
		{
			return (x1 - x0) * (x2 - x0) + (y1 - y0) * (y2 - y0);
		}

		/** The incircle of the triangle as {cx, cy, r}; a degenerate triangle gives radius 0. */
		public static float[] GetInscribedCircle(float x0, float y0, float x1, float y1, float x2, float y2)
		{
			float a = (float)System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
			float b = (float)System.Math.Sqrt((x2 - x0) * (x2 - x0) + (y2 - y0) * (y2 - y0));
			float c = (float)System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
			float p = a + b + c;
			if (p == 0)
			{
				return new float[] { x0, y0, 0 };
			}
			float area2 = System.Math.Abs((x1 - x0) * (y2 - y0) - (x2 - x0) * (y1 - y0));
			return new float[] { (a * x0 + b * x1 + c * x2) / p, (a * y0 + b * y1 + c * y2) / p, area2 / p };
		}
	}

	public static class FastMath
	{
		public static float Sqrt(float v)
		{
			return (float)System.Math.Sqrt(v);
		}

		public static int Abs(int a)
		{
			return java.lang.JMath.Abs(a);
		}
	}
}
