using System;
using java.util;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using surface;

namespace form
{
	/**
	 * ゲーム共通のフォーム
	 * ウィンドウ描画、文言の置換、金額表記、設定値のタッチ操作
	 */
	public abstract class MyFormBase : FormBase
	{
		// DrawWindowの戻り値
		public const int WNDRET_LEFT = 0;
		public const int WNDRET_TOP = 1;
		public const int WNDRET_RIGHT = 2;
		public const int WNDRET_BOTTOM = 3;
		public const int WNDRET_BOX_LEFT = 4;
		public const int WNDRET_BOX_TOP = 5;
		public const int WNDRET_BOX_RIGHT = 6;
		public const int WNDRET_BOX_BOTTOM = 7;
		public const int WNDRET_END = 8;

		// DrawWindowのフラグ
		public const int WNDFLAG_BOX = (1 << 0);
		public const int WNDFLAG_LEFT_ARW = (1 << 1);
		public const int WNDFLAG_RIGHT_ARW = (1 << 2);

		// タイトル帯の高さ
		private const int WINDOW_TITLE_H = 18;

		// 設定項目のタッチ種別
		public const int TOUCH_CONFIG_QUALITY = 0x60000;
		public const int TOUCH_CONFIG_SPEED = 0x70000;
		public const int TOUCH_CONFIG_BGM = 0x80000;
		public const int TOUCH_CONFIG_SE = 0x90000;
		public const int TOUCH_CONFIG_CURRENCY = 0xA0000;
		public const int TOUCH_CONFIG_ORIENTATION = 0xB0000;
		public const int TOUCH_CONFIG_SPEED_UNIT = 0x130000;

		// キー
		public const int KEYBIT_LEFT = 1 << 16;
		public const int KEYBIT_UP = 1 << 17;
		public const int KEYBIT_RIGHT = 1 << 18;
		public const int KEYBIT_DOWN = 1 << 19;
		public const int KEYBIT_SELECT = 1 << 20;

		// 通貨 (円 / ドル) : 100円 = 1ドル
		public const int CURRENCY_YEN = 0;
		public const int CURRENCY_DOLLAR = 1;

		public AppData apdat_;
		public GameView view_;
		private Vector fontSizes_;

		public MyFormBase(int id) : base(id)
		{
			apdat_ = AppData.GetInstance();
			view_ = GameView.GetInstance();
			fontSizes_ = new Vector();
		}

		/**
		 * 画面中央にウィンドウを描く
		 * @param side 箱の左右の余白
		 * @param head タイトル帯から箱までの高さ (見出し行を含む)
		 * @param foot 箱の下からウィンドウの下までの高さ (フッター行を含む)
		 * @param d ページ矢印の中央からの距離
		 * @return WNDRET_*
		 */
		public int[] DrawWindow(Graphics g, int w, int h, string title, int side, int head, int foot, int d, int flags)
		{
			apdat_.DrawWindow(g, w, h, 0, title);

			int left = cfg.MyConfig.SCREEN_WIDTH / 2 - w / 2;
			int top = cfg.MyConfig.SCREEN_HEIGHT / 2 - h / 2 - 1;
			int[] ret = new int[WNDRET_END];
			ret[WNDRET_LEFT] = left;
			ret[WNDRET_TOP] = top;
			ret[WNDRET_RIGHT] = left + w;
			ret[WNDRET_BOTTOM] = top + h;
			ret[WNDRET_BOX_LEFT] = ret[WNDRET_LEFT] + side;
			ret[WNDRET_BOX_TOP] = ret[WNDRET_TOP] + WINDOW_TITLE_H + head;
			ret[WNDRET_BOX_RIGHT] = ret[WNDRET_RIGHT] - side;
			ret[WNDRET_BOX_BOTTOM] = ret[WNDRET_BOTTOM] - foot;

			if ((flags & WNDFLAG_BOX) != 0)
			{
				apdat_.DrawBox(g, ret[WNDRET_BOX_LEFT], ret[WNDRET_BOX_TOP], ret[WNDRET_BOX_RIGHT], ret[WNDRET_BOX_BOTTOM]);
			}

			// ページ矢印 (タッチで左右キー)
			int anim = FormManager.GetInstance().loopCounter_ % 20 / 5;
			int ay = top + 8;
			int cx = cfg.MyConfig.SCREEN_WIDTH / 2;
			if ((flags & WNDFLAG_LEFT_ARW) != 0)
			{
				apdat_.resCom_.DrawSeb(g, cx - d - anim, ay, 5, 3);
				GameView.AddTouch(g, 1, cx - d - anim, ay, apdat_.resCom_.seb[5], 3, 16);
			}
			if ((flags & WNDFLAG_RIGHT_ARW) != 0)
			{
				apdat_.resCom_.DrawSeb(g, cx + d + anim, ay, 5, 1);
				GameView.AddTouch(g, 1, cx + d + anim, ay, apdat_.resCom_.seb[5], 1, 18);
			}
			return ret;
		}

