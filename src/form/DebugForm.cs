/*
 * A debug screen that runs in one of four modes, chosen by state_. Mode 0 is a menu that edits
 * values in apdat_.save_, sets unlock states on data tables, plays or stops sounds and raises
 * garage machine stats. Modes 1, 2 and 3 are viewers for characters, head/body combinations and
 * cars with a driver. Init builds the index lists and hands apdat_.UpdateResource one Human per
 * listed character or car for each colour 0–9, so the viewers draw from requested resources.
 * Update reads keys for the current mode, Draw renders the same mode and advances frame_, and soft
 * label 3 leaves a viewer for the menu or pops the form from the menu.
 */
using System;
using java.util;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using cfg;

namespace form
{
	public class DebugForm : MyFormBase
	{
		/// <summary>
		/// Names for the values of state_, although Update and Draw compare state_ with the
		/// literals 0 to 3 directly.
		/// </summary>
		private const int STATE_MAIN = 0;
		private const int STATE_CHARA = 1;
		private const int STATE_BODY = 2;
		private const int STATE_CAR = 3;
		/// <summary>
		/// Message drawn at the bottom of the menu while wait_ is positive; Draw decrements wait_
		/// once per menu frame, so wait_ = 20 shows the text for 20 drawn frames.
		/// </summary>
		public string text_ = string.Empty;
		/// <summary>
		/// Menu cursor row, 0 to 15, matching both the order of the num++ checks in Update and the
		/// order of the rows array in Draw.
		/// </summary>
		private int select_;
		private int state_;
		private string keyValue_ = string.Empty;
		private int frame_;
		/// <summary>
		/// Position in charaList_ in mode 1 and in carList_ in mode 3; the menu resets it to 0
		/// before entering either mode, because the two lists differ in length.
		/// </summary>
		private int chara_;
		private int[] charaList_;
		private int[] headList_;
		private int[] bodyList_;
		private int[] carList_;
		private int[] driverList_;
		public int wait_;
		private int scrollValue_;
		/// <summary>
		/// In mode 2, picks whether left/right steps the head (0) or the body (1).
		/// </summary>
		private int select2_;
		private bool all_;
		private int keyWait_;
		private int headIndex_;
		private int bodyIndex_;
		/// <summary>
		/// Team colour index shared by all viewers, kept in 0–9 by wrapping.
		/// </summary>
		private int color_;
		/// <summary>
		/// Position in driverList_, stepped only in mode 3.
		/// </summary>
		private int driver_;
		/// <summary>
		/// Value from 0 to 3 that mode 3 passes as the extra last argument of apdat_.DrawHuman for
		/// layer 1.
		/// </summary>
		private int tire_;
		/// <summary>
		/// Indexes into AppData.BGM and AppData.SE respectively; they are reset in Init and wrap at
		/// the array length.
		/// </summary>
		private int soundBGM_;
		private int soundSE_;

		public DebugForm() : base(6)
		{
		}

