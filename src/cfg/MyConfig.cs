using System;

namespace cfg
{
	/**
	 * 画面設定
	 */
	public class MyConfig
	{
		public const int SCREEN_WIDTH = 240;// 画面幅
		public const int SCREEN_HEIGHT = 240;// 画面高さ
		public const int GAMESCREEN_WIDTH = 240;// ｹﾞｰﾑ画面幅
	}
}
