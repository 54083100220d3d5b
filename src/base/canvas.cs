using System;
using kairo.unity.ui;

namespace @base
{
	/**
	 * ボタンのキービット（UP/DOWN は左右のキー、LEFT/RIGHT は上下のキー）
	 */
	public class canvas
	{
		public const int BUTTONSTATE_UP = Canvas.KEY_LEFT;
		public const int BUTTONSTATE_LEFT = Canvas.KEY_UP;
		public const int BUTTONSTATE_DOWN = Canvas.KEY_RIGHT;
		public const int BUTTONSTATE_RIGHT = Canvas.KEY_DOWN;
		public const int BUTTONSTATE_CIRCLE = Canvas.KEY_SELECT;
	}
}
