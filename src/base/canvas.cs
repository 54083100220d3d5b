using System;

namespace @base
{
	/**
	 * ボタンのキービット
	 */
	public class canvas
	{
		public const int BUTTONSTATE_UP = 0x10000;
		public const int BUTTONSTATE_LEFT = 0x20000;
		public const int BUTTONSTATE_DOWN = 0x40000;
		public const int BUTTONSTATE_RIGHT = 0x80000;
		public const int BUTTONSTATE_CIRCLE = 0x100000;
	}
}