		/**
		 * ページ付きのウィンドウ: タイトルに「page/pageMax」を付け、複数ページなら矢印を出す
		 */
		public int[] DrawWindow(Graphics g, int w, int h, string title, int side, int head, int foot, int d, int flags, int page, int pageMax)
		{
			if (pageMax > 0)
			{
				title = title + " " + (page + 1) + "/" + pageMax;
			}
			if (pageMax > 1)
			{
				flags |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
			}
			return DrawWindow(g, w, h, title, side, head, foot, d, flags);
		}

		/**
		 * 240x240の画面を中央に寄せて draw で描き、ポップアップを重ねる (部屋とレース)
		 */
		public void DrawCenter(Graphics g, Action<Graphics> draw)
		{
			g.SetOrigin((view_.GetGameWidth() - 240) / 2, (view_.GetGameHeight() - 240) / 2);
			try
			{
				draw(g);
			}
			finally
			{
				g.SetOrigin(0, 0);
			}
			apdat_.DrawPopupMessage(g, view_.GetGameHeight());
		}

		/**
		 * 上か左で一つ前、下か右で一つ後へ (num 個を回る)
		 */
		public int RollSelect(int value, int num)
		{
			if (canvas_.CheckKeyRepeat(KEYBIT_UP) || canvas_.CheckKeyRepeat(KEYBIT_LEFT))
			{
				return (value - 1 + num) % num;
			}
			if (canvas_.CheckKeyRepeat(KEYBIT_DOWN) || canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
			{
				return (value + 1) % num;
			}
			return value;
		}

		/** 文字サイズを退避して変更 */
		public void PushFontSize(Graphics g, int size)
		{
			Font font = g.GetFont(null);
			fontSizes_.AddElement(new java.lang.JInteger(font.GetSize()));
			Lib.SetFontSize(g, font, size);
		}

		/** 退避した文字サイズに戻す */
		public void BackFontSize(Graphics g)
		{
			if (fontSizes_.Size() == 0)
			{
				return;
			}
			int size = ((java.lang.JInteger)fontSizes_.LastElement()).IntValue();
			fontSizes_.RemoveElementAt(fontSizes_.Size() - 1);
			Lib.SetFontSize(g, g.GetFont(null), size);
		}

		/** 文言の翻訳 */
		public static string LT(string text)
		{
			return LT(text, true);
		}

		/** ボタン名など: 翻訳のみ */
		public static string LT(string text, bool replace)
		{
			if (text == null)
			{
				return null;
			}
			return Language.TranslateText(text, replace);
		}

		/**
		 * 翻訳してから <0>, <1> … ({0}, {1} …) をタブ区切りの引数で置き換える
		 */
		public static string LT(string text, string tabArgs)
		{
			string ret = LT(text);
			if (ret == null || tabArgs == null)
			{
				return ret;
			}
			string[] args = StringUtil.Split(tabArgs, "\t");
			for (int i = 0; i < args.Length; i++)
			{
				ret = StringUtil.Replace(ret, "<" + i + ">", args[i]);
				ret = StringUtil.Replace(ret, "{" + i + "}", args[i]);
			}
			return ret;
		}

		public static string LT(string text, long value)
		{
			return LT(text, string.Empty + value);
		}

		/**
		 * 金額 (単位は万円)
		 * 英語版で通貨をドルにしているときは 100円 = 1ドル
		 */
		public static string YEN(string unit, long value)
		{
			AppData apdat = AppData.GetInstance();
			if (En() && apdat.sysSave_ != null && apdat.sysSave_.ints[AppData.SYSINT_CURRENCY] == CURRENCY_DOLLAR)
			{
				return "$" + AppData.CommaSeparate(value * 100);
			}
			return UNI(unit, value);
		}

		/** 数値 + 単位 */
		public static string UNI(string unit, long value)
		{
			return AppData.CommaSeparate(value) + LT(unit);
		}

		public static bool En()
		{
			return Language.English();
		}

		public static bool Jp()
		{
			return Language.GetLanguageCode() == "ja-JP";
		}

		/**
		 * 設定項目の値
		 */
		public override int GetTouchValue(int type, int index)
		{
			type = type & unchecked((int)0xffff0000);
			switch (type)
			{
				case TOUCH_CONFIG_QUALITY:
					return apdat_.save_.ints[9];
				case TOUCH_CONFIG_SPEED:
					return apdat_.save_.ints[15];
				case TOUCH_CONFIG_BGM:
					return apdat_.sysSave_.ints[AppData.SYSINT_BGM];
				case TOUCH_CONFIG_SE:
					return apdat_.sysSave_.ints[AppData.SYSINT_SE];
				case TOUCH_CONFIG_CURRENCY:
					return apdat_.sysSave_.ints[AppData.SYSINT_CURRENCY];
				case TOUCH_CONFIG_ORIENTATION:
					return apdat_.sysSave_.ints[AppData.SYSINT_ORIENTATION];
				case TOUCH_CONFIG_SPEED_UNIT:
					return apdat_.sysSave_.ints[AppData.SYSINT_SPEED_UNIT];
			}
			return base.GetTouchValue(type, index);
		}

		/**
		 * 設定項目の変更
		 */
		public override void SetTouchValue(int type, int value)
		{
			type = type & unchecked((int)0xffff0000);
			// 下位16bitは符号付き
			value = (short)value;
			switch (type)
			{
				case TOUCH_CONFIG_QUALITY:
					apdat_.save_.ints[9] = AppData.Clamp(value, 0, 1);
					canvas_.SetLinearFilterEnable(apdat_.save_.ints[9] == 1);
					return;
				case TOUCH_CONFIG_SPEED:
					// 高速はクリア後のみ
					if (value == 1 && apdat_.sysSave_.ints[11] == 0)
					{
						return;
					}
					apdat_.save_.ints[15] = AppData.Clamp(value, 0, 1);
					return;
				case TOUCH_CONFIG_BGM:
					apdat_.sysSave_.ints[AppData.SYSINT_BGM] = AppData.Clamp(value, 0, 5);
					apdat_.PlayBgm(apdat_.bgm_);
					return;
				case TOUCH_CONFIG_SE:
					apdat_.sysSave_.ints[AppData.SYSINT_SE] = AppData.Clamp(value, 0, 5);
					return;
				case TOUCH_CONFIG_CURRENCY:
					apdat_.sysSave_.ints[AppData.SYSINT_CURRENCY] = AppData.Clamp(value, CURRENCY_YEN, CURRENCY_DOLLAR);
					return;
				case TOUCH_CONFIG_ORIENTATION:
					apdat_.sysSave_.ints[AppData.SYSINT_ORIENTATION] = value;
					return;
				case TOUCH_CONFIG_SPEED_UNIT:
					apdat_.sysSave_.ints[AppData.SYSINT_SPEED_UNIT] = AppData.Clamp(value, 0, 1);
					return;
			}
			base.SetTouchValue(type, value);
		}
	}
}
