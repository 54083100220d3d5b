using System;
using java.util;
using kairo.unity.ui;
using kairo.unity.util;
using kairo.unity.form;
using kairo.unity.surface;
using data;
using game;
using form;
using surface;
using ext.lib;

namespace main
{
	/**
	 * 画面まわり (ソフトキー、コマンド、リソース、サウンド、ポップアップ)
	 */
	public partial class AppData
	{
		// ソフトキーの文言 (SubForm.configData_、SceneData.BUTTONSTATE_*の番号)
		public static string[] softLabels_ = new string[]
		{
			"",			// 0 なし
			"改良",		// 1 改良開始
			"決定",		// 2
			"戻る",		// 3 戻る
			"次へ",		// 4
			"前へ",		// 5
			"閉じる",	// 6
			"セーブ",	// 7 ホームからセーブ
			"ﾒﾆｭｰ",		// 8 部屋からメニュー
			"はい",		// 9
			"いいえ",	// 10
			"ｻｲﾄへ",	// 11 公式サイト
			"情報",		// 12
			"なし",		// 13 引き継がない
			"ｺｰｽ情報",	// 14 レース情報
			"外す",		// 15 パーツを外す
			"ｺﾏﾝﾄﾞ",	// 16 ガレージのコマンド
			"入替",		// 17 メイン/サブの入れ替え
			"出走",		// 18 出走
			"ｽｷｯﾌﾟ",	// 19 スキップ
			"ｵｰﾗ"		// 20 オーラを使う
		};

		// 選択中の背景色
		public static readonly int COLOR_SELECT_BG = Graphics.GetColorOfRGB(255, 153, 0);
		// コマンド文字色
		private static readonly int COLOR_COMMAND = Graphics.GetColorOfRGB(30, 30, 30);
		private const int COMMAND_H = 16;

		// システムセーブ(sysSave_.ints)の設定値
		public const int SYSINT_BGM = 0;
		public const int SYSINT_SE = 1;
		public const int SYSINT_CURRENCY = 2;
		public const int SYSINT_ORIENTATION = 3;
		public const int SYSINT_SPEED_UNIT = 4;

		// フォーム
		public TitleForm frmTitle_;
		public RoomForm frmRoom_;
		public RaceForm frmRace_;

		// サウンド番号 (resSound_.sound)
		public static readonly int[] BGM = new int[] {0, 1, 2, 3, 4};
		public static readonly int[] SE = new int[] {7, 8, 9, 10, 11, 12, 13};
		// 鳴らしている音 (-1はなし)
		public int bgm_ = -1;
		public int jingle_ = -1;
		public int se_ = -1;

		// リソース
		public const int RESCOM_SEB_FUKIDASHI = 38;
		public const int RESIDENT_IMAGE_NUM = 128;
		public const int COLOR_IMAGE_NUM = 100;
		public ResourceManager resCom_;
		public ResourceManager resRoom_;
		public ResourceManager resBody_;
		public ResourceManager resHead_;
		public ResourceManager resCaps_;
		public ResourceManager resVehicle_;
		public ResourceManager resResident_;
		public ResourceManager resSound_;
		public ResourceManager[] resChip_;
		// チームカラー毎の画像 [リソース%100][チームカラー]
		public kairo.unity.ui.Image[][] imgVehicle_;
		public kairo.unity.ui.Image[][] imgHead_;
		public kairo.unity.ui.Image[][] imgBody_;
		public ByteImage[] bImgResident_;
		// コースの縮小図 [course] {画像, sx, sy, w, h}
		public string[] mapImageSource_;
		public int[][] mapInfo_;
		public const int MAPINFO_W = 55;
		public const int MAPINFO_H = 48;

		// 遊び方
		public string[] manualTexts_;
		// 会話 (キャラ\t次の会話\t文…)
		public static string[] talks_;

		// 色付き画像を用意しているヒト
		public Vector updateResourceHumans_ = new Vector();

