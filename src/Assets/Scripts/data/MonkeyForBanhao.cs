using System;
using System.Collections.Generic;

namespace Assets.Scripts.data
{
	/**
	 * 版号版の名称置き換え
	 */
	public class MonkeyForBanhao
	{
		public static readonly bool USEBANHAO = false;// 版号版か
		public static List<string> TeamNameList = new List<string>();// 置き換え前のチーム名
		public static List<string> GarageNameList = new List<string>();// 置き換え前のマシン名
	}
}
