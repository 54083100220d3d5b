using kairo.unity.util;
using data;
using game;

namespace main
{
	/**
	 * ゲームの終わり（ﾊｲｽｺｱと引継ぎ）
	 */
	public partial class AppData
	{
		// この年数が過ぎたらｸﾘｱﾎﾟｲﾝﾄを集計する
		public const int GAME_YEARS = 3;

		/**
		 * ゲームの終わり：ﾊｲｽｺｱ（ｸﾘｱﾎﾟｲﾝﾄと最終資金）と、次のゲームに引き継げる
		 * ﾁｰﾑの仲間・手に入れた車種・持っているﾊﾟｰﾂ、ｸﾘｱ済みをシステムセーブに残す
		 */
		public void SetClearPoint(long point)
		{
			if(point > sysSave_.lngs[0])
			{
				sysSave_.lngs[0] = point;
				sysSave_.strs[0] = save_.strs[0];
			}
			if(save_.lngs[0] > sysSave_.lngs[1])
			{
				sysSave_.lngs[1] = save_.lngs[0];
				sysSave_.strs[1] = save_.strs[0];
			}
			for(int i = 0; i < characters_.Length; i++)
			{
				if(characters_[i].team_ == Character.TEAM_GOLD)
				{
					sysSave_.bins[0][i] = 1;
				}
			}
			for(int i = 0; i < carData_.Length; i++)
			{
				if(carData_[i].state_ == CarData.STATE_FINDED)
				{
					sysSave_.bins[1][i] = 1;
					takeCars_[i][0] = 1;
				}
			}
			for(int i = 0; i < partsData_.Length; i++)
			{
				if(partsData_[i].state_ == PartsData.STATE_POSSESS)
				{
					sysSave_.bins[2][i] = 1;
					takeParts_[i][0] = 1;
				}
			}
			// ｸﾘｱ済み（高速ｽﾋﾟｰﾄﾞの設定が使える）
			sysSave_.ints[11] = 1;
			try
			{
				SaveSystem();
			}
			catch(System.Exception e)
			{
				Log.Info(e);
			}
		}

		/**
		 * 引継ぎ：新しいゲームのガレージに車種 car の車を置き、ﾊﾟｰﾂ parts を持たせる（-1はなし）
		 */
		public void TakeOver(int car, int parts)
		{
			if(car != -1)
			{
				CarData carData = carData_[car];
				Car c = NewTeamCar(car, 0);
				for(int i = 0; i < c.status_.Length; i++)
				{
					c.status_[i] = carData.GetStatus(c.drive_, i);
				}
				c.durability_ = c.GetStatus(3);
				carData.ChangeState(CarData.STATE_FINDED);
				garage_[0] = c;
			}
			if(parts != -1)
			{
				partsData_[parts].ChangeState(PartsData.STATE_POSSESS);
			}
		}
	}
}