		// ポップアップ {TextLayout, {start, type, length, key, wait, anim, character}, arg}
		public Vector popupMessages_ = new Vector();
		private const int POPUP_START = 0;
		private const int POPUP_LENGTH = 2;
		private const int POPUP_WAIT = 4;

		// 次に描くコマンドのタッチ {値, フラグ} と余白 {左, 上, 右, 下}
		private static int[] touchCommand_ = null;
		private static int[] touchCommandMargin_ = null;

		// 一時描画の原点
		private Vector tempRenderOrigins_ = new Vector();

		/**
		 * 画面のリソースを用意する
		 */
		public void LoadResources()
		{
			resCom_ = new ResourceManager("imgcom.inf", "sebcom.inf", null, null, null, null, null);
			resRoom_ = new ResourceManager("imgroom.inf", "sebroom.inf", null, null, null, null, null);
			resBody_ = new ResourceManager("imgbody.inf", "sebbody.inf", null, null, null, null, null);
			resHead_ = new ResourceManager("imghead.inf", "sebhead.inf", null, null, null, null, null);
			resCaps_ = new ResourceManager("imgcaps.inf", "sebcaps.inf", null, null, null, null, null);
			resVehicle_ = new ResourceManager("imgvehicle.inf", "sebvehicle.inf", null, null, null, null, null);
			resResident_ = new ResourceManager("imgresident.inf", "sebresident.inf", null, null, null, null, null);
			resSound_ = new ResourceManager("sound.inf", "sound.inf", null, null, null, null, null);
			resChip_ = new ResourceManager[2];
			for (int i = 0; i < resChip_.Length; i++)
			{
				resChip_[i] = new ResourceManager("imgchip" + i + ".inf", "sebchip" + i + ".inf", null, null, null, null, null);
			}

			imgVehicle_ = new kairo.unity.ui.Image[COLOR_IMAGE_NUM][];
			imgHead_ = new kairo.unity.ui.Image[COLOR_IMAGE_NUM][];
			imgBody_ = new kairo.unity.ui.Image[COLOR_IMAGE_NUM][];
			for (int i = 0; i < COLOR_IMAGE_NUM; i++)
			{
				imgVehicle_[i] = new kairo.unity.ui.Image[resCaps_.img.Length];
				imgHead_[i] = new kairo.unity.ui.Image[resCaps_.img.Length];
				imgBody_[i] = new kairo.unity.ui.Image[resCaps_.img.Length];
			}

			bImgResident_ = new ByteImage[RESIDENT_IMAGE_NUM];
			for (int i = 0; i < bImgResident_.Length; i++)
			{
				bImgResident_[i] = ByteImage.Load(new byte[0], "resident" + i + ".png");
			}

			// コースの縮小図
			int courseNum = 0;
			if (circuitData_ != null)
			{
				for (int i = 0; i < circuitData_.Length; i++)
				{
					if (circuitData_[i] != null && courseNum <= circuitData_[i].course_)
					{
						courseNum = circuitData_[i].course_ + 1;
					}
				}
			}
			mapImageSource_ = new string[courseNum];
			mapInfo_ = new int[courseNum][];
			for (int i = 0; i < courseNum; i++)
			{
				mapImageSource_[i] = "map" + i + ".png";
				mapInfo_[i] = new int[] {i, 0, 0, MAPINFO_W, MAPINFO_H};
			}

			manualTexts_ = SplitPages(ReadText("manual.txt"));
			// 会話の表 (なければ空)
			talks_ = new string[0];
			if (System.IO.File.Exists(ResourcePath("talk.txt")))
			{
				talks_ = ReadTable("talk.txt");
			}

			updateResourceHumans_ = new Vector();
			popupMessages_ = new Vector();
		}