		public override bool Init()
		{
			base.Init();
			this.canvas_.DecideKeyState();
			base.SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[3], null, null);
			this.state_ = 0;
			Vector vector = new Vector();
			// Characters whose Check(16) is false form charaList_, the list cycled in mode 1. The
			// Vector of JInteger is turned into an int[] by IntegerVectorToIntAry.
			for (int i = 0; i < this.apdat_.characters_.Length; i++)
			{
				data.Character character = this.apdat_.characters_[i];
				if (!character.Check(16))
				{
					vector.AddElement(new java.lang.JInteger(i));
				}
			}
			this.charaList_ = this.apdat_.IntegerVectorToIntAry(vector);
			vector = new Vector();
			// Characters passing Check(4) form driverList_, which mode 3 cycles as the driver
			// drawn in the car.
			for (int j = 0; j < this.apdat_.characters_.Length; j++)
			{
				data.Character character = this.apdat_.characters_[j];
				if (character.Check(4))
				{
					vector.AddElement(new java.lang.JInteger(j));
				}
			}
			this.driverList_ = this.apdat_.IntegerVectorToIntAry(vector);
			// Flag tables of 256 entries each. headList_ and bodyList_ receive every index whose
			// flag is true, in ascending order, and mode 2 cycles through those lists.
			bool[] hasBody = new bool[256];
			bool[] hasHead = new bool[256];
			vector = new Vector();
			for (int k = 0; k < hasHead.Length; k++)
			{
				if (hasHead[k])
				{
					vector.AddElement(new java.lang.JInteger(k));
				}
			}
			this.headList_ = this.apdat_.IntegerVectorToIntAry(vector);
			vector = new Vector();
			for (int l = 0; l < hasBody.Length; l++)
			{
				if (hasBody[l])
				{
					vector.AddElement(new java.lang.JInteger(l));
				}
			}
			this.bodyList_ = this.apdat_.IntegerVectorToIntAry(vector);
			vector = new Vector();
			// carList_ holds every index of carData_ in order, so position and index are equal
			// here.
			for (int m = 0; m < this.apdat_.carData_.Length; m++)
			{
				vector.AddElement(new java.lang.JInteger(m));
			}
			this.carList_ = this.apdat_.IntegerVectorToIntAry(vector);
			// Builds the resource request. It adds ten Humans (colours 0–9) per listed character
			// with first argument 0, then ten per car with first argument 1 and id 1000 + car
			// index, the same offset Draw uses for carChara. Anything already in
			// updateResourceHumans_ is added last. For example, 3 characters and 2 cars give 30 +
			// 20 Humans plus the queued ones.
			Vector humans = new Vector();
			for (int n = 0; n < this.charaList_.Length; n++)
			{
				for (int color = 0; color < 10; color++)
				{
					game.Human human = new game.Human(0, this.charaList_[n]);
					human.team_ = 0;
					human.color_ = color;
					humans.AddElement(human);
				}
			}
			for (int car = 0; car < this.carList_.Length; car++)
			{
				for (int color = 0; color < 10; color++)
				{
					game.Human human = new game.Human(1, 1000 + this.carList_[car]);
					human.team_ = 0;
					human.color_ = color;
					humans.AddElement(human);
				}
			}
			for (int i = 0; i < this.apdat_.updateResourceHumans_.Size(); i++)
			{
				humans.AddElement(this.apdat_.updateResourceHumans_.ElementAt(i));
			}
			this.apdat_.UpdateResource(humans);
			this.soundBGM_ = 0;
			this.soundSE_ = 0;
			return true;
		}

