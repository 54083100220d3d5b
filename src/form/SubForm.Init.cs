/*
 * Sets up one sub-screen according to type_ by building its menu entries, selection lists and
 * display tables from the shared game data in apdat_. Each branch fills the screen's own fields,
 * mostly list1_ to list5_, qlist1_, qlist2_ and value1_ to value3_, with indices into apdat_
 * arrays, often ordered by simple bubble sorts. Several branches read fields the caller must set
 * first: list1_ (take-cars, circuit info, race entry, parts change), qlist1_ (level-up), list4_
 * (developed parts), plus arg1_ to arg3_ and value1_. Some branches also change game state: the
 * tune-up and level-up screens apply the stat gains themselves, setup writes the car's drive
 * bonuses and save slot 35, and many branches fire one-time tutorial events. Init returns true in
 * every case.
 */
using java.lang;
using java.util;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using game;
using data;
using @base;

namespace form {
	/**
	 * サブ画面
	 */
	public partial class SubForm : MyFormBase{
		/// <summary>
		/// Calls the base Init and resets the key state, the jingle and the frame counter before
		/// the type dispatch. Later branches may override these, as TYPE_GETITEM does with jingle_.
		/// </summary>
		public override bool Init() {
			base.Init();
			canvas_.DecideKeyState();
			// -1 is the default here. Only TYPE_GETITEM replaces it, with 5.
			jingle_ = -1;
			frame_ = 0;

			// Scratch vector that many branches reuse. Each branch assigns a new Vector before it
			// uses ary, so nothing carries over from one branch to another.
			Vector ary;

			SetSoftlabel();

			// Home menu. The order of the AddMenu calls below sets the order of the entries. The
			// second argument is 1 or 0, computed from the save state.
			if (type_ == TYPE_MAIN_MENU) {
				// ホーム
				menus_ = null;
				// state stays true unless the check below finds no free race to enter.
				bool state = true;

				// 出走レースがないか調べる
				if ((BitUtil.Check(apdat_.save_.ints[6], 1) == false)
					&& apdat_.save_.ints[23] == -1) {
					int count = 0;
					// Counts entries that have state_ 1, no weeks left to wait, and the free type.
					// A count of zero makes the entry item get 0.
					for (int i=0; i<apdat_.entryData_.Length; i++) {
						EntryData data = apdat_.entryData_[i];
						if (data.state_ == 1 &&
							data.appearWeeksWait_ == 0 &&
							data.type_ == EntryData.TYPE_FREE) {
							count ++;
						}
					}
					if (count == 0) {
						state = false;
					}
				}

				bool edit = false;
				// Stops at the first item with category 1 and state 1, so edit only records
				// whether at least one such item exists.
				for (int i=0; i<apdat_.itemData_.Length; i++) {
					if (apdat_.itemData_[i].category_ == 1 &&
						apdat_.itemData_[i].state_ == 1) {
						edit = true;
						break;
					}
				}

				AddMenu(MENU_ENTRY, state ? 1 : 0);
				AddMenu(MENU_MACHINE, 1);
				// The lab and tune entries are added only when flag 8 of save int 6 is set.
				// Otherwise the menu has five entries.
				if (BitUtil.Check(apdat_.save_.ints[6], 8)) {
					AddMenu(MENU_LAB, edit ? 1 : 0);
					AddMenu(MENU_TUNE, 1);
				}
				AddMenu(MENU_TALENT, 1);
				AddMenu(MENU_OFFICE, 1);
				AddMenu(MENU_SYSTEM, 1);

				// Resets value1_ each time the home menu is built.
				value1_ = 0;
			}
			else
			if (type_ == TYPE_RACE_MENU ){
				// レース情報

				menus_ = null;
				AddMenu(MENU_CONFIG, 1);
				AddMenu(MENU_TUTORIAL, 1);
				AddMenu(MENU_RETIRE, 1);
			}
			else
			if (type_ == TYPE_OFFICE_MENU) {
				// スカウト

				if (BitUtil.Check(apdat_.save_.ints[6], 2)) {
					AddMenu(MENU_SPONSOR, 1);
				}
				AddMenu(MENU_MEMBERLIST, 1); // 未スカウトのドライバー一覧
				AddMenu(MENU_BALANCE_SHEET, 1); // ドライバー移籍金
				AddMenu(MENU_TEAM_INFO, 1); // メカニック移籍料
			}
			else
			if (type_ == TYPE_TUNE_MENU) {
				// 開発

				AddMenu(MENU_CARTUNE, 1);
				AddMenu(MENU_TUNEUP, 1);
			}
			else
			if (type_ == TYPE_MEMBER_MENU) {
				// メンバーメニュー

				AddMenu(MENU_DISMISSAL, 1);
				// Replace gets 0 when there is at most one group.
				AddMenu(MENU_REPLACE, apdat_.groups_.Length <= 1 ? 0 : 1);
			}
			else
			if (type_ == TYPE_SYSTEM_MENU) {
				// マシーン開発

				AddMenu(MENU_SAVE, 1);
				AddMenu(MENU_CONFIG, 1);
				AddMenu(MENU_TUTORIAL, 1);
				AddMenu(MENU_RANKING, 1);
				AddMenu(MENU_EXIT, 1);
				AddMenu(MENU_TITLE, 1);
			}
			else
			if (type_ == TYPE_TALENT_MENU) {
				// 才能メニュー

				// スカウトメニューの表示
				bool membersExist = false;	// メンバーが存在しているかどうか
				// Each flag is set in a single pass over all groups. membersExist becomes true as
				// soon as any group has either a driver or at least one mechanic.
				bool driverExist = false;
				bool mechanicExist = false;
				for (int i=0; i<apdat_.groups_.Length; i++) {
					Group group = apdat_.groups_[i];
					if (group.driver_ != -1) {
						driverExist = true;
						membersExist = true;
					}
					if (group.mechanic_.Size() > 0) {
						mechanicExist = true;
						membersExist = true;
					}
				}

				AddMenu(MENU_LEVELUP, mechanicExist ? 1 : 0);	// メカニック配置
				AddMenu(MENU_RECRUIT, 1);	// メカニック交代

				AddMenu(MENU_DISMISSAL, membersExist ? 1 : 0);	// メンバー情報
			}
			else
			if (type_ == TYPE_ENTRY_MENU) {
				// 準備メニュー

				// 開催するレースない?
				int raceEntryNum = 0;
				// Counts entries that have state_ 1 and no weeks left to wait. Grand prix entries
				// go into raceEntryNum, and every other type goes into eventNum.
				int eventNum = 0;
				for (int i=0; i<apdat_.entryData_.Length; i++) {
					EntryData data = apdat_.entryData_[i];
					if (data.state_ == 1 &&
						data.appearWeeksWait_ == 0) {
						if (data.type_ == EntryData.TYPE_GRANDPRIX) {
							raceEntryNum ++;
						}
						else {
							eventNum ++;
						}
					}
				}
				// The four conditions are independent. For example, with today's entry set (not
				// -1) and save int 23 at -1, the menu gets grass race, program and rank, but no
				// grand prix item.
				if (apdat_.save_.ints[SceneData.INT_TODAYENTRYDATA] == -1 && BitUtil.Check(apdat_.save_.ints[6], 1)) {
					AddMenu(MENU_GRANDPRIX, raceEntryNum > 0 ? 1 : 0);
				}
				if (apdat_.save_.ints[23] == -1) {
					AddMenu(MENU_GRASSRACE, eventNum > 0 ? 1 : 0);
				}
				if (apdat_.save_.ints[SceneData.INT_TODAYENTRYDATA] != -1 ||
					apdat_.save_.ints[23] != -1) {
					AddMenu(MENU_PROGRAM, 1);
				}
				if (apdat_.save_.ints[SceneData.INT_TODAYENTRYDATA] != -1) {
					AddMenu(MENU_RANK, 1);
				}
			}
			else
			if (type_ == TYPE_TAKECARS) {
				// 持込みカーの選択

				for (int i=0; i<list1_.Length; i++) {
					// list1_ must already hold ids from the caller. Each id is offset by 1000 for
					// the Human, and every human takes the color passed in arg1_.
					Human human = new Human(1, 1000 + list1_[i]);
					human.color_ = arg1_;
					apdat_.updateResourceHumans_.AddElement(human);
				}
				// UpdateResource runs once, after all humans are appended to the shared
				// updateResourceHumans_ vector.
				apdat_.UpdateResource(apdat_.updateResourceHumans_);
			}
			else
			if (type_ == TYPE_TUNE_PARTS_LIST) {
				// パーツ一覧

				ary = new Vector();
				// Collects every part whose state_ is 2.
				for (int i=0; i<apdat_.partsData_.Length; i++) {
					if (apdat_.partsData_[i].state_ == 2) {
						ary.AddElement(new JInteger(i));
					}
				}
				int[] ary2 = apdat_.IntegerVectorToIntAry(ary);
				// Bubble sort, ascending on type_*1000 - rank_. This groups parts by type and puts
				// higher ranks first within a type. Example: type 1 rank 5 gives 995, type 1 rank
				// 3 gives 997, type 2 rank 0 gives 2000, so the order is rank 5, rank 3, then the
				// type-2 part. Swaps happen only on a strictly greater key, so equal keys keep
				// their order.
				for (int i=0; i<ary2.Length-1; i++) {
					for (int j=ary2.Length-1; j>i; j--) {
						int value1 = apdat_.partsData_[ary2[j-1]].type_ * 1000 - apdat_.partsData_[ary2[j-1]].rank_;
						int value2 = apdat_.partsData_[ary2[j  ]].type_ * 1000 - apdat_.partsData_[ary2[j  ]].rank_;
						if (value1 > value2) {
							int wk = ary2[j];
							ary2[j] = ary2[j-1];
							ary2[j-1] = wk;
						}
					}
				}
				Vector ary3 = new Vector();
				Vector ary4 = new Vector();
				// Splits the sorted parts into one array per part type and keeps the sorted order
				// inside each. Types with no parts get no tab, so ary4 holds only the type ids
				// that are present.
				for (int i=0; i<apdat_.partsTypeData_.Length; i++) {
					ary = new Vector();
					for (int j=0; j<ary2.Length; j++) {
						PartsData data = apdat_.partsData_[ary2[j]];
						if (data.type_ == i) {
							ary.AddElement(new JInteger(ary2[j]));
						}
					}
					if (ary.Size() > 0) {
						ary4.AddElement(new JInteger(i));
						ary3.AddElement(apdat_.IntegerVectorToIntAry(ary));
					}
				}
				// Tab 0 is reserved. list1_[0] is -1 and qlist1_[0] is filled below. Tabs 1 and up
				// pair a type id in list1_ with that type's part indices in qlist1_.
				qlist1_ = new int[ary3.Size()+1][];
				list1_ = new int[ary3.Size()+1];
				list1_[0] = -1;
				for (int i=0; i<ary3.Size(); i++) {
					list1_[i+1] = ((JInteger)ary4.ElementAt(i)).IntValue();
					qlist1_[i+1] = ((int[])ary3.ElementAt(i));
				}
				ary = new Vector();
				// Tab 0 gets every listed part, joined in tab order. This equals the sorted list
				// from above, because the sort already grouped parts by type.
				for (int i=1; i<qlist1_.Length; i++) {
					for (int j=0; j<qlist1_[i].Length; j++) {
						ary.AddElement( new JInteger(qlist1_[i][j]));
					}
				}
				qlist1_[0] = apdat_.IntegerVectorToIntAry(ary);

				// One zeroed slot per tab, including tab 0.
				list3_ = new int[ary3.Size()+1];
				list4_ = new int[ary3.Size()+1];
			}
			else
			if (type_ == TYPE_TUNE_MACHINE_LIST) {
				// マシーン一覧

				ary = new Vector();
				// Collects owned cars (state_ 1), then bubble-sorts them by -rank_ ascending,
				// which means rank descending. Equal ranks keep their original order.
				for (int i=0; i<apdat_.carData_.Length; i++) {
					if (apdat_.carData_[i].state_ == 1) {
						ary.AddElement(new JInteger(i));
					}
				}
				list1_ = apdat_.IntegerVectorToIntAry(ary);
				for (int i=0; i<list1_.Length-1; i++) {
					for (int j=list1_.Length-1; j>i; j--) {
						int value1 = -apdat_.carData_[list1_[j-1]].rank_;
						int value2 = -apdat_.carData_[list1_[j  ]].rank_;
						if (value1 > value2) {
							int wk = list1_[j];
							list1_[j] = list1_[j-1];
							list1_[j-1] = wk;
						}
					}
				}
			}
			else
			if (type_ == TYPE_CIRCUIT_INFO ) {
				// レース情報

				EntryData entryData = apdat_.entryData_[arg1_];
				if (refImgCircuits_ == false) {
					imgCircuits_ = new kairo.unity.ui.Image[list1_.Length];
					for (int i=0; i<list1_.Length; i++) {
						CircuitData data = apdat_.circuitData_[entryData.circuits_[list1_[i]][0]];
						imgCircuits_[i] = ResourceManager.LoadImage(apdat_.mapImageSource_[data.course_]);
					}
				}
			}
			else
			if (type_ == TYPE_TRAINING) {
				// 訓練

				Vector ary2 = new Vector();
				// Lists active trainings. It then pads the list with -1 up to a multiple of 5, one
				// page holding 5 rows.
				for (int i=0; i<apdat_.trainingData_.Length; i++) {
					TrainingData data = apdat_.trainingData_[i];
					if (data.state_ == 1) {
						ary2.AddElement(new JInteger(i));
					}
				}
				int dataNum = ary2.Size();
				// Number of -1 fillers needed. For 7 trainings this is ((7+4)/5)*5 - 7 = 3, which
				// makes 10 rows and pagesNum_ = 2. With 0 trainings there is no padding and
				// pagesNum_ is 0.
				int pageNum = ((dataNum + 5 - 1) / 5) * 5 - dataNum;
				for (int i=0; i<pageNum; i++) {
					ary2.AddElement(new JInteger(-1));
				}
				list1_ = apdat_.IntegerVectorToIntAry(ary2);
				pagesNum_ = (list1_.Length + 5 - 1) / 5;
			}
			else
			if (type_ == TYPE_SPONSOR_PAY) {
				// スポンサー報酬

				qlist1_ = new int[apdat_.sponsors_.Size() + 1][];
				for (int i=0; i<qlist1_.Length; i++) {
					qlist1_[i] = new int[]{-1, -1, -1};
				}
				qlist2_ = new int[apdat_.sponsors_.Size() + 1][];	// X座標を保存する
				for (int i=0; i<qlist2_.Length; i++) {
					qlist2_[i] = new int[3];
				}
				// select_ starts at -1, so no row is selected at first.
				select_ = -1;
				value3_ = 0;
				// sponsors_ holds boxed indices into sponsorData_. value3_ becomes the sum of
				// GetTotalPay over all of them.
				for (int i=0; i<apdat_.sponsors_.Size(); i++) {
					int sindex = ((JInteger)apdat_.sponsors_.ElementAt(i)).IntValue();
					SponsorData data = apdat_.sponsorData_[sindex];
					value3_ += data.GetTotalPay();
				}
			}
			else
			if (type_ == TYPE_ENTRY_RACE || type_ == TYPE_ENTRY_GRANDPRIX) {
				// Event Info (種別毎) / (全休=誰か選択)

				list2_ = new int[apdat_.entryData_.Length];

				// Event 207 runs only the first time this screen opens. CheckAlreadyEvent guards
				// it here, and it guards the other one-time events later in this method the same
				// way.
				if (apdat_.CheckAlreadyEvent(207) == false) {
					apdat_.ExecEvent(207, null, null);
				}

				if (type_ == TYPE_ENTRY_RACE ) {
					// Only the race variant loads images. Each list1_ value is an entry index, and
					// the image comes from the course of that entry's first circuit.
					imgCircuits_ = new kairo.unity.ui.Image[list1_.Length];
					for (int i=0; i<list1_.Length; i++) {
						CircuitData data = apdat_.circuitData_[apdat_.entryData_[list1_[i]].circuits_[0][0]];
						imgCircuits_[i] = ResourceManager.LoadImage(apdat_.mapImageSource_[data.course_]);
					}
				}
			}
			else
			if (type_ == TYPE_ANALYSIS) {
				// ドライバー情報分析依頼

				resEvents_ = new ResourceManager[3];
				// Sets up the event display for event id 2 before the list is built.
				eventIds_ = new int[]{2};
				SetEvent(0);
				
				value1_ = apdat_.garage_[arg1_].GetResearchFromAnalyze();
				// The research value from the analysis is raised to at least 1, so zero or
				// negative results show as 1.
				if (value1_ <= 0) {
					value1_ = 1;
				}
				
				ary = new Vector();
				// Collects every driver and every mechanic across all groups. Mechanic elements
				// are added as the boxed values the group holds.
				for (int i=0; i<apdat_.groups_.Length; i++) {
					Group group = apdat_.groups_[i];
					if (group.driver_ != -1) {
						ary.AddElement(new JInteger(group.driver_));
					}
					for (int j=0; j<group.mechanic_.Size(); j++) {
						ary.AddElement(group.mechanic_.ElementAt(j));
					}
				}
				list1_ = apdat_.IntegerVectorToIntAry(ary);
				// Bubble sort, descending on status_[10]. A swap needs a strictly smaller value,
				// so ties keep the group order.
				for (int i=0; i<list1_.Length-1; i++) {
					for (int j=list1_.Length-1; j>i; j--) {
						if (apdat_.characters_[list1_[j-1]].status_[10] <
							apdat_.characters_[list1_[j  ]].status_[10]) {
							int wk = list1_[j];
							list1_[j] = list1_[j-1];
							list1_[j-1] = wk;
						}
					}
				}
			}
			else
			if (type_ == TYPE_MANUAL) {
				// ルールズ

				textLay_ = new TextLayout(false, true);
				// Japanese text uses a narrower box and the default font. Other languages get a
				// wider 186-pixel box, a larger line space and font size 11.
				if (Jp()) {
					textLay_.SetSize(146, 124);
					textLay_.SetLineSpace(6);
				}
				else {
					textLay_.SetSize(186, 124);
					textLay_.SetLineSpace(8);
					textLay_.SetFontSize(11);
				}
				textLay_.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				textLay_.SetText( apdat_.manualTexts_[page_]);
				// Flush is called after SetText and the style setters, which fixes the layout of
				// the current manual page.
				textLay_.Flush();
				if (apdat_.map_ != null) {
					// ヒト情報がクリアーされないように
					this.ary3_ = new Vector();
					for (int i=0; i<apdat_.updateResourceHumans_.Size(); i++) {
						ary3_.AddElement(apdat_.updateResourceHumans_.ElementAt(i));
					}

					// カートのヒトを追加
					Human human = new Human(1, 1006);
					// The kart human takes team 0's color, and UpdateResource runs again with the
					// extended list.
					human.color_ = apdat_.teamData_[0].color_;
					apdat_.updateResourceHumans_.AddElement(human);
					apdat_.UpdateResource(apdat_.updateResourceHumans_);
				}
			}
			else
			if (type_ == TYPE_CONFIG) {
				// ゲーム設定

				// 英語版は通貨単位を追加
				if(Language.English()) {
					// In English, a currency setting is inserted at index 4, which moves
					// orientation and speed display up by one. CONFIG_NAMES, CONFIG_VALUE_NAMES,
					// CONFIG_VALUES, CONFIG_VALUE_REVERSE and CONFIG_VALUE_MAX are read by
					// position, so all of them must keep the same order as these CONFIG_* indices.
					CONFIG_QUALITY = 0;
					CONFIG_SPEED = 1;
					CONFIG_BGM = 2;
					CONFIG_SE = 3;
					CONFIG_CURRENCY = 4;
					CONFIG_ORIENTATION = 5;
					CONFIG_CHANGE_SPEED = 6;
					CONFIG_NAMES = new string[]{"画面", "ｽﾋﾟｰﾄﾞ", "BGM", "効果音", "通貨単位", "画面回転", "速度表示"};
					// BGM and SE have empty value-name arrays, and their CONFIG_VALUE_MAX entries
					// are 6. The other settings each have two named choices and a max of 2.
					CONFIG_VALUE_NAMES = new string[][]{
						new string[]{"描画優先", "速度優先"}
						,new string[]{"高速", "普通"}	// 通常速度
						,new string[]{}	// BGM
						,new string[]{}	// Se
						,new string[]{"円", "ドル"}
						,new string[]{"自動", "固定"}
						,new string[]{"km/h", "mph"}
					};
					CONFIG_VALUES = new int[]{
						393216,
						458752,
						524288,
						589824,
						655360,
						720896,
						1245184
					};
					CONFIG_VALUE_REVERSE = new bool[]{
						true,
						true,
						false,
						false,
						false,
						false,
						false
					};
					CONFIG_VALUE_MAX = new int[]{
						2,
						2,
						6,
						6,
						2,
						2,
						2
					};
				} else {
					// The non-English layout has no currency entry. Its arrays hold five
					// positions.
					CONFIG_QUALITY = 0;
					CONFIG_SPEED = 1;
					CONFIG_BGM = 2;
					CONFIG_SE = 3;
					CONFIG_ORIENTATION = 4;
					CONFIG_CHANGE_SPEED = 5;
					CONFIG_NAMES = new string[]{"画面", "ｽﾋﾟｰﾄﾞ", "BGM", "効果音", "画面回転"};
					CONFIG_VALUE_NAMES = new string[][]{
						new string[]{"描画優先", "速度優先"}
						,new string[]{"高速", "普通"}	// 通常速度
						,new string[]{}	// BGM
						,new string[]{}	// Se
						,new string[]{"自動", "固定"}
					};
					CONFIG_VALUES = new int[]{
						393216,
						458752,
						524288,
						589824,
						720896
					};
					CONFIG_VALUE_REVERSE = new bool[]{
						true,
						true,
						false,
						false,
						false
					};
					CONFIG_VALUE_MAX = new int[]{
						2,
						2,
						6,
						6,
						2
					};
				}
				// The current setting values are loaded from save ints 9 and 15.
				value1_ = apdat_.save_.ints[9];
				value2_ = apdat_.save_.ints[15];
			}
			else
			if (type_ == TYPE_SAVE) {
				// ゲームセーブ

				InitDialog("ゲームセーブ中", string.Empty);
			}
			else
			if (type_ == TYPE_NEWS) {
				// 引退確認
			}
			else
			if (type_ == TYPE_PAINT) {
				// セッティング(スポンサー指示)
				// 開発の「カーカラーデザイン変更」

				ary = new Vector();
				// list1_ becomes 0 to TEAMCOLOR_NAME.Length-1, one row per team color.
				for (int i=0; i<AppData.TEAMCOLOR_NAME.Length; i++) {
					ary.AddElement(new JInteger(i));
				}
				list1_ = apdat_.IntegerVectorToIntAry(ary);
				Car car = apdat_.garage_[arg1_];
				// page_ moves to the row of the car's current color. If no row matches, page_
				// keeps the value it had.
				for (int i=0; i<list1_.Length; i++) {
					if (list1_[i] == car.color_) {
						page_ = i;
						break;
					}
				}

				// Queues one human per color for the car's base id + 1000, so every color variant
				// can be shown.
				for (int i=0; i<list1_.Length; i++) {
					Human human = new Human(1, car.base_+1000);
					human.color_ = list1_[i];
					apdat_.updateResourceHumans_.AddElement(human);
				}
				apdat_.UpdateResource(apdat_.updateResourceHumans_);
			}
			else
			if (type_ == TYPE_SETUP) {
				// セットアップ

				EntryData entryData = apdat_.entryData_[apdat_.save_.ints[25]];
				Character driver = apdat_.characters_[human_.driver_];
				
				// ドライビングの差
				Car car = human_.car_;
				// Car status 9 raises the lower bound of each roll below and shifts both bounds up
				// by half its value.
				int abicarBonus = car.GetStatus(9);
				int[] tCategorys = new int[]{0, 2, 4};
				qlist1_ = new int[3][];
				list1_ = new int[3];
				list5_ = new int[3];

				for (int i=0; i<list1_.Length; i++) {
					// Half the driver's stat for categories 0, 2 and 4, then compressed twice: the
					// excess over 30 is halved, then the excess over 60 is halved. Example: stat
					// 200 gives r = 100, then 30 + 35 = 65, then 60 + 2 = 62.
					int r = driver.status_[tCategorys[i]] / 2;
					if (r > 30) {
						r = 30 + (r - 30) / 2;
					}
					if (r > 60) {
						r = 60 + (r - 60) / 2;
					}
					qlist1_[i] = new int[2];
					// Bounds are r*(80+bonus)% and r*120%. Stamina below 60 raises the upper bound
					// by 10%. Example: r = 40 with bonus 0 gives 32 to 48, or 32 to 52 with low
					// stamina.
					qlist1_[i][0] = r * (80 + abicarBonus) / 100;
					qlist1_[i][1] = r * 120 / 100;
					if (driver.stamina_ < 60) {
						qlist1_[i][1] = qlist1_[i][1] * 110 / 100;
					}
					else if (driver.stamina_ < 30) {
						qlist1_[i][1] = qlist1_[i][1] * 100 / 100;
					}
					// Keeps the lower bound at least one below the upper. With r = 0 the range
					// becomes -1 to 0, so the width is never zero and the division below is always
					// defined.
					if (qlist1_[i][0] >= qlist1_[i][1]) {
						qlist1_[i][0] = qlist1_[i][1] - 1;
					}

					qlist1_[i][0] += abicarBonus / 2;
					qlist1_[i][1] += abicarBonus / 2;
				}
				
				// Up to 100 rolls. rate is the mean position of the three rolls inside their
				// ranges, in percent. rate maps to mode_: below 30 gives 0, below 65 gives 1,
				// below 95 gives 2, otherwise 3.
				for (int j=0; j<100; j++) {
					for (int i=0; i<list1_.Length; i++) {
						list1_[i] = qlist1_[i][0] + AppData.Random(qlist1_[i][1] - qlist1_[i][0]);
					}
					int rate = 0;
					for (int i=0; i<qlist1_.Length; i++) {
						rate += (list1_[i] - qlist1_[i][0]) * 100 / (qlist1_[i][1] - qlist1_[i][0]);
					}
					rate /= qlist1_.Length;
					if (rate < 30) {
						mode_ = 0;
					}
					else if (rate < 65) {
						mode_ = 1;
					}
					else if (rate < 95) {
						mode_ = 2;
					}
					else {
						mode_ = 3;
					}

					// Save int 35 counts consecutive mode-0 results across setups and resets to 0
					// on any better result.
					if (mode_ == 0) {
						apdat_.save_.ints[35]++;
					}
					else {
						apdat_.save_.ints[35] = 0;
					}

					// A driver with stamina below 60 always keeps the first roll. Otherwise a
					// second mode 0 in a row triggers a reroll. Example: the counter is 1 and the
					// roll gives mode 0, so it becomes 2 and the loop rolls again; a mode-1 roll
					// then resets it to 0 and stops the loop.
					if (apdat_.save_.ints[35] <= 1 || driver.stamina_ < 60) {
						break;
					}
				}
				
				// カーの性能を反映
				car.driveBonus_[0] = list1_[0];
				car.driveBonus_[1] = list1_[1];
				car.driveBonus_[2] = list1_[2];

				// ドライビングの差の計算
				human_.baseMaxRapid_ = human_.GetMaxRapid(false);

				// 手動スプリント
				result_ = apdat_.circuitData_[arg1_].GetPreliminary(entryData, 0, car, true);

				// arg2_, page_ and list4_ are reset for the setup screen. arg1_ is used here as a
				// circuit index.
				arg2_ = 40;

				page_ = 0;
				list4_ = new int[3];

				// value3_ is set to 1 only when the driver has an aura level. Otherwise it keeps
				// its earlier value.
				if (driver.auraLevel_ != -1) {
					value3_ = 1;
				}

				if (apdat_.CheckAlreadyEvent(208) == false) {
					// The one-time setup event gets the driver's name through LT.
					apdat_.ExecEvent(208, LT(driver.name_), null);
				}
			}
			else
			if (type_ == TYPE_CLEARPOINT) {
				// Pont

				long[] values = new long[11];
				edItems_ = new string[11];
				edPoints_ = new long[11];
				edEffectPoints_ = new long[11];
				values[0] = apdat_.save_.lngs[0];
				values[1] = apdat_.save_.ints[SceneData.INT_RSRCHPOINT];
			
				values[9] = apdat_.save_.ints[50];
				for(int i=0 ; i<apdat_.entryData_.Length ; ++i){
					EntryData edata = apdat_.entryData_[i];
					if( edata.highRank_ != 0 ) continue;

					// 優勝レース数
					if( edata.type_ == EntryData.TYPE_FREE ) values[2]++;
					
					// 優勝GP数
					if( edata.type_ == EntryData.TYPE_GRANDPRIX) values[3]++;
				}
				
				// The car and part loops both add to slot 7, so it holds the tune counts of owned
				// cars and owned parts together.
				for(int i=0 ; i<apdat_.carData_.Length ; ++i){
					CarData cdata = apdat_.carData_[i];
					if (cdata.state_ == 1){
						values[5]++;
						for(int j=0 ; j<cdata.tuneCount_.Length ; ++j){
							values[7] += cdata.tuneCount_[j];
						}
					}
				}
				
				for(int i=0 ; i<apdat_.partsData_.Length ; ++i){
					PartsData pdata = apdat_.partsData_[i];
					if (pdata.state_ == 2){
						values[6]++;
						values[7] += pdata.tuneCount_;
					}
				}

				for(int i=0 ; i<apdat_.sponsorData_.Length ; ++i){
					SponsorData sdata = apdat_.sponsorData_[i];
					if (sdata.state_ == 1){
						values[8]++;
					}
				}				

				for(int i=0 ; i<values.Length ; ++i) {
					// Each raw value is scaled by POINT_MUL[i] percent. Slots 4 and 10 are still
					// zero here and are filled afterwards.
					edPoints_[i] = values[i] * POINT_MUL[i]/100;
				}
				
				// For slots 0 and 9, each threshold passed halves the excess above it, applied in
				// order. Example: 300000 becomes 165000, then 112500, then 106250, and stops at
				// the 150000 step. 80000 becomes only 55000.
				int[] addPointRank = new int[]{30000, 60000, 100000, 150000, 200000};
				int[] targetChk = new int[]{0, 9};
				foreach(int tc in targetChk) {
					for(int j=0 ; j<addPointRank.Length ; ++j ) {
						if( edPoints_[tc] > addPointRank[j] ) {
							edPoints_[tc] = addPointRank[j] + (edPoints_[tc] - addPointRank[j])/2;
						}
					}
				}
				
				// The subtotal adds the scaled points of slots below POINT_PAGE[0]-1 and is stored
				// both as a value and as points.
				for(int i=0 ; i<POINT_PAGE[0]-1 ; ++i){
					values[4] += edPoints_[i];
				}
				edPoints_[4] = values[4];

				// The total starts at index 4, so it includes the subtotal and, through it, the
				// first page's points.
				for(int i=4 ; i<POINT_PAGE[1]-1 ; ++i){
					values[10] += edPoints_[i];
				}
				edPoints_[10] = values[10];

				POINT_STR = new string[] {
					LT("最終資金  <0>万")
					,LT("研究ﾃﾞｰﾀ  <0>pt")
					,LT("優勝ﾚｰｽ   <0>種")
					,LT("優勝GP    <0>種")
					,LT("小計 <0>P")
					,LT("車種      <0>種")
					,LT("ﾊﾟｰﾂ      <0>種")
					,LT("改良回数  <0>回")
					,LT("ｽﾎﾟﾝｻｰ    <0>社")
					,LT("累計宣伝  <0>pt")
					,LT("合計 <0>P !!")
				};
				
				for(int i=0 ; i<edPoints_.Length ; ++i) {
					// The labels show the raw, unscaled values with comma separators. The scaled
					// points stay in edPoints_.
					edItems_[i] = StringUtil.Replace(POINT_STR[i], "<0>", AppData.CommaSeparate(values[i]));
				}
			}
			else
			if (type_ == TYPE_EVENT) {
				// 説明
				resEvents_ = new ResourceManager[3];
				// Event screen with no event id list set here.
				SetEvent(0);
			}
			else
			if (type_ == TYPE_SAVE_MENU) {
				// ワンウェイメニュー

				AddMenu(MENU_CONTINUE, 1); // 前の選択肢へ戻る
				AddMenu(MENU_NEWGAME, 1); // 既定の選択肢を選ぶ
				AddMenu(MENU_DELETE, 1); // 引退する
			}
			else
			if (type_ == TYPE_MAKE_TEAM) {
				// パーツ入手/車両入手

				bool existTransPort = false;
				for (int i=0; i<apdat_.takeCars_.Length; i++) {
					if (apdat_.takeCars_[i][0] == 1) {
						existTransPort = true;
						break;
					}
				}
				if (existTransPort) {
					mode_ = 1;
					// list1_ holds the first flagged take-car index and the first flagged
					// take-part index, with -1 when no part is flagged.
					list1_ = new int[2];
					list1_[0] = -1;
					for (int i=0; i<apdat_.takeCars_.Length; i++) {
						if (apdat_.takeCars_[i][0] == 1) {
							list1_[0] = i;
							break;
						}
					}
					list1_[1] = -1;
					for (int i=0; i<apdat_.takeParts_.Length; i++) {
						if (apdat_.takeParts_[i][0] == 1) {
							list1_[1] = i;
							break;
						}
					}
				}
			}
			else
			if (type_ == TYPE_REPAIR_CAR) {
				//車両修理

				ary = new Vector();
				// Lists cars that exist, have state_ 0, and have durability below their status 3.
				for (int i=0; i<apdat_.garage_.Length; i++) {
					if (apdat_.garage_[i] == null) {
						continue;
					}
					Car car = apdat_.garage_[i];
					if (car.state_ != 0) {
						continue;
					}
					if (car.durability_ < car.GetStatus(3)) {
						ary.AddElement(new JInteger(i));
					}
				}
				list1_ = apdat_.IntegerVectorToIntAry(ary);
			}
			else
			if (type_ == TYPE_PARTS_EQUIP) {
				// パーツ交換

				Car car = apdat_.garage_[arg1_];
				// One row per part slot: {part id or -1, 1 if the slot is empty else 0}.
				qlist1_ = new int[car.parts_.Length][];
				for (int i=0; i<qlist1_.Length; i++) {
					qlist1_[i] = new int[2];
					qlist1_[i][0] = -1;
					qlist1_[i][1] = 0;
					if (car.parts_[i][0] == -1) {
						qlist1_[i][1] = 1;
					}
					else {
						qlist1_[i][0] = car.parts_[i][0];
					}
				}
				// Starts from the group saved in save int 45. That choice is dropped when the
				// group has no members or is busy.
				value1_ = apdat_.save_.ints[45];
				if (value1_ != -1) {
					if (apdat_.groups_[value1_].GetMemberNum() == 0 || apdat_.groups_[value1_].CheckWorkOccupy() == true) {
						value1_ = -1;
					}
				}
				// Picks the free group with the highest status 8. A saved group is replaced only
				// by a strictly higher one. If no group is free, value1_ stays -1.
				for (int i=0; i<apdat_.groups_.Length; i++) {
					Group group = apdat_.groups_[i];
					if (group.GetMemberNum() == 0 || group.CheckWorkOccupy() == true) {
						continue;
					}
					if (value1_ == -1 || apdat_.groups_[value1_].GetStatus(8) < group.GetStatus(8)) {
						value1_ = i;
					}
				}
			}
			else
			if (type_ == TYPE_SPONSOR_SPACE) {
				if (apdat_.CheckAlreadyEvent(215) == false) {
					// The one-time event gets the sponsor limit as a string.
					apdat_.ExecEvent(215, JString.ValueOf(apdat_.save_.ints[SceneData.INT_LIMIT_SPONSOR]), null);
				}
			}
			else
			if (type_ == TYPE_SPONSOR_INTRODUCTION) {
			}
			else
			if (type_ == TYPE_TUNEUPD_PARTS) {
				// Tuned-up of parts

				resEvents_ = new ResourceManager[3];
				eventIds_ = new int[]{2};
				SetEvent(0);

				// arg2_ is the part index. Each row is {parameter index, value before, value
				// after}.
				PartsData partsData = apdat_.partsData_[arg2_];
				qlist1_ = new int[15][];
				for (int i=0; i<qlist1_.Length; i++) {
					qlist1_[i] = new int[3];
					qlist1_[i][0] = i;
				}
				// Before uses one tune count fewer than after, both at the current level.
				int[] data = partsData.GetPerformance(true, partsData.level_, partsData.tuneCount_ - 1);
				for (int i=0; i<data.Length; i++) {
					qlist1_[i][1] = data[i];
				}
				data = partsData.GetPerformance(true, partsData.level_, partsData.tuneCount_);
				for (int i=0; i<data.Length; i++) {
					qlist1_[i][2] = data[i];
				}
				ary = new Vector();
				// Drops parameters that are zero both before and after, and those whose
				// PERPARAMS[i][1] is 0.
				for (int i=0; i<qlist1_.Length; i++) {
					if ((qlist1_[i][1] == 0 && qlist1_[i][2] == 0)
						|| PartsData.PERPARAMS[i][1] == 0) {
						continue;
					}
					ary.AddElement(qlist1_[i]);
				}
				qlist1_ = new int[ary.Size()][];
				for (int i=0; i<qlist1_.Length; i++) {
					qlist1_[i] = (int[])ary.ElementAt(i);
				}
				
				if (apdat_.CheckAlreadyEvent(261) == false) {
					apdat_.ExecEvent(261, null, null);
				}
			}
			else
			if (type_ == TYPE_TUNEUPD_MACHINE) {
				// Tuned-up of machine

				CarData carData = apdat_.carData_[arg2_];
				resEvents_ = new ResourceManager[3];
				eventIds_ = new int[]{2};
				SetEvent(0);

				qlist1_ = new int[15][];
				for (int i=0; i<qlist1_.Length; i++) {
					qlist1_[i] = new int[3];
				}
				for (int i=0; i<carData.status_.Length; i++) {
					qlist1_[i][0] = i;
					qlist1_[i][1] = carData.status_[i];
				}
				int tstatus = CarData.TUNESTATUS[arg3_];
				int tvalue = carData.GetTuneUpValue(arg3_, carData.tuneCount_[arg3_]) + carData.tuneBonus_;
				carData.status_[tstatus] += tvalue;

				// The same gain goes to every garage car built from this car data, so owned cars
				// stay in step with the base data.
				for (int i=0; i<apdat_.garage_.Length; i++) {
					Car car = apdat_.garage_[i];
					if (car != null && car.base_ == carData.id_) {
						car.status_[tstatus] += tvalue;
					}
				}

				for (int i=0; i<carData.status_.Length; i++) {
					qlist1_[i][2] = carData.status_[i];
				}
				ary = new Vector();
				// Only the four tuned stats, TUNESTATUS[0] to TUNESTATUS[3], remain in the table.
				for (int i=0; i<4; i++) {
					ary.AddElement(qlist1_[CarData.TUNESTATUS[i]]);
				}
				qlist1_ = new int[ary.Size()][];
				for (int i=0; i<qlist1_.Length; i++) {
					qlist1_[i] = (int[])ary.ElementAt(i);
				}
			}
			else
			if (type_ == TYPE_LEVELUP_MACHINE_PARTS) {
				// Levelup of Machine & Parts

				resEvents_ = new ResourceManager[3];
				eventIds_ = new int[]{2};
				SetEvent(0);

				// qlist1_ is input here, with rows of {kind, index}: kind 0 is a machine and any
				// other kind is a part. ary2_ gets one before/after table per row, in the same
				// order.
				ary2_ = new Vector();
				for (int i=0; i<qlist1_.Length; i++) {
					int[] datum = qlist1_[i];
					int[][] datum2 = null;
					if (datum[0] == 0) {
						// マシーン
						CarData cdata = apdat_.carData_[datum[1]];
						datum2 = new int[15][];
						for (int j=0; j<datum2.Length; j++) {
							datum2[j] = new int[3];
						}
						for (int j=0; j<cdata.status_.Length; j++) {
							datum2[j][0] = j;
							datum2[j][1] = cdata.status_[j];
						}
						// As with tune-ups, the level-up gain is applied here to the car data and
						// to matching garage cars. The before values are taken first.
						int[] data = cdata.GetLevelUpValue(cdata.level_);
						for (int j=0; j<data.Length; j++) {
							int tstatus = CarData.TUNESTATUS[j];
							cdata.status_[tstatus] += data[j];
							for (int k=0; k<apdat_.garage_.Length; k++) {
								Car car = apdat_.garage_[k];
								if (car != null && car.base_ == cdata.id_) {
									car.status_[tstatus] += data[j];
								}
							}
						}
						for (int j=0; j<cdata.status_.Length; j++) {
							datum2[j][2] = cdata.status_[j];
						}
						ary = new Vector();
						for (int j=0; j<4; j++) {
							ary.AddElement(datum2[CarData.TUNESTATUS[j]]);
						}
						datum2 = new int[ary.Size()][];
						for (int j=0; j<datum2.Length; j++) {
							datum2[j] = (int[])ary.ElementAt(j);
						}
					}
					else {
						// パーツ
						PartsData pdata = apdat_.partsData_[datum[1]];
						datum2 = new int[15][];
						for (int j=0; j<datum2.Length; j++) {
							datum2[j] = new int[3];
							datum2[j][0] = j;
						}
						// Parts compare level_-1 with level_ at the same tune count, with the same
						// row filter as the part tune-up.
						int[] data = pdata.GetPerformance(true, pdata.level_ - 1, pdata.tuneCount_);
						for (int j=0; j<data.Length; j++) {
							datum2[j][1] = data[j];
						}
						data = pdata.GetPerformance(true, pdata.level_, pdata.tuneCount_);
						for (int j=0; j<data.Length; j++) {
							datum2[j][2] = data[j];
						}
						ary = new Vector();
						for (int j=0; j<datum2.Length; j++) {
							if ((datum2[j][1] == 0 && datum2[j][2] == 0)
								|| PartsData.PERPARAMS[j][1] == 0) {
								continue;
							}
							ary.AddElement(datum2[j]);
						}
						datum2 = new int[ary.Size()][];
						for (int j=0; j<datum2.Length; j++) {
							datum2[j] = (int[])ary.ElementAt(j);
						}
					}
					ary2_.AddElement(datum2);
				}
			}
			else
			if (type_ == TYPE_RACE_READY) {
				// ドライバー、メカニック交代

				int akeiNum = 1;
				if (apdat_.groups_.Length >= 2) {
					akeiNum = 2;
				}
				qlist1_ = new int[akeiNum][];
				
				for (int i=0; i<qlist1_.Length; i++) {
					qlist1_[i] = new int[2];
					for (int j=0; j<qlist1_.Length; j++) {
						qlist1_[i][j] = -1;
					}
				}

				// 説得係
				EntryData entryData = apdat_.entryData_[apdat_.save_.ints[25]];
				CircuitData entryCircuit = entryData.GetCircuit();
				// 1番目 = 以前に選択したベストドライバー/ベストマシン
				int persuadeNum = 0;
				// Tries the two previously chosen pairs stored in save ints 30/31 and 32/33. A
				// pair is skipped unless both its driver's group and its car are found. For each,
				// the last matching group and the last matching car are used.
				for (int i=0; i<2; i++) {
					int baseDriver = -1;
					int baseCar = -1;
					if (i == 0) {
						// ベストドライバー
						baseDriver = apdat_.save_.ints[30];
						baseCar = apdat_.save_.ints[31];
					}
					else {
						// ベストドライバー2
						baseDriver = apdat_.save_.ints[32];
						baseCar = apdat_.save_.ints[33];
					}
					if (baseDriver == -1 || baseCar == -1) {
						continue;
					}
					int akei = -1;
					int car = -1;
					for (int j=0; j<apdat_.groups_.Length; j++) {
						if (apdat_.groups_[j].GetDriver() == baseDriver) {
							akei = j;
						}
					}
					for (int j=0; j<apdat_.garage_.Length; j++) {
						if (apdat_.garage_[j] != null && apdat_.garage_[j].id_ == baseCar) {
							car = j;
						}
					}
					if (akei != -1 && car != -1) {
						// 検索OK
						qlist1_[persuadeNum][0] = car;
						qlist1_[persuadeNum][1] = akei;
						persuadeNum ++;
					}
				}
				// Fallback when no stored pair is found. It picks the group whose driver has the
				// largest sum of status 0, 2 and 4.
				if (persuadeNum == 0) {
					// ベストドライバー選出
					int bestDriver = int.MinValue;
					int bestDriverIndex = -1;
					for (int i=0; i<apdat_.groups_.Length; i++) {
						Group group = apdat_.groups_[i];
						if (group.driver_ == -1) {
							continue;
						}
						int rate = group.GetStatus(0) + group.GetStatus(2) + group.GetStatus(4);
						if (bestDriver < rate) {
							bestDriver = rate;
							bestDriverIndex = i;
						}
					}
					
					// ベストドライバーのベスト車両の検索
					int greatPerformance = int.MinValue;
					int greatPerformanceIndex = -1;
					for (int i=0; i<apdat_.garage_.Length; i++) {
						Car car = apdat_.garage_[i];
						if (car == null) {
							continue;
						}
						// Car score: the sum of status 0 to 2, scaled by durability over max
						// durability, then by the status for this circuit's road type as a
						// percent. Example: a sum of 300 at 50/100 durability gives 150, and road
						// status 90 makes it 135.
						int rate = 
							car.GetStatus(0) + 
							car.GetStatus(1) +
							car.GetStatus(2);
						rate = rate * car.durability_ / car.GetStatus(3);
						rate = rate * car.GetStatus(11 + entryCircuit.road_) / 100;
						if (greatPerformance < rate) {
							greatPerformance = rate;
							greatPerformanceIndex = i;
						}
					}
					// Either index is -1 when no candidate is found.
					qlist1_[0][0] = greatPerformanceIndex;
					qlist1_[0][1] = bestDriverIndex;
				}
				
				list1_ = new int[2];
				list1_[0] = 1;  // メインマシーン
				// The second value is twice the row count, so 2 or 4.
				list1_[1] = qlist1_.Length * 2; // サブマシーン
			}
			else
			if (type_ == TYPE_MEMBERLIST) {
				// メンバー一覧
				Group group = null;
				if (arg1_ != -1) {
					group = apdat_.groups_[arg1_];
				}
				ary = new Vector();
				// list2_ holds the column ids: {4, 0, 1} when arg2_ is 1, else {0, 3, 4}.
				if (arg2_ == 1) {
					ary.AddElement(new JInteger(4));
					ary.AddElement(new JInteger(0));
					ary.AddElement(new JInteger(1));
				}
				else {
					ary.AddElement(new JInteger(0));
					ary.AddElement(new JInteger(3));
					ary.AddElement(new JInteger(4));
				}
				list2_ = apdat_.IntegerVectorToIntAry(ary);

				ary = new Vector();
				// For a single group, the list mixes character indices with markers: -10 and -15
				// head the driver and mechanic sections, -1 is an empty driver slot, and -2 an
				// open mechanic slot when there is room.
				if (group != null) {
					ary.AddElement(new JInteger(-10));
					if (group.driver_ == -1) {
						ary.AddElement(new JInteger(-1));
					}
					else {
						ary.AddElement(new JInteger(group.driver_));
					}
					ary.AddElement(new JInteger(-15));
					for (int i=0; i<group.mechanic_.Size(); i++) {
						ary.AddElement(group.mechanic_.ElementAt(i));
					}
					if (group.mechanic_.Size() < apdat_.GetMechanicMax()) {
						ary.AddElement(new JInteger(-2));
					}
				}
				else {
					// For all groups, -100-i heads each non-empty group, but only when there is
					// more than one group. Drivers are left out when arg2_ is 1.
					for (int i=0; i<apdat_.groups_.Length; i++) {
						Group groupD = apdat_.groups_[i];
						if (apdat_.groups_[i].GetMemberNum() == 0) {
							continue;
						}
						if (apdat_.groups_.Length > 1) {
							ary.AddElement(new JInteger(-100 - i));
						}
						if (arg2_ != 1 && groupD.driver_ != -1) {
							ary.AddElement(new JInteger(groupD.driver_));
						}
						for (int j=0; j<groupD.mechanic_.Size(); j++) {
							ary.AddElement(groupD.mechanic_.ElementAt(j));
						}
					}
				}
				list1_ = apdat_.IntegerVectorToIntAry(ary);
				
				// Selects the first row above -10, so the headers (-10, -15, -100-i) are skipped
				// but the -1 and -2 slots can be selected. With at most one row, select_ is 0.
				for (int i=0; i<list1_.Length; i++) {
					if (list1_[i] > -10) {
						select_ = i;
						break;
					}
				}
				if (list1_.Length <= 1) {
					select_ = 0;
				}
			}
			else
			if (type_ == TYPE_OFFERLIST) {
				// スカウト-ドライバー
				
				ary = new Vector();
				for (int i=0; i<apdat_.characters_.Length; i++) {
					Character character = apdat_.characters_[i];
					// Keeps only unattached characters with state_ not 0 and offerWeek_ not
					// negative. arg1_ 1 keeps only Check(4) and arg1_ 2 only Check(8). Check(8)
					// characters also need flag 16 of save int 6.
					if (character.state_ == 0 ||
						character.team_ != -1 ||
						character.offerWeek_ < 0) {
						continue;
					}
					if ((arg1_ == 1 && !character.Check(4)) ||
						(arg1_ == 2 && !character.Check(8))) {
						continue;
					}
					if (character.Check(8) &&
						!BitUtil.Check(apdat_.save_.ints[6], 16)) {
						continue;
					}
					ary.AddElement(new JInteger(i));
				}
				
				// ドライバーを先頭に(支度金つきを先頭に)
				list1_ = apdat_.IntegerVectorToIntAry(ary);
				for (int i=0; i<list1_.Length-1; i++) {
					for (int j=list1_.Length-1; j>i; j--) {
						// Descending sort on a key: cost_, plus 1000000 for Check(4), plus
						// 100000000 for new_. New characters come first, then Check(4) ones, then
						// by cost. Example: a new Check(8) character costing 500 scores 100000500
						// and beats an older Check(4) one at 900000 (1900000).
						int c1 = apdat_.characters_[list1_[j-1]].cost_;
						if (apdat_.characters_[list1_[j-1]].Check(4)) {
							c1 += 1000000;
						}
						if (apdat_.characters_[list1_[j-1]].new_) {
							c1 += 100000000;
						}
						int c2 = apdat_.characters_[list1_[j  ]].cost_;
						if (apdat_.characters_[list1_[j  ]].Check(4)) {
							c2 += 1000000;
						}
						if (apdat_.characters_[list1_[j  ]].new_) {
							c2 += 100000000;
						}
						if (c1 < c2) {
							int wk = list1_[j];
							list1_[j] = list1_[j-1];
							list1_[j-1] = wk;
						}
					}
				}
				
				int driverNum = 0;
				int mechanicNum = 0;
				// Every listed character counts as a driver when Check(4) holds, and as a mechanic
				// otherwise.
				for (int i=0; i<list1_.Length; i++) {
					if (list1_[i] < 0) {
						continue;
					}
					if (apdat_.characters_[list1_[i]].Check(4)) {
						driverNum ++;
					}
					else {
						mechanicNum ++;
					}
				}
				
				list3_ = new int[apdat_.characters_.Length];
				
				ary = new Vector();
				ary.AddElement(new JInteger(5));
				ary.AddElement(new JInteger(3));
				list2_ = apdat_.IntegerVectorToIntAry(ary);

				ary = new Vector();
				// With arg1_ 0, list1_ is rebuilt with the -10 header followed by Check(4)
				// characters and the -15 header followed by Check(8) characters, keeping the sort
				// order. select_ 1 is the row after the first header. For arg1_ 1 or 2, list1_
				// stays flat.
				if (arg1_ == 0) {
					if (driverNum > 0) {
						ary.AddElement(new JInteger(-10));
						for (int i=0; i<list1_.Length; i++) {
							if (apdat_.characters_[list1_[i]].Check(4)) {
								ary.AddElement(new JInteger(list1_[i]));
							}
						}
					}
					if (mechanicNum > 0) {
						ary.AddElement(new JInteger(-15));
						for (int i=0; i<list1_.Length; i++) {
							if (apdat_.characters_[list1_[i]].Check(8)) {
								ary.AddElement(new JInteger(list1_[i]));
							}
						}
					}
					list1_ = apdat_.IntegerVectorToIntAry(ary);
					
					select_ = 1;
				}
				
				if (apdat_.CheckAlreadyEvent(206) == false && mechanicNum > 0) {
					apdat_.ExecEvent(206, JString.ValueOf(apdat_.GetMechanicMax()), null);
				}
				
				// Runs only while neither 203 nor 256 has been seen. The prefix joins the two
				// counts with "と、". 256 is used when arg1_ is 2 and no mechanics are listed, and
				// 203 otherwise.
				if (apdat_.CheckAlreadyEvent(203) == false && apdat_.CheckAlreadyEvent(256) == false) {
					string prefix = string.Empty;
					if (driverNum > 0) {
						prefix += LT("{0}人", (long)driverNum);
					}
					if (mechanicNum > 0) {
						if (driverNum > 0) {
							prefix += LT("と、");
						}
						prefix += LT("{0}人", (long)mechanicNum);
					}
					if (arg1_ == 2 && mechanicNum == 0) {
						apdat_.ExecEvent(256, prefix, null);
					}
					else {
						apdat_.ExecEvent(203, prefix, null);
					}
				}
			}
			else
			if (type_ == TYPE_TEAMINFO) {
				// メンバー配置

				ary1_ = new Vector();
				for (int i=0; i<apdat_.groups_.Length; i++) {
					for (int j=0; j<apdat_.groups_[i].mechanic_.Size(); j++) {
						int cindex = ((JInteger)apdat_.groups_[i].mechanic_.ElementAt(j)).IntValue();
						// Mechanics are placed in two staggered rows. Count 0 is at (0, 0), 1 at
						// (12, -8), 2 at (20, 0) and 3 at (32, -8).
						int count = ary1_.Size();
						int x = 20 * (count / 2) + 12 * (count % 2);
						int y = count % 2 * -8;
						ary1_.AddElement(new int[]{cindex, x, y});
					}
				}
				int driverOrder = 1;
				int mechanicRows = (ary1_.Size() + 1) / 2;
				for (int i=0; i<apdat_.groups_.Length; i++) {
					if (apdat_.groups_[i].driver_ == -1) {
						continue;
					}
					// Drivers follow the mechanic columns at 20-pixel steps, starting one step
					// after them. Example: 3 mechanics give 2 columns, so the first driver is at x
					// 60.
					int x = 20 * (mechanicRows + driverOrder);
					int y = 0;
					ary1_.AddElement(new int[]{apdat_.groups_[i].driver_, x, y});
					driverOrder ++;
				}
				// The horizontal extent is the first and last placed x, padded by 8. Both are 0
				// when nobody is placed.
				int left = ary1_.Size() == 0 ? 0 : ((int[])ary1_.FirstElement())[1] - 8;
				int right = ary1_.Size() == 0 ? 0 : ((int[])ary1_.LastElement())[1] + 8;
				list1_ = new int[]{left, right};
			}
			else
			if (type_ == TYPE_DRIVER_MARKET) {
				// スカウト-移籍選出

				ary = new Vector();
				for (int i=0; i<apdat_.characters_.Length; i++) {
					Character character = apdat_.characters_[i];
					// Unattached Check(4) characters with state_ not 0, sorted by cost_
					// descending. Ties keep index order.
					if (character.team_ != -1 ||
						!character.Check(4) ||
						character.state_ == 0) {
						continue;
					}
					ary.AddElement(new JInteger(i));
				}

				// 高額を先頭に
				list1_ = apdat_.IntegerVectorToIntAry(ary);
				for (int i=0; i<list1_.Length-1; i++) {
					for (int j=list1_.Length-1; j>i; j--) {
						if (apdat_.characters_[list1_[j-1]].cost_ < apdat_.characters_[list1_[j  ]].cost_) {
							int wk = list1_[j];
							list1_[j] = list1_[j-1];
							list1_[j-1] = wk;
						}
					}
				}
			}
			else
			if (type_ == TYPE_MECHANIC_MARKET) {
				// 切替金

				ary = new Vector();
				for (int i=0; i<apdat_.characters_.Length; i++) {
					Character character = apdat_.characters_[i];
					// Same as the driver market, but for Check(8) characters.
					if (character.team_ != -1 ||
						!character.Check(8) ||
						character.state_ == 0) {
						continue;
					}
					ary.AddElement(new JInteger(i));
				}

				// 高額を先頭に
				list1_ = apdat_.IntegerVectorToIntAry(ary);
				for (int i=0; i<list1_.Length-1; i++) {
					for (int j=list1_.Length-1; j>i; j--) {
						if (apdat_.characters_[list1_[j-1]].cost_ < apdat_.characters_[list1_[j  ]].cost_) {
							int wk = list1_[j];
							list1_[j] = list1_[j-1];
							list1_[j-1] = wk;
						}
					}
				}
			}
			else
			if (type_ == TYPE_MECHANIC_MANAGE) {
				// ドライバー-候補系選出

				Group group = apdat_.groups_[value1_];
				ary = new Vector();
				for (int i=0; i<group.mechanic_.Size(); i++) {
					int cindex = ((JInteger) group.mechanic_.ElementAt(i)).IntValue();
					ary.AddElement(new JInteger(cindex));
				}

				list1_ = apdat_.IntegerVectorToIntAry(ary);
			}
			else
			if (type_ == TYPE_GROUPINFO) {
				// グループ情報
				Group group = apdat_.groups_[value1_];
				ary = new Vector();
				ary.AddElement(new JInteger(0));
				ary.AddElement(new JInteger(3));
				ary.AddElement(new JInteger(4));
				list2_ = apdat_.IntegerVectorToIntAry(ary);

				ary = new Vector();
				// Driver slot first, -1 when empty, then mechanics, then -2 when the group is
				// below the mechanic maximum.
				if (group.driver_ == -1) {
					ary.AddElement(new JInteger(-1));
				}
				else {
					ary.AddElement(new JInteger(group.driver_));
				}
				for (int i=0; i<group.mechanic_.Size(); i++) {
					ary.AddElement(group.mechanic_.ElementAt(i));
				}
				if (group.mechanic_.Size() < apdat_.GetMechanicMax()) {
					ary.AddElement(new JInteger(-2));
				}
				list1_ = apdat_.IntegerVectorToIntAry(ary);
			}
			else
			if (type_ == TYPE_CREATE_CAR) {
				// マシーン売却

				ary = new Vector();
				for (int i=0; i<apdat_.carData_.Length; i++) {
					if (apdat_.carData_[i].state_ == 1) {
						ary.AddElement(new JInteger(i));
					}
				}
				// Owned car data in list1_ and available drive data in list2_, both with state_ 1.
				// list3_ holds two zeroed selections.
				list1_ = apdat_.IntegerVectorToIntAry(ary);

				ary = new Vector();
				for (int i=0; i<apdat_.driveData_.Length; i++) {
					if (apdat_.driveData_[i].state_ == 1) {
						ary.AddElement(new JInteger(i));
					}
				}
				list2_ = apdat_.IntegerVectorToIntAry(ary);
				list3_ = new int[2];
			}
			else
			if (type_ == TYPE_PARTS_CHANGE || type_ == TYPE_TAKEPARTS) {
				// パーツ売却

				int startPage = 0;
				// list1_ is input. A leading -1 is kept in place by starting the sort at index 1.
				// The key uses type_*100, unlike the 1000 multiplier in the parts list.
				if (list1_[0] == -1) {
					startPage = 1;
				}
				for (int i=startPage; i<list1_.Length-1; i++) {
					for (int j=list1_.Length-1; j>i; j--) {
						int value1 = apdat_.partsData_[list1_[j-1]].type_ * 100 - apdat_.partsData_[list1_[j-1]].rank_;
						int value2 = apdat_.partsData_[list1_[j  ]].type_ * 100 - apdat_.partsData_[list1_[j  ]].rank_;
						if (value1 > value2) {
							int wk = list1_[j];
							list1_[j] = list1_[j-1];
							list1_[j-1] = wk;
						}
					}
				}

				Vector ary3 = new Vector();
				Vector ary4 = new Vector();
				// Groups by type, skipping -1 entries, and builds tabs the same way as the parts
				// list.
				for (int i=0; i<apdat_.partsTypeData_.Length; i++) {
					ary = new Vector();
					for (int j=0; j<list1_.Length; j++) {
						int partsIndex = list1_[j];
						if (partsIndex != -1) {
							PartsData data = apdat_.partsData_[partsIndex];
							if (data.type_ == i) {
								ary.AddElement(new JInteger(partsIndex));
							}
						}
					}
					if (ary.Size() > 0) {
						ary4.AddElement(new JInteger(i));
						ary3.AddElement(apdat_.IntegerVectorToIntAry(ary));
					}
				}
				qlist1_ = new int[ary3.Size()+1][];
				// Tab 0 is the whole sorted input, including any leading -1.
				qlist1_[0] = list1_;
				list1_ = new int[ary3.Size()+1];
				list1_[0] = -1;
				for (int i=0; i<ary3.Size(); i++) {
					list1_[i+1] = ((JInteger)ary4.ElementAt(i)).IntValue();
					qlist1_[i+1] = ((int[])ary3.ElementAt(i));
				}
				
				// 選択中のPage
				for (int i=0; i<qlist1_[0].Length; i++) {
					if (qlist1_[0][i] == arg1_) {
						select_ = i;
						break;
					}
				}
				
				list3_ = new int[ary3.Size()+1];
				list4_ = new int[ary3.Size()+1];
				list3_[0] = select_;
				// list4_[0] is read from scrollValue_ after ScrollUpdate runs for tab 0 with 5
				// visible rows.
				ScrollUpdate(qlist1_[0].Length, 5, list3_[0]);
				list4_[0] = scrollValue_;
				
			}
			else
			if (type_ == TYPE_LABORATORY) {
				// 所持品売却

				ary = new Vector();
				// Items of category 1 with state_ 1. The sort key is the item index plus 1000 when
				// state_ is 1, ascending.
				for (int i=0; i<apdat_.itemData_.Length; i++) {
					ItemData data = apdat_.itemData_[i];
					if (data.category_ != 1) {
						continue;
					}
					if (data.state_ == 1) {
						ary.AddElement(new JInteger(i));
					}
				}
				list1_ = apdat_.IntegerVectorToIntAry(ary);
				for (int i=0; i<list1_.Length-1; i++) {
					for (int j=list1_.Length-1; j>i; j--) {
						int itemIndex1 = list1_[j-1];
						if (apdat_.itemData_[itemIndex1].state_ == 1) {
							itemIndex1 += 1000;
						}
						int itemIndex2 = list1_[j  ];
						if (apdat_.itemData_[itemIndex2].state_ == 1) {
							itemIndex2 += 1000;
						}
						if (itemIndex1 > itemIndex2) {
							int wk = list1_[j];
							list1_[j] = list1_[j-1];
							list1_[j-1] = wk;
						}
					}
				}
				list2_ = new int[apdat_.itemData_.Length];
			}
			else
			if (type_ == TYPE_GETITEM) {
				resEvents_ = new ResourceManager[3];
				eventIds_ = new int[]{2};
				SetEvent(0);

				// Replaces the -1 set at the top of Init.
				jingle_ = 5;
			}
			else
			if (type_ == TYPE_GARAGE
				|| type_ == TYPE_RACE_MACHINE) {
				// ガレージ/マシーン選択

				if (type_ == TYPE_GARAGE
					|| type_ == TYPE_SCRAP
					|| type_ == TYPE_SALE_CAR) {
					// Only TYPE_GARAGE lists every garage index, null slots included. For
					// TYPE_RACE_MACHINE the inner test fails and list1_ keeps its value.
					ary = new Vector();
					for (int i=0; i<apdat_.garage_.Length; i++) {
						if (type_ == TYPE_GARAGE) {
							ary.AddElement(new JInteger(i));
						}
					}
				list1_ = apdat_.IntegerVectorToIntAry(ary);
				}
			}
			else
			if (type_ == TYPE_SPONSOR_CONTRACT) {
				list2_ = new int[apdat_.sponsorData_.Length];
			}
			else
			if (type_ == TYPE_DEVELOPED_MACHINE) {
				// 機器開発結果

				Group group = apdat_.groups_[arg1_];
				Car car = group.car_;
				CarData data = car.GetData();
				resEvents_ = new ResourceManager[3];
				eventIds_ = new int[]{2};
				SetEvent(0);

				list1_ = new int[3];
				list2_ = new int[3];
				
				int maxStatus = data.GetStatus(car.drive_, 0)
								+ data.GetStatus(car.drive_, 1)
								+ data.GetStatus(car.drive_, 2);
				int currentStatus = car.status_[0]
								+ car.status_[1]
								+ car.status_[2];
				list3_ = new int[]{currentStatus, maxStatus};
			}
			else if (type_ == TYPE_DEVELOPED_PARTS) {
				// 機器開発結果

				Group group = apdat_.groups_[arg1_];
				Car car = group.car_;
				CarData data = car.GetData();
				resEvents_ = new ResourceManager[3];
				eventIds_ = new int[]{2};
				SetEvent(0);

				// list4_ must hold the developed part slots. Each slot counts up to 100. Example:
				// two slots at 70 and 40 give {110, 200}.
				list1_ = new int[list4_.Length];
				list2_ = new int[list4_.Length];

				int maxStatus = list4_.Length * 100;
				int currentStatus = 0;
				for (int i=0; i<list4_.Length; i++) {
					currentStatus += car.parts_[list4_[i]][3];
				}
				list3_ = new int[]{currentStatus, maxStatus};
			}
		
			// Returns true for every type, including types that match no branch.
			return true;
		}
	}
}
