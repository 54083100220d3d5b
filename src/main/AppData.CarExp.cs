using System;
using java.util;
using data;
using game;
using form;

namespace main
{
	public partial class AppData
	{
		/**
		 * ﾚｰｽを走った車の経験値：車の「経験」を車種と組み込み済みのﾊﾟｰﾂに足す
		 * ﾚﾍﾞﾙｱｯﾌﾟしたものはﾚﾍﾞﾙｱｯﾌﾟの画面で見せる
		 * @param chara 画面に出るキャラ
		 * @return ﾚﾍﾞﾙｱｯﾌﾟした数
		 */
		public int AddCarExp(Car car, int chara)
		{
			int exp = car.GetStatus(8);
			Vector levelUp = new Vector();
			CarData carData = car.GetData();
			if (carData.level_ < carData.levelMax_)
			{
				carData.exp_ += exp;
				if (carData.exp_ >= carData.GetLevelExp())
				{
					carData.level_++;
					levelUp.AddElement(new int[]{0, carData.id_, car.color_});
				}
			}
			for (int i = 0; i < car.parts_.Length; i++)
			{
				if (car.parts_[i][Car.PARTS_ID] == -1 || car.parts_[i][Car.PARTS_COMPLETE] == 0)
				{
					continue;
				}
				PartsData parts = partsData_[car.parts_[i][Car.PARTS_ID]];
				if (parts.level_ < parts.levelMax_)
				{
					parts.exp_ += exp;
					if (parts.exp_ >= parts.GetLevelExp())
					{
						parts.level_++;
						levelUp.AddElement(new int[]{1, parts.id_, 0});
					}
				}
			}
			if (levelUp.Size() > 0)
			{
				SubForm sf = new SubForm(SubForm.TYPE_LEVELUP_MACHINE_PARTS);
				sf.arg1_ = chara;
				sf.ary1_ = levelUp;
				sf.qlist1_ = new int[levelUp.Size()][];
				for (int i = 0; i < sf.qlist1_.Length; i++)
				{
					sf.qlist1_[i] = (int[])levelUp.ElementAt(i);
				}
				Push(sf);
			}
			return levelUp.Size();
		}
	}
}
