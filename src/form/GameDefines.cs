using System;

namespace form
{
	/**
	 * 配信版ごとの設定
	 */
	public class GameDefines
	{
		public static readonly string URL_SITE = "https://example.jp/";// 公式サイト
		public static readonly bool B_NeedCallSDKQuit = false;// 終了時にSDKの終了を呼ぶか
		public static readonly bool ISForShenHe = false;// 審査版か
		public static readonly bool ADMOB_ENABLE = false;// 広告を出すか
	}
}
