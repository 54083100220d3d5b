using System;
using main;

namespace form
{
	/**
	 * サブ画面: マシーンメニュー
	 */
	public partial class SubForm : MyFormBase
	{
		/**
		 * マシーンメニュー（新車開発、ガレージ）
		 * garage_ は新車を置く空き車庫（-1 は空きなし）
		 */
		public static SubForm MakeMachineMenu(int x, int y)
		{
			AppData ad = AppData.GetInstance();
			SubForm sf = new SubForm(TYPE_MACINE_MENU, x, y);
			sf.garage_ = -1;
			for (int i = 0; i < ad.garage_.Length; i++)
			{
				if (ad.garage_[i] == null)
				{
					sf.garage_ = i;
					break;
				}
			}
			sf.AddMenu(22, sf.garage_ == -1 ? 0 : 1);
			sf.AddMenu(26, 1);
			return sf;
		}
	}
}
