using System;

namespace Assets.Scripts.data
{
	/**
	 * 審査版・版号版の文字列置き換え
	 */
	public class MonkeyGaojiChange
	{
		// 置き換える語はないのでそのまま返す
		public static string GetChangeToStr(string str)
		{
			return str;
		}
	}
}
