using System;
using main;

namespace game
{
	/**
	 * マップ上の1チップ
	 */
	public class MapChip
	{
		private static AppData apdat_;
		private int xi_;
		private int yi_;
		private ChipModel model_;
		private int frame_;

		// stackIndex（ｸﾞﾘｯﾄﾞ内の重なり順）は使わない
		public MapChip(int stackIndex, int xi, int yi)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			xi_ = xi;
			yi_ = yi;
			model_ = null;
			frame_ = 0;
		}

		public void SetModelId(int id)
		{
			SetModelId(id, 0);
		}

		public void SetModelId(int id, int frame)
		{
			model_ = apdat_.chipModels_[id];
			frame_ = frame;
		}

		public ChipModel GetModel()
		{
			return model_;
		}

		public int GetFrame()
		{
			return frame_;
		}

		public int GetXi()
		{
			return xi_;
		}

		public int GetYi()
		{
			return yi_;
		}

		// ｸﾞﾘｯﾄﾞ番地から描画座標（Map.GetCellLocation の逆）
		public int GetDrawX()
		{
			return Map.STEP_X * (xi_ - yi_);
		}

		public int GetDrawY()
		{
			return Map.STEP_Y * (xi_ + yi_);
		}

		// 上に重なるﾁｯﾌﾟが見えるか
		public bool CheckSpace()
		{
			return model_ != null && model_.Check(ChipModel.FLAG_SPACE);
		}

		public void Dispose()
		{
			model_ = null;
		}
	}
}
