// Stand-in for the maker's framework: kairo.unity.ui.Matrix (a 2D scale about a point), written from its callers.
namespace kairo.unity.ui
{
	public class Matrix
	{
		// x' = sx * x + tx, y' = sy * y + ty
		private float sx_ = 1f;
		private float sy_ = 1f;
		private float tx_;
		private float ty_;

		public static Matrix Scale(float sx, float sy, float cx, float cy)
		{
			Matrix m = new Matrix();
			m.sx_ = sx;
			m.sy_ = sy;
			m.tx_ = cx - sx * cx;
			m.ty_ = cy - sy * cy;
			return m;
		}

		public void Transform(ref float x, ref float y)
		{
			x = sx_ * x + tx_;
			y = sy_ * y + ty_;
		}

		public void InverseTransform(ref float x, ref float y)
		{
			if (sx_ != 0f)
			{
				x = (x - tx_) / sx_;
			}
			if (sy_ != 0f)
			{
				y = (y - ty_) / sy_;
			}
		}
	}
}
