using data;
using form;

namespace main
{
	/**
	 * 人材の週毎・月毎の処理
	 */
	public partial class AppData
	{
		// 1週で回復する体力（最大値に対する%）
		private const int STAMINA_RECOVER_RATE = 25;

		/**
		 * 週が変わった：体力の回復。月が変わったらﾒｶﾆｯｸの月給を払い、ﾄﾞﾗｲﾊﾞｰの残り契約を1か月減らす（切れたら契約更新の画面）
		 */
		public void UpdateStaff(bool newMonth)
		{
			long salary = 0;
			for(int i = 0; i < groups_.Length; i++)
			{
				salary += groups_[i].GetMechanicCost();
				int driver = groups_[i].driver_;
				if(driver == -1)
				{
					continue;
				}
				Character chara = characters_[driver];
				int max = chara.status_[Character.STATUS_STAMINA];
				chara.stamina_ = Clamp(chara.stamina_ + max * STAMINA_RECOVER_RATE / 100, 0, max);
				if(!newMonth)
				{
					continue;
				}
				chara.contract_--;
				if(chara.contract_ <= 0)
				{
					SubForm sf = new SubForm(SubForm.TYPE_RECONTRACT);
					sf.list1_ = new int[]{driver};
					Push(sf);
				}
			}
			if(newMonth && salary > 0)
			{
				AddReport(1, 3, salary);
				SubMoney(salary);
			}
		}
	}
}
