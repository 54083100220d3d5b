using System;

namespace @base
{
	public class GameData
	{
		/**
		 * 収支報告（AddReport）の種別と項目
		 */
		public class ReportData
		{
			// 種別
			public const int TYPE_FINANCE = 1;// 支出
			// 項目
			public const int TYPE_RECONTRACT = 2;// ドライバー契約
			public const int TYPE_EXPENCE = 4;// 開発費
		}
	}
}