		/// <summary>
		/// Handles one frame of input for the current mode. It returns true in every case except
		/// leaving from the menu, where it returns the result of formMan_.Pop.
		/// </summary>
		public override bool Update()
		{
			base.Update();
			if (this.state_ == 0)
			{
				// num is incremented once per row block, so each row's index is its position in
				// this sequence. After the last block, num equals the row count (16) used for
				// cursor wrapping. Adding or reordering a block must be matched in the rows array
				// in Draw.
				int num = 0;
				if (this.select_ == num++)
				{
					if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						// Row 0 steps save_.lngs[0] by 1000. ClampMin is given 0 as its bound on
						// the way down, and no upper bound is applied on the way up.
						this.apdat_.save_.lngs[0] = AppData.ClampMin(this.apdat_.save_.lngs[0] - 1000L, 0L);
					}
					if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						this.apdat_.save_.lngs[0] = this.apdat_.save_.lngs[0] + 1000L;
					}
				}
				if (this.select_ == num++)
				{
					if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						// Row 1 steps save_.ints[22] by 10, with 0 as the ClampMin bound on the
						// way down.
						this.apdat_.save_.ints[22] = AppData.ClampMin(this.apdat_.save_.ints[22] - 10, 0);
					}
					if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						this.apdat_.save_.ints[22] = this.apdat_.save_.ints[22] + 10;
					}
				}
				if (this.select_ == num++)
				{
					if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						// Rows 2 and 3 step their values by 1 with 0 as the lower bound. Row 3
						// also passes 11 to ClampMax on the way up, and Draw shows both values
						// plus 1.
						this.apdat_.save_.ints[0] = AppData.ClampMin(this.apdat_.save_.ints[0] - 1, 0);
					}
					if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						this.apdat_.save_.ints[0] = this.apdat_.save_.ints[0] + 1;
					}
				}
				if (this.select_ == num++)
				{
					if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						this.apdat_.save_.ints[1] = AppData.ClampMin(this.apdat_.save_.ints[1] - 1, 0);
					}
					if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						this.apdat_.save_.ints[1] = AppData.ClampMax(this.apdat_.save_.ints[1] + 1, 11);
					}
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					// ORs 255 into save_.ints[6]; the entry and sponsor rows below OR in 1 and 2,
					// which already lie inside that mask.
					this.apdat_.save_.ints[6] |= 255;
					this.text_ = "フラグALL";
					this.wait_ = 20;
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					// Every non-null carData_ entry gets ChangeState(1), and null slots are
					// skipped; parts below use state 2, while entries and sponsors use 1.
					for (int i = 0; i < this.apdat_.carData_.Length; i++)
					{
						if (this.apdat_.carData_[i] != null)
						{
							this.apdat_.carData_[i].ChangeState(1);
						}
					}
					this.text_ = "車種ALL";
					this.wait_ = 20;
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					for (int j = 0; j < this.apdat_.partsData_.Length; j++)
					{
						if (this.apdat_.partsData_[j] != null)
						{
							this.apdat_.partsData_[j].ChangeState(2);
						}
					}
					this.text_ = "パーツALL";
					this.wait_ = 20;
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					for (int k = 0; k < this.apdat_.entryData_.Length; k++)
					{
						if (this.apdat_.entryData_[k] != null)
						{
							this.apdat_.entryData_[k].ChangeState(1);
						}
					}
					this.text_ = "エントリーALL";
					this.wait_ = 20;
					this.apdat_.save_.ints[6] |= 1;
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					for (int l = 0; l < this.apdat_.sponsorData_.Length; l++)
					{
						if (this.apdat_.sponsorData_[l] != null)
						{
							this.apdat_.sponsorData_[l].ChangeState(1);
						}
					}
					this.text_ = "スポンサーALL";
					this.wait_ = 20;
					this.apdat_.save_.ints[6] |= 2;
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					// Levels up only while save_.ints[16] is below GetRoomLevelMax. An exception
					// from RoomLevelUp is logged, and the success message is still shown.
					if (this.apdat_.save_.ints[16] < this.apdat_.GetRoomLevelMax())
					{
						try
						{
							this.apdat_.RoomLevelUp();
						}
						catch (Exception t)
						{
							Log.Info(t);
						}
						this.text_ = "規模拡大";
						this.wait_ = 20;
					}
					else
					{
						this.text_ = "最大です";
						this.wait_ = 20;
					}
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					// Row 10 opens the character viewer at its first entry. Row 11 opens the car
					// viewer and also resets the driver cursor.
					this.chara_ = 0;
					this.state_ = 1;
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					this.chara_ = 0;
					this.driver_ = 0;
					this.state_ = 3;
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					// Each press adds 10 to the four status_ values and to durability_ of every
					// non-null garage entry. This message stays for only 5 frames.
					for (int m = 0; m < this.apdat_.garage_.Length; m++)
					{
						if (this.apdat_.garage_[m] != null)
						{
							this.apdat_.garage_[m].status_[0] += 10;
							this.apdat_.garage_[m].status_[1] += 10;
							this.apdat_.garage_[m].status_[2] += 10;
							this.apdat_.garage_[m].status_[3] += 10;
							this.apdat_.garage_[m].durability_ += 10;
						}
					}
					this.text_ = "全マシンを+10強化しました";
					this.wait_ = 5;
				}
				if (this.select_ == num++)
				{
					if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						// Adding Length before the modulo keeps the index non-negative. For
						// example, with 12 tracks, 0 − 1 + 12 = 11 wraps to the last track.
						this.soundBGM_ = (this.soundBGM_ - 1 + AppData.BGM.Length) % AppData.BGM.Length;
					}
					if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						this.soundBGM_ = (this.soundBGM_ + 1) % AppData.BGM.Length;
					}
					if (this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						this.apdat_.PlayBgm(AppData.BGM[this.soundBGM_]);
					}
				}
				if (this.select_ == num++)
				{
					if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						this.soundSE_ = (this.soundSE_ - 1 + AppData.SE.Length) % AppData.SE.Length;
					}
					if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						this.soundSE_ = (this.soundSE_ + 1) % AppData.SE.Length;
					}
					if (this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
					{
						this.apdat_.PlaySe(AppData.SE[this.soundSE_]);
					}
				}
				if (this.select_ == num++ && this.canvas_.CheckKeyPulse(KEYBIT_SELECT))
				{
					// Stops only the BGM sounds whose GetState() returns 2 and leaves the others
					// untouched.
					for (int n = 0; n < AppData.BGM.Length; n++)
					{
						if (this.apdat_.resSound_.sound[AppData.BGM[n]].GetState() == 2)
						{
							this.apdat_.resSound_.sound[AppData.BGM[n]].Stop();
						}
					}
				}
				// Cursor wraps over num rows: up from 0 goes to 15, and down from 15 goes to 0.
				if (this.canvas_.CheckKeyRepeat(KEYBIT_UP))
				{
					this.select_ = (this.select_ - 1 + num) % num;
				}
				if (this.canvas_.CheckKeyRepeat(KEYBIT_DOWN))
				{
					this.select_ = (this.select_ + 1 + num) % num;
				}
				if (this.apdat_.IsPushSoftLabel(3))
				{
					return this.formMan_.Pop();
				}
			}
			else if (this.state_ == 1)
			{
				// Up/down cycle the colour and left/right cycle through charaList_. The modulo
				// needs charaList_ to be non-empty.
				if (this.canvas_.CheckKeyRepeat(KEYBIT_UP))
				{
					this.color_ = (this.color_ - 1 + 10) % 10;
				}
				if (this.canvas_.CheckKeyRepeat(KEYBIT_DOWN))
				{
					this.color_ = (this.color_ + 1 + 10) % 10;
				}
				if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
				{
					this.chara_ = (this.chara_ - 1 + this.charaList_.Length) % this.charaList_.Length;
				}
				if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
				{
					this.chara_ = (this.chara_ + 1 + this.charaList_.Length) % this.charaList_.Length;
				}
				if (this.apdat_.IsPushSoftLabel(3))
				{
					this.state_ = 0;
				}
			}
			else if (this.state_ == 2)
			{
				// Up/down change color_ and select2_ in the same press, because both pairs test
				// the same keys.
				if (this.canvas_.CheckKeyRepeat(KEYBIT_UP))
				{
					this.color_ = (this.color_ - 1 + 10) % 10;
				}
				if (this.canvas_.CheckKeyRepeat(KEYBIT_DOWN))
				{
					this.color_ = (this.color_ + 1 + 10) % 10;
				}
				if (this.canvas_.CheckKeyRepeat(KEYBIT_UP))
				{
					this.select2_ = (this.select2_ - 1 + 2) % 2;
				}
				if (this.canvas_.CheckKeyRepeat(KEYBIT_DOWN))
				{
					this.select2_ = (this.select2_ + 1) % 2;
				}
				// Left/right step through headList_ or bodyList_, depending on select2_. Each list
				// must be non-empty for the modulo.
				if (this.select2_ == 0)
				{
					if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						this.headIndex_ = (this.headIndex_ - 1 + this.headList_.Length) % this.headList_.Length;
					}
					if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						this.headIndex_ = (this.headIndex_ + 1 + this.headList_.Length) % this.headList_.Length;
					}
				}
				if (this.select2_ == 1)
				{
					if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
					{
						this.bodyIndex_ = (this.bodyIndex_ - 1 + this.bodyList_.Length) % this.bodyList_.Length;
					}
					if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
					{
						this.bodyIndex_ = (this.bodyIndex_ + 1 + this.bodyList_.Length) % this.bodyList_.Length;
					}
				}
				if (this.apdat_.IsPushSoftLabel(3))
				{
					this.state_ = 0;
				}
			}
			else if (this.state_ == 3)
			{
				if (this.canvas_.CheckKeyRepeat(KEYBIT_UP))
				{
					this.color_ = (this.color_ - 1 + 10) % 10;
				}
				if (this.canvas_.CheckKeyRepeat(KEYBIT_DOWN))
				{
					this.color_ = (this.color_ + 1 + 10) % 10;
				}
				// Left/right step through carList_ using the shared chara_ cursor.
				if (this.canvas_.CheckKeyRepeat(KEYBIT_LEFT))
				{
					this.chara_ = (this.chara_ - 1 + this.carList_.Length) % this.carList_.Length;
				}
				if (this.canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
				{
					this.chara_ = (this.chara_ + 1 + this.carList_.Length) % this.carList_.Length;
				}
				// Raw key bits are tested here: 2 and 4 step the driver through driverList_, and
				// 128 and 256 step tire_ through 0–3.
				if (this.canvas_.CheckKeyRepeat(2))
				{
					this.driver_ = (this.driver_ - 1 + this.driverList_.Length) % this.driverList_.Length;
				}
				if (this.canvas_.CheckKeyRepeat(4))
				{
					this.driver_ = (this.driver_ + 1 + this.driverList_.Length) % this.driverList_.Length;
				}
				if (this.canvas_.CheckKeyRepeat(128))
				{
					this.tire_ = (this.tire_ - 1 + 4) % 4;
				}
				if (this.canvas_.CheckKeyRepeat(256))
				{
					this.tire_ = (this.tire_ + 1 + 4) % 4;
				}
				if (this.apdat_.IsPushSoftLabel(3))
				{
					this.state_ = 0;
				}
			}
			return true;
		}

		/// <summary>
		/// Clears the screen to black, then draws the current mode. Modes 1–3 repaint a grey
		/// background and advance frame_ once per call, so animation speed follows the draw rate.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
			g.FillRect(0f, 0f, MyConfig.SCREEN_WIDTH, MyConfig.SCREEN_HEIGHT);
			if (this.state_ == 0)
			{
				// Each row is {label, value}. The order must match the num++ sequence in Update,
				// because select_ marks the row at the same index. The BGM and SE values are names
				// looked up in resSound_.list_[2] by the sound id taken from AppData.BGM or
				// AppData.SE.
				string[][] rows = new string[][]
				{
					new string[]
					{
						"資金",
						AppData.CommaSeparate(this.apdat_.save_.lngs[0]) + " 円"
					},
					new string[]
					{
						"研究データ",
						this.apdat_.save_.ints[22] + " P"
					},
					new string[]
					{
						"年",
						this.apdat_.save_.ints[0] + 1 + " 年"
					},
					new string[]
					{
						"月",
						this.apdat_.save_.ints[1] + 1 + " 月"
					},
					new string[]
					{
						"フラグALL",
						string.Empty
					},
					new string[]
					{
						"車種ALL",
						string.Empty
					},
					new string[]
					{
						"パーツALL",
						string.Empty
					},
					new string[]
					{
						"ｴﾝﾄﾘｰALL",
						string.Empty
					},
					new string[]
					{
						"ｽﾎﾟﾝｻｰALL",
						string.Empty
					},
					new string[]
					{
						"規模",
						"Lv." + (this.apdat_.save_.ints[16] + 1)
					},
					new string[]
					{
						"ｷｬﾗｸﾀ確認",
						string.Empty
					},
					new string[]
					{
						"車確認",
						string.Empty
					},
					new string[]
					{
						"ﾏｼﾝ強化",
						string.Empty
					},
					new string[]
					{
						"BGM",
						this.apdat_.resSound_.list_[2][AppData.BGM[this.soundBGM_]]
					},
					new string[]
					{
						"SE",
						this.apdat_.resSound_.list_[2][AppData.SE[this.soundSE_]]
					},
					new string[]
					{
						"BGM停止",
						string.Empty
					}
				};
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				for (int i = 0; i < rows.Length; i++)
				{
					// Rows are 14 px apart starting at y = 10, with labels at x 20, values at x
					// 120 and the cursor mark at x 5, so the 16th row sits at y = 220.
					g.DrawString(rows[i][0], 20f, 10 + i * 14);
					g.DrawString(rows[i][1], 120f, 10 + i * 14);
					if (this.select_ == i)
					{
						g.DrawString("○", 5f, 10 + i * 14);
					}
				}
				// The post-decrement tests the old value, so wait_ = 1 still draws once and then
				// drops to 0.
				if (this.wait_-- > 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 255, 255));
					g.DrawString(this.text_, 2f, MyConfig.SCREEN_HEIGHT - 14);
				}
			}
			else if (this.state_ == 1)
			{
				int color = this.color_;
				// Wrapping at int.MaxValue resets frame_ to 0 instead of letting it overflow into
				// negative values.
				this.frame_ = (this.frame_ + 1) % int.MaxValue;
				// chara_ is a position in charaList_; the header prints that position, while the
				// drawing uses the character index looked up through it.
				int charaIndex = this.charaList_[this.chara_];
				g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				g.FillRect(0f, 0f, MyConfig.SCREEN_WIDTH, MyConfig.SCREEN_HEIGHT);
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString("キャラ  << " + StringUtil.FormatString(java.lang.JString.ValueOf(this.chara_), 2) + " >>", 20f, 10f);
				data.Character character = this.apdat_.characters_[charaIndex];
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString(character.name_, 20f, 24f);
				g.DrawString("↑" + AppData.TEAMCOLOR_NAME[this.color_] + "↓", 140f, 10f);
				// Characters passing Check(4) use poses 1, 3 and 4 in the first row and get an
				// extra bottom row with poses 25 and 26; other characters use 8, 10 and 11. Poses
				// 4 and 26 take their frame from GetBodyFrame of 3 and 25.
				if (character.Check(4))
				{
					this.apdat_.DrawHuman(g, 15, 70, 1, this.apdat_.GetBodyFrame(1, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 44, 70, 3, this.apdat_.GetBodyFrame(3, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 73, 70, 4, this.apdat_.GetBodyFrame(3, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 15, 102, 17, this.apdat_.GetBodyFrame(17, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 44, 102, 18, this.apdat_.GetBodyFrame(18, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 73, 102, 19, this.apdat_.GetBodyFrame(19, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 102, 102, 20, this.apdat_.GetBodyFrame(20, this.frame_), character.id_, 0, -1, color);
					// Pose 14 is drawn with frame pairs 0/1, 2/3, 4/5 and 6/7. frame_/8%2 switches
					// within each pair every 8 frames, so frame_ 8–15 gives frames 1, 3, 5 and 7.
					this.apdat_.DrawHuman(g, 15, 134, 14, 0 + this.frame_ / 8 % 2, character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 44, 134, 14, 2 + this.frame_ / 8 % 2, character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 73, 134, 14, 4 + this.frame_ / 8 % 2, character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 102, 134, 14, 6 + this.frame_ / 8 % 2, character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 15, 166, 25, this.apdat_.GetBodyFrame(25, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 44, 166, 26, this.apdat_.GetBodyFrame(25, this.frame_), character.id_, 0, -1, color);
				}
				else
				{
					this.apdat_.DrawHuman(g, 15, 70, 8, this.apdat_.GetBodyFrame(8, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 44, 70, 10, this.apdat_.GetBodyFrame(10, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 73, 70, 11, this.apdat_.GetBodyFrame(11, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 15, 102, 17, this.apdat_.GetBodyFrame(17, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 44, 102, 18, this.apdat_.GetBodyFrame(18, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 73, 102, 19, this.apdat_.GetBodyFrame(19, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 102, 102, 20, this.apdat_.GetBodyFrame(20, this.frame_), character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 15, 134, 14, 0 + this.frame_ / 8 % 2, character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 44, 134, 14, 2 + this.frame_ / 8 % 2, character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 73, 134, 14, 4 + this.frame_ / 8 % 2, character.id_, 0, -1, color);
					this.apdat_.DrawHuman(g, 102, 134, 14, 6 + this.frame_ / 8 % 2, character.id_, 0, -1, color);
				}
			}
			else if (this.state_ == 3)
			{
				int color = this.color_;
				this.frame_ = (this.frame_ + 1) % int.MaxValue;
				int carIndex = this.carList_[this.chara_];
				g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				g.FillRect(0f, 0f, MyConfig.SCREEN_WIDTH, MyConfig.SCREEN_HEIGHT);
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString("車  << " + StringUtil.FormatString(java.lang.JString.ValueOf(this.chara_), 2) + " >>", 20f, 10f);
				g.DrawString("↑" + AppData.TEAMCOLOR_NAME[this.color_] + "↓", 140f, 10f);
				// Shows the driver position, the list length and the name of the character at that
				// position, followed by the tire_ value out of 4.
				g.DrawString(string.Concat(new object[]
				{
					"<<1 [",
					this.driver_,
					"/",
					this.driverList_.Length,
					"] ",
					this.apdat_.characters_[this.driverList_[this.driver_]].name_,
					" 2>>"
				}), 80f, 24f);
				g.DrawString(string.Concat(new object[]
				{
					"<<7 [",
					this.tire_,
					"/",
					4,
					"]  8>>"
				}), 80f, 38f);
				data.CarData carData = this.apdat_.carData_[carIndex];
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawString(carData.name_, 20f, 24f);
				int driverChara = this.driverList_[this.driver_];
				// Draws the car in eight cells, four per row, 55 px apart from (30, 90), with the
				// second row 40 px lower; for example, i = 5 lands at (85, 130). i is also the
				// sprite frame, so each cell shows a different frame.
				for (int i = 0; i < 8; i++)
				{
					int x = 30 + i % 4 * 55;
					int y = 90 + 40 * (i / 4);
					int carChara = carData.id_ + 1000;
					// Layers are drawn in order: 2, then 1 with tire_ and frame i + 8 when
					// frame_/2 is odd, then 0, then the driver at GetDriverOffset(i), and then
					// layer 3 only for cars passing Check(2). For cars passing Check(4), y rises
					// one pixel in alternate 3-frame blocks, which moves every layer after layer
					// 1.
					this.apdat_.DrawHuman(g, x, y, 2, i, carChara, 0, -1, color);
					this.apdat_.DrawHuman(g, x, y, 1, i + ((this.frame_ / 2 % 2 == 1) ? 8 : 0), carChara, 0, -1, color, this.tire_);
					if (carData.Check(4) && this.frame_ / 3 % 2 == 1)
					{
						y--;
					}
					this.apdat_.DrawHuman(g, x, y, 0, i, carChara, 0, -1, color);
					int[] driverOffset = carData.GetDriverOffset(i);
					this.apdat_.DrawHuman(g, x + driverOffset[0], y + driverOffset[1], 2, i, driverChara, 0, -1, color);
					if (carData.Check(2))
					{
						this.apdat_.DrawHuman(g, x, y, 3, i, carChara, 0, -1, color);
					}
				}
			}
			else if (this.state_ == 2)
			{
				this.frame_ = (this.frame_ + 1) % int.MaxValue;
				g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				g.FillRect(0f, 0f, MyConfig.SCREEN_WIDTH, MyConfig.SCREEN_HEIGHT);
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				// The row that select2_ picks gets the << >> arrows, and the other row is padded
				// with spaces to the same width.
				if (this.select2_ == 0)
				{
					g.DrawString("頭  << " + StringUtil.FormatString(java.lang.JString.ValueOf(this.headList_[this.headIndex_]), 2) + " >>", 20f, 10f);
				}
				else
				{
					g.DrawString("頭     " + StringUtil.FormatString(java.lang.JString.ValueOf(this.headList_[this.headIndex_]), 2) + "   ", 20f, 10f);
				}
				if (this.select2_ == 1)
				{
					g.DrawString("体  << " + StringUtil.FormatString(java.lang.JString.ValueOf(this.bodyList_[this.bodyIndex_]), 2) + " >>", 20f, 24f);
				}
				else
				{
					g.DrawString("体     " + StringUtil.FormatString(java.lang.JString.ValueOf(this.bodyList_[this.bodyIndex_]), 2) + "   ", 20f, 24f);
				}
				// Draws the same head/body pair four times, 29 px apart, with sprite set 1 and
				// frame 0, using this class's DrawHuman rather than apdat_.DrawHuman.
				for (int j = 0; j < 4; j++)
				{
					this.DrawHuman(g, 15 + j * 29, 102, 1, 0, this.bodyList_[this.bodyIndex_], this.headList_[this.headIndex_]);
				}
			}
		}

		/// <summary>
		/// Draws every sprite of the given frame from resBody_.seb[sebId]. Sprite fields used are:
		/// [1] the image slot, [2] and [3] the width and height, [4] and [5] passed as the last
		/// DrawImage arguments, and [6] and [7] the offset from (x, y).
		/// </summary>
		public void DrawHuman(Graphics g, int x, int y, int sebId, int frame, int body, int head)
		{
			ResourceManager resourceManager = this.apdat_.resBody_;
			foreach (int[] sprite in resourceManager.seb[sebId].GetSprites(frame))
			{
				Image[] img = resourceManager.img;
				int w = sprite[2];
				int h = sprite[3];
				int imgIndex = sprite[1];
				// A slot below 0 draws nothing, and slot 0 takes the head image from resHead_.
				// Slots 1–9 are skipped. Slot 10 or above takes the body image: a body below 100
				// maps to img[10 + body], so body 7 gives img[17], while a body of 100 or more is
				// used directly.
				if (imgIndex >= 0)
				{
					if (imgIndex == 0)
					{
						img = this.apdat_.resHead_.img;
						imgIndex = head;
					}
					else
					{
						if (imgIndex < 10)
						{
							continue;
						}
						imgIndex = body;
						if (body < 100)
						{
							imgIndex = 10 + body;
						}
						else
						{
							imgIndex = body;
						}
					}
					g.DrawImage(img[imgIndex], x + sprite[6], y + sprite[7], w, h, sprite[4], sprite[5]);
				}
			}
		}

		public override bool Resume()
		{
			return base.Resume();
		}

		public override bool Finish()
		{
			base.Finish();
			return true;
		}

		public override bool CheckMainWindow()
		{
			return false;
		}
	}
}
