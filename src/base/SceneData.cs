using System;

namespace @base
{
	/**
	 * セーブデータの位置とソフトラベル番号
	 */
	public class SceneData
	{
		// save_.ints
		public const int INT_USER_TALK_CHARACTER = 8;// 会話するｷｬﾗｸﾀｰ
		public const int INT_RSRCHPOINT = 22;// 研究ﾃﾞｰﾀ
		public const int INT_TODAYENTRYDATA = 24;// 参戦中のｸﾞﾗﾝﾄﾞﾌﾟﾘ
		public const int INT_LIMIT_SPONSOR = 34;// ｽﾎﾟﾝｻｰ契約数上限
		// save_.lngs
		public const int LONG_MONEY = 0;// 資金
		// ｿﾌﾄﾗﾍﾞﾙ
		public const int BUTTONSTATE_TRIANGLE = 1;
		public const int BUTTONSTATE_L1 = 3;// 戻る
		public const int BUTTONSTATE_SQUARE = 15;
	}
}
