// Stand-in for the maker's framework (bririlin.unity.m3d4.util3d.Vector3D), written from its callers in Map.cs.

namespace bririlin.unity.m3d4.util3d
{
	public class Vector3D
	{
		private float x_;
		private float y_;
		private float z_;

		public Vector3D()
		{
		}

		public Vector3D(float x, float y, float z)
		{
			Set(x, y, z);
		}

		public float GetX()
		{
			return x_;
		}

		public float GetY()
		{
			return y_;
		}

		public float GetZ()
		{
			return z_;
		}

		public void Set(float x, float y, float z)
		{
			x_ = x;
			y_ = y;
			z_ = z;
		}

		/** Scales to length 1 in place; a zero vector stays zero. */
		public void Normalize()
		{
			float len = (float)System.Math.Sqrt(x_ * x_ + y_ * y_ + z_ * z_);
			if (len > 0)
			{
				Set(x_ / len, y_ / len, z_ / len);
			}
		}
	}
}
