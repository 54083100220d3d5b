using data;
using form;

namespace main
{
	/**
	 * 人材の月毎の処理
	 */
	public partial class AppData
	{
		/**
		 * 月が変わった：ﾒｶﾆｯｸの月給を払い、ﾄﾞﾗｲﾊﾞｰの残り契約を1か月減らす（切れたら契約更新の画面）
		 */
		public void UpdateStaffMonth()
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
				chara.contract_--;
				if(chara.contract_ <= 0)
				{
					SubForm sf = new SubForm(SubForm.TYPE_RECONTRACT);
					sf.list1_ = new int[]{driver};
					Push(sf);
				}
			}
			if(salary > 0)
			{
				AddReport(1, 3, salary);
				SubMoney(salary);
			}
		}
	}
}