		/** 「----」だけの行でページを区切る */
		private static string[] SplitPages(string text)
		{
			string[] lines = StringUtil.Split(text, "\n");
			Vector pages = new Vector();
			string page = null;
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i] == "----")
				{
					if (page != null)
					{
						pages.AddElement(page);
					}
					page = null;
					continue;
				}
				if (page == null)
				{
					if (lines[i].Length == 0)
					{
						continue;
					}
					page = lines[i];
				}
				else
				{
					page += "\n" + lines[i];
				}
			}
			if (page != null)
			{
				pages.AddElement(page);
			}
			string[] ret = new string[pages.Size()];
			for (int i = 0; i < ret.Length; i++)
			{
				ret[i] = ((string)pages.ElementAt(i)).TrimEnd('\n');
			}
			return ret;
		}

		/**
		 * 一番上のフォームのソフトキーが押されたか
		 * @param label softLabels_の番号
		 */
		public bool IsPushSoftLabel(int label)
		{
			return IsPushSoftLabel(label, 0);
		}

		/**
		 * @param keyMask このキーでも押したことにする
		 */
		public bool IsPushSoftLabel(int label, int keyMask)
		{
			Canvas canvas = Canvas.GetInstance();
			if (keyMask != 0 && canvas.CheckKeyPulse(keyMask))
			{
				return true;
			}
			FormBase top = FormManager.GetInstance().GetTopForm();
			if (top == null)
			{
				return false;
			}
			string str = softLabels_[label];
			if (str.Length == 0)
			{
				return false;
			}
			if (str.Equals(top.GetSoftLabel(0)) && canvas.CheckKeyPulse(Canvas.KEY_SOFT1))
			{
				return true;
			}
			if (str.Equals(top.GetSoftLabel(1)) && canvas.CheckKeyPulse(Canvas.KEY_SOFT2))
			{
				return true;
			}
			return false;
		}

		/** タッチでSELECTを押すコマンド */
		public static int[] GetTouchCommandClick()
		{
			touchCommand_ = new int[] {0x10000 | 20, 0};
			return touchCommand_;
		}

		/** タッチで選択肢iを選んでSELECTを押すコマンド */
		public static int[] GetTouchCommandDLGSelect(int i)
		{
			return GetTouchCommandDLGSelect(0x20000, i);
		}

		/** タッチで値kind|iを設定してSELECTを押すコマンド */
		public static int[] GetTouchCommandDLGSelect(int kind, int i)
		{
			touchCommand_ = new int[] {(kind & unchecked((int)0xffff0000)) | (i & 0xffff), TouchOption.FLAG_SELECT};
			return touchCommand_;
		}

		/** 次に描くコマンドのタッチ範囲を広げる */
		public static void AddTouchCommandMargin(int left, int top, int right, int bottom)
		{
			touchCommandMargin_ = new int[] {left, top, right, bottom};
		}

		public void DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, FormBase form, int loop)
		{
			DrawCommand(g, str, x, y, anchor, active, margin, cursor, form, loop, COLOR_COMMAND);
		}

		/**
		 * コマンド(ボタン)を描く: 文字幅 + 左右の余白
		 */
		public void DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, FormBase form, int loop, int color)
		{
			str = MyFormBase.LT(str);
			int w = g.GetFont(null).StringWidth(str) + margin * 2;
			DrawCommandBox(g, str, x, y, w, anchor, active, cursor, form, loop, color);
		}

		/**
		 * 幅を指定してコマンドを描く
		 */
		public void DrawCommand(Graphics g, string str, int x, int y, int w, int anchor, bool active, bool cursor, FormBase form, int loop)
		{
			DrawCommandBox(g, MyFormBase.LT(str), x, y, w, anchor, active, cursor, form, loop, COLOR_COMMAND);
		}

		private void DrawCommandBox(Graphics g, string str, int x, int y, int w, int anchor, bool active, bool cursor, FormBase form, int loop, int color)
		{
			int left = GetAnchorLeft(x, w, anchor);
			int top = y - 2;
			if (active)
			{
				DrawFillArcRect(g, left, top, w, COMMAND_H, 3, COLOR_SELECT_BG, Graphics.GetColorOfRGB(153, 80, 0));
			}
			else
			{
				DrawFillArcRect(g, left, top, w, COMMAND_H, 3, Graphics.GetColorOfRGB(245, 245, 245), Graphics.GetColorOfRGB(153, 153, 153));
			}
			g.SetColor(color);
			g.DrawString(str, left + w / 2, y, Graphics.HCENTER);
			if (cursor && form != null && IsTopForm(form))
			{
				resCom_.seb[0].Draw(g, left + w + 2 + loop % 20 / 10, y + 6, resCom_.img);
			}

			// タッチ
			int[] command = touchCommand_;
			int[] m = touchCommandMargin_;
			touchCommand_ = null;
			touchCommandMargin_ = null;
			if (command == null)
			{
				return;
			}
			if (m == null)
			{
				m = new int[4];
			}
			TouchOption option = null;
			if ((command[1] & TouchOption.FLAG_SELECT) != 0)
			{
				option = TouchOption.Create(TouchOption.FLAG_SELECT);
			}
			GameView.AddTouch(g, 10, left - m[0], top - m[1], w + m[0] + m[2], COMMAND_H + m[1] + m[3], command[0], option);
		}

		/** 幅wのものをanchor (HCENTER / RIGHT) でxに置いた時の左端 */
		private static int GetAnchorLeft(int x, int w, int anchor)
		{
			if ((anchor & Graphics.HCENTER) != 0)
			{
				return x - w / 2;
			}
			if ((anchor & Graphics.RIGHT) != 0)
			{
				return x - w;
			}
			return x;
		}

		/**
		 * 吹き出し
		 * @param no 吹き出しの種類
		 * @param frame 出てからのフレーム (はじめの4フレームで大きくなる)
		 */
		public void DrawFukidashi(Graphics g, int x, int y, int no, int frame)
		{
			Seb seb = resCom_.seb[RESCOM_SEB_FUKIDASHI];
			int scale = 1000;
			if (frame < 4)
			{
				scale = 250 + ClampMin(frame, 0) * 250;
			}
			short[] brect = seb.GetBoundingRect(no);
			int w = brect[2] * scale / 1000;
			int h = brect[3] * scale / 1000;
			DrawSebScale(g, x + brect[0] * scale / 1000, y + brect[1] * scale / 1000, seb, no, w, h);
		}

		public void DrawNumImage(Graphics g, int sebNo, long value, int x, int y, int anchor)
		{
			DrawNumImage(g, sebNo, value, x, y, 0, anchor);
		}

		/**
		 * 数字画像 (resCom_.seb[sebNo] のフレーム0～9が数字、10が「-」)
		 * @param space 数字の間隔
		 */
		public void DrawNumImage(Graphics g, int sebNo, long value, int x, int y, int space, int anchor)
		{
			Seb seb = resCom_.seb[sebNo];
			string str = string.Empty + value;
			int[] frames = new int[StringEx.Length(str)];
			int width = 0;
			for (int i = 0; i < frames.Length; i++)
			{
				char c = StringEx.CharAt(str, i);
				frames[i] = c == '-' ? 10 : c - '0';
				if (frames[i] >= seb.GetMaxFrame())
				{
					frames[i] = seb.GetMaxFrame() - 1;
				}
				width += seb.GetBoundingRect(frames[i])[2] + space;
			}
			width -= space;
			int left = GetAnchorLeft(x, width, anchor);
			for (int i = 0; i < frames.Length; i++)
			{
				short[] brect = seb.GetBoundingRect(frames[i]);
				seb.DrawFrame(g, left - brect[0], y, resCom_.img, frames[i]);
				left += brect[2] + space;
			}
		}

		/**
		 * フレームの一部 (sx, sy, sw, sh) を w×h に伸ばして描く
		 * -1は全体 (w, hは元の大きさ)
		 */
		public void DrawSebScale(Graphics g, int x, int y, int w, int h, Seb seb, int frame, int sx, int sy, int sw, int sh)
		{
			short[] brect = seb.GetBoundingRect(frame);
			if (sx == -1)
			{
				sx = 0;
			}
			if (sy == -1)
			{
				sy = 0;
			}
			if (sw == -1)
			{
				sw = brect[2] - sx;
			}
			if (sh == -1)
			{
				sh = brect[3] - sy;
			}
			if (w == -1)
			{
				w = sw;
			}
			if (h == -1)
			{
				h = sh;
			}
			if (sw <= 0 || sh <= 0 || w <= 0 || h <= 0)
			{
				return;
			}
			// 切り出す範囲 (フレーム座標)
			int rx0 = brect[0] + sx;
			int ry0 = brect[1] + sy;
			int rx1 = rx0 + sw;
			int ry1 = ry0 + sh;
			g.PushMatrix(Matrix.Scale((float)w / sw, (float)h / sh, x, y));
			try
			{
				int[][] sprites = seb.GetSprites(frame);
				foreach (int[] sprite in sprites)
				{
					if (sprite[1] < 0)
					{
						continue;
					}
					int ix0 = Math.Max(rx0, sprite[6]);
					int iy0 = Math.Max(ry0, sprite[7]);
					int ix1 = Math.Min(rx1, sprite[6] + sprite[4]);
					int iy1 = Math.Min(ry1, sprite[7] + sprite[5]);
					if (ix1 <= ix0 || iy1 <= iy0)
					{
						continue;
					}
					g.DrawImage(GetSebImage(seb, sprite[1]), (float)(x + ix0 - rx0), (float)(y + iy0 - ry0),
						sprite[2] + ix0 - sprite[6], sprite[3] + iy0 - sprite[7], ix1 - ix0, iy1 - iy0);
				}
			}
			finally
			{
				g.PopMatrix();
			}
		}

		/**
		 * フレーム全体を w×h に伸ばして描く
		 */
		public void DrawSebScale(Graphics g, int x, int y, Seb seb, int frame, int w, int h)
		{
			DrawSebScale(g, x, y, w, h, seb, frame, -1, -1, -1, -1);
		}

		/** sebを持つリソースの画像 */
		private kairo.unity.ui.Image GetSebImage(Seb seb, int index)
		{
			ResourceManager[] list = new ResourceManager[] {resCom_, resRoom_, resBody_, resHead_, resVehicle_, resResident_};
			foreach (ResourceManager res in list)
			{
				if (res == null)
				{
					continue;
				}
				for (int i = 0; i < res.seb.Length; i++)
				{
					if (res.seb[i] == seb)
					{
						return res.img[Clamp(index, 0, res.img.Length - 1)];
					}
				}
			}
			return resCom_.img[Clamp(index, 0, resCom_.img.Length - 1)];
		}

		public void DrawCar(Graphics g, int x, int y, CarData car, int sebId, int color, int driver, int frame)
		{
			DrawCar(g, x, y, car, sebId, color, driver, frame, car.tireResource_);
		}

		public void DrawCar(Graphics g, int x, int y, CarData car, int sebId, int color, int driver, int frame, int tire)
		{
			DrawCar(g, x, y, car, sebId, color, driver, frame, tire, 2, 0);
		}

		/**
		 * 車 (と運転しているドライバー)
		 * @param sebId 車の大きさ (resVehicle_のseb)
		 * @param driver 運転するキャラ (-1はなし)
		 * @param bodyType ドライバーのボディ
		 * @param flag DrawHumanのフラグ
		 */
		public void DrawCar(Graphics g, int x, int y, CarData car, int sebId, int color, int driver, int frame, int tire, int bodyType, int flag)
		{
			int carFrame = ClampMin(frame, 0) % resVehicle_.seb[sebId].GetMaxFrame();
			DrawHuman(g, x, y, sebId, carFrame, 1000 + car.id_, 0, -1, color, tire);
			if (driver != -1)
			{
				// 運転席 (車体の上寄り)
				short[] brect = resVehicle_.seb[sebId].GetBoundingRect(carFrame);
				int dy = brect[1] / 2;
				DrawHuman(g, x, y + dy, bodyType, GetBodyFrame(bodyType, frame), driver, flag, -1, color);
			}
		}

		/**
		 * ボディのアニメーションのフレーム
		 * @param counter 経過フレーム
		 */
		public int GetBodyFrame(int sebId, int counter)
		{
			int wait = BODY_PARAMS[sebId][1];
			if (wait <= 0)
			{
				wait = 1;
			}
			return ClampMin(counter, 0) / wait % resBody_.seb[sebId].GetMaxFrame();
		}

		/**
		 * 一時描画の開始 (同じ画面に描く: 原点を退避)
		 */
		public Graphics BeginTempRender(Graphics g)
		{
			tempRenderOrigins_.AddElement(new int[] {g.GetOriginX(), g.GetOriginY()});
			return g;
		}

		/**
		 * 一時描画の終了 (原点を戻す)
		 * @param y 一時描画を置く位置
		 */
		public void EndTempRender(Graphics g, int y)
		{
			if (tempRenderOrigins_.Size() == 0)
			{
				return;
			}
			int[] origin = (int[])tempRenderOrigins_.LastElement();
			tempRenderOrigins_.RemoveElementAt(tempRenderOrigins_.Size() - 1);
			g.SetOrigin(origin[0], origin[1]);
		}

		/**
		 * 一番上のフォームの上に出す
		 */
		public void Push(SubForm f)
		{
			FormManager formMan = FormManager.GetInstance();
			FormBase top = formMan.GetTopForm();
			if (top != null)
			{
				top.Push(f);
			}
			else
			{
				formMan.Push(f);
				f.Init();
			}
		}

		/**
		 * メニューをすべて閉じる
		 */
		public bool RemoveAllMenuForms()
		{
			FormManager formMan = FormManager.GetInstance();
			for (int i = formMan.GetFormCount() - 1; i >= 0; i--)
			{
				FormBase f = formMan.GetForm(i);
				if (f != null && f.GetId() == 5 && ((SubForm)f).IsMenu())
				{
					f.Pop();
				}
			}
			return true;
		}

		/** BGM */
		public void PlayBgm(int no)
		{
			bgm_ = no;
			if (no < 0 || sysSave_ == null || sysSave_.ints[SYSINT_BGM] == 0)
			{
				return;
			}
			jingle_ = -1;
		}

		/** ジングル (BGMに割り込む) */
		public void PlayJingle(int no)
		{
			if (sysSave_ != null && sysSave_.ints[SYSINT_BGM] == 0)
			{
				return;
			}
			jingle_ = no;
		}

		/** 効果音 */
		public void PlaySe(int no)
		{
			if (sysSave_ != null && sysSave_.ints[SYSINT_SE] == 0)
			{
				return;
			}
			se_ = no;
		}

		/**
		 * 指定のヒトのチームカラー画像を用意し、いらない画像は捨てる
		 */
		public void UpdateResource(Vector humans)
		{
			if (humans != updateResourceHumans_)
			{
				updateResourceHumans_ = new Vector();
				for (int i = 0; i < humans.Size(); i++)
				{
					updateResourceHumans_.AddElement(humans.ElementAt(i));
				}
			}
			bool[][] useVehicle = NewUseTable();
			bool[][] useHead = NewUseTable();
			bool[][] useBody = NewUseTable();
			for (int i = 0; i < updateResourceHumans_.Size(); i++)
			{
				Human human = (Human)updateResourceHumans_.ElementAt(i);
				int color = Clamp(human.color_, 0, resCaps_.img.Length - 1);
				int chara = human.characterIndex_;
				if (human.type_ == Human.TYPE_CAR && chara < 1000)
				{
					chara += 1000;
				}
				if (chara >= 1000)
				{
					int body = carData_[chara % 1000].bodyResource_;
					if (body >= 100)
					{
						useVehicle[body % 100][color] = true;
					}
					continue;
				}
				Character character = characters_[chara];
				if (character.head_ >= 100)
				{
					useHead[character.head_ % 100][color] = true;
				}
				for (int j = 0; j < character.body_.Length; j++)
				{
					if (character.body_[j] >= 100)
					{
						useBody[character.body_[j] % 100][color] = true;
					}
				}
			}
			UpdateColorImages(imgVehicle_, useVehicle);
			UpdateColorImages(imgHead_, useHead);
			UpdateColorImages(imgBody_, useBody);
		}

		private bool[][] NewUseTable()
		{
			bool[][] table = new bool[COLOR_IMAGE_NUM][];
			for (int i = 0; i < table.Length; i++)
			{
				table[i] = new bool[resCaps_.img.Length];
			}
			return table;
		}

		private void UpdateColorImages(kairo.unity.ui.Image[][] images, bool[][] use)
		{
			for (int i = 0; i < images.Length; i++)
			{
				for (int j = 0; j < images[i].Length; j++)
				{
					if (use[i][j] && images[i][j] == null)
					{
						images[i][j] = new kairo.unity.ui.Image();
						images[i][j].SetName("color" + i + "_" + j);
					}
					else if (!use[i][j] && images[i][j] != null)
					{
						images[i][j].Dispose();
						images[i][j] = null;
					}
				}
			}
		}

		/**
		 * 部屋にいつも出ているもの (ガレージの車、グループのメンバー)
		 */
		public void AddRoomDefaultResource(Vector humans)
		{
			int teamColor = teamData_[0].color_;
			for (int i = 0; i < garage_.Length; i++)
			{
				if (garage_[i] == null)
				{
					continue;
				}
				Human human = new Human(Human.TYPE_CAR, 1000 + garage_[i].base_);
				human.color_ = garage_[i].color_;
				humans.AddElement(human);
			}
			for (int i = 0; i < groups_.Length; i++)
			{
				Group group = groups_[i];
				if (group.driver_ != -1)
				{
					Human human = new Human(Human.TYPE_STAFF, group.driver_);
					human.color_ = teamColor;
					humans.AddElement(human);
				}
				for (int j = 0; j < group.mechanic_.Size(); j++)
				{
					Human human = new Human(Human.TYPE_STAFF, ((java.lang.JInteger)group.mechanic_.ElementAt(j)).IntValue());
					human.color_ = teamColor;
					humans.AddElement(human);
				}
			}
		}

		/**
		 * left～rightをnum等分したindex番目の範囲 {左, 右}
		 * @param margin 範囲の間の隙間
		 */
		public int[] GetEvenlyDivisionArea(int left, int right, int margin, int index, int num)
		{
			int w = right - left + margin;
			int[] ret = new int[2];
			ret[0] = left + w * index / num;
			ret[1] = left + w * (index + 1) / num - margin;
			return ret;
		}

		/**
		 * ポップアップを進める: 待ち → 表示 → 消える
		 */
		public void FramePopupMessage()
		{
			for (int i = popupMessages_.Size() - 1; i >= 0; i--)
			{
				object[] popupMessage = (object[])popupMessages_.ElementAt(i);
				int[] popupDesc = (int[])popupMessage[1];
				if (popupDesc[POPUP_WAIT] > 0)
				{
					popupDesc[POPUP_WAIT]--;
					continue;
				}
				popupDesc[POPUP_START]++;
				if (popupDesc[POPUP_START] > 16 + popupDesc[POPUP_LENGTH])
				{
					popupMessages_.RemoveElementAt(i);
				}
			}
		}
	}
}
