using System;
using kairo.unity.form;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;
using java.util;
using data;
using record;
using game;
using main;
using surface;

namespace form
{
	/**
	 * レース
	 * エントリーのサーキットのマップを組み、チームの車とライバルを走らせて結果を記録する
	 */
	public class RaceForm : MyFormBase
	{
		public const int FORM_ID = 3;
		// 状態
		private const int STATE_SETUP = 0;// 走行テスト
		private const int STATE_START = 1;// スタート前
		private const int STATE_RUN = 2;// 走行中
		private const int STATE_RESULT = 3;// 結果
		private const int STATE_RANK = 4;// グランプリの順位
		// スタート前のフレーム
		private const int START_FRAMES = 40;
		// 1フレームで進むレースの時間 (1/100秒)
		private const int TIME_STEP = 200;
		// 後ろのグリッドの間隔
		private const int GRID_STEP = 20;
		// ソフトキー
		private const int SOFT_NEXT = 4;
		private const int SOFT_MENU = 8;
		private const int SOFT_SKIP = 19;
		// コース図の場所
		private const int MAP_X = 8;
		private const int MAP_Y = 40;
		private const int MAP_W = 224;
		private const int MAP_H = 96;
		// 順位表の行
		private const int LIST_Y = 142;
		private const int LIST_H = 15;
		private static readonly string[] TROPHY_NAME = new string[] {"金", "銀", "銅"};

		// 走るエントリー
		private EntryData ed_;
		// 走るレース (ed_.nextCircuit_)
		private int race_;
		// チームの車 {ガレージ, グループ}
		private int[][] entrants_;
		// 出走する車
		private Human[] racers_;
		// 1周のタイム (1/100秒)
		private int[] lapTimes_;
		// 走った距離 (スタートラインから)
		private float[] dists_;
		// ゴールしたタイム (-1は走行中)
		private int[] goalTimes_;
		// レースの時間 (1/100秒)
		private int time_;
		private int laps_;
		private int state_;
		private int frame_;
		// 走行テスト中の車
		private int setupIndex_;
		private SubForm setupForm_;
		// 走行テストのトップタイム
		private int topTime_;
		// 結果
		private RaceRecord record_;
		private bool retire_;
		private int rank_;
		private int prize_;
		private int point_;
		private SubForm rankForm_;
		// 背景 (コース図の線) と縮尺
		private int[][] offscreen_;
		private float mapScale_;
		private float mapLeft_;
		private float mapTop_;
		private int mapMinX_;
		private int mapMinY_;

		public RaceForm() : base(FORM_ID)
		{
		}

		public override string ToString()
		{
			return "RaceForm:" + state_ + ":" + time_;
		}

		/**
		 * マップが変わったので背景を描き直す
		 */
		public void ResetOffscreen()
		{
			offscreen_ = null;
		}

		/**
		 * レースの週: 出走の準備を出す (出走できる車が無ければ棄権)
		 */
		public bool Ready(int entry)
		{
			apdat_.save_.ints[25] = entry;
			EntryData ed = apdat_.entryData_[entry];
			bool driver = false;
			for (int i = 0; i < apdat_.groups_.Length; i++)
			{
				if (apdat_.groups_[i].driver_ != -1)
				{
					driver = true;
				}
			}
			bool car = false;
			for (int i = 0; i < apdat_.garage_.Length; i++)
			{
				if (apdat_.garage_[i] != null && apdat_.garage_[i].state_ == Car.STATE_NORMAL)
				{
					car = true;
				}
			}
			if (!driver || !car)
			{
				ed_ = ed;
				ed_.Retire();
				NextCircuit();
				if (!driver)
				{
					apdat_.Push(SubForm.MakeDialog(LT("ﾄﾞﾗｲﾊﾞｰがいないので\n<0>を棄権しました", ed.name_)));
				}
				else
				{
					apdat_.Push(SubForm.MakeDialog(LT("出走できるﾏｼﾝがないので\n<0>を棄権しました", ed.name_)));
				}
				return true;
			}
			apdat_.Push(new SubForm(SubForm.TYPE_RACE_READY));
			return true;
		}

		/**
		 * 出走: 選んだ車 {ガレージ, グループ} でレースを始める
		 */
		public bool Start(int[][] entrants)
		{
			entrants_ = entrants;
			return FormManager.GetInstance().ChangeCurrentForm(this, false);
		}

		public override bool Init()
		{
			base.Init();
			canvas_.DecideKeyState();
			apdat_.ClearPopupMessages();
			ed_ = apdat_.entryData_[apdat_.save_.ints[25]];
			race_ = ed_.nextCircuit_;
			CircuitData circuit = ed_.GetCircuit();
			laps_ = ed_.GetCircuitParam()[EntryData.CIRCUIT_LAPS];

			// マップ (Setupの前にmap_を置く)
			Map map = new Map();
			apdat_.map_ = map;
			JarInflater jar = new JarInflater(System.IO.Path.Combine(AppContext.BaseDirectory, "res"));
			map.Init(jar.GetData("map" + circuit.course_ + ".dat"));
			map.Setup();

			// チームの車
			Vector vec = new Vector();
			for (int i = 0; i < entrants_.Length; i++)
			{
				int slot = entrants_[i][0];
				int group = entrants_[i][1];
				if (slot == -1 || group == -1 || apdat_.garage_[slot] == null || apdat_.groups_[group].driver_ == -1)
				{
					continue;
				}
				Car car = apdat_.garage_[slot];
				Human human = new Human(Human.TYPE_CAR, 1000 + car.base_);
				human.car_ = car;
				human.driver_ = apdat_.groups_[group].driver_;
				human.team_ = 0;
				human.color_ = car.color_;
				vec.AddElement(human);
			}
			int players = vec.Size();
			// ライバル (エントリーの出場チーム)
			for (int i = 0; i < ed_.racers_.Length; i++)
			{
				int[] racer = ed_.racers_[i];
				Car car = new Car(racer[EntryData.RACER_TEAM], -1, racer[EntryData.RACER_CAR]);
				car.status_[0] = racer[EntryData.RACER_SPEED];
				car.status_[1] = racer[EntryData.RACER_ACCEL];
				car.status_[2] = racer[EntryData.RACER_CURVE];
				Human human = new Human(Human.TYPE_CAR, 1000 + racer[EntryData.RACER_CAR]);
				human.car_ = car;
				human.driver_ = racer[EntryData.RACER_CHARA];
				human.team_ = racer[EntryData.RACER_TEAM];
				human.color_ = apdat_.teamData_[human.team_].color_;
				car.color_ = human.color_;
				vec.AddElement(human);
			}
			racers_ = new Human[vec.Size()];
			lapTimes_ = new int[racers_.Length];
			dists_ = new float[racers_.Length];
			goalTimes_ = new int[racers_.Length];
			for (int i = 0; i < racers_.Length; i++)
			{
				racers_[i] = (Human)vec.ElementAt(i);
				goalTimes_[i] = -1;
				// グリッドに並べる (グリッドより多い車はその後ろ)
				int[] grid = map.grids_[i % map.grids_.Length];
				racers_[i].x_ = grid[0];
				racers_[i].y_ = grid[1];
				dists_[i] = -(i / map.grids_.Length + 1) * GRID_STEP;
				if (i < players)
				{
					lapTimes_[i] = circuit.GetPreliminary(ed_, 0, racers_[i].car_, true);
				}
				else
				{
					int[] racer = ed_.racers_[i - players];
					lapTimes_[i] = circuit.GetPreliminary(ed_, racer[EntryData.RACER_TEAM], racer[EntryData.RACER_SPEED], racer[EntryData.RACER_ACCEL], racer[EntryData.RACER_CURVE]);
				}
			}
			time_ = 0;
			frame_ = 0;
			record_ = null;
			retire_ = false;
			rank_ = -1;
			prize_ = 0;
			point_ = 0;
			rankForm_ = null;
			topTime_ = -1;
			setupIndex_ = 0;
			setupForm_ = null;
			state_ = STATE_SETUP;
			apdat_.PlayBgm(AppData.BGM[2]);
			SetSoftLabel(null, null, null, null);
			return true;
		}

		public override bool Resume()
		{
			base.Resume();
			canvas_.DecideKeyState();
			return true;
		}

		public override bool Update()
		{
			apdat_.FramePopupMessage();
			if (state_ == STATE_SETUP)
			{
				return UpdateSetup();
			}
			else if (state_ == STATE_START)
			{
				frame_++;
				if (frame_ >= START_FRAMES)
				{
					state_ = STATE_RUN;
					frame_ = 0;
				}
				return true;
			}
			else if (state_ == STATE_RUN)
			{
				if (apdat_.IsPushSoftLabel(SOFT_MENU))
				{
					return Push(new SubForm(SubForm.TYPE_RACE_MENU, 4, 24));
				}
				int steps = 1;
				if (apdat_.save_.ints[15] == 1)
				{
					steps = 2;
				}
				// スキップはゴールまで走らせる
				if (apdat_.IsPushSoftLabel(SOFT_SKIP))
				{
					steps = int.MaxValue;
				}
				for (int i = 0; i < steps && state_ == STATE_RUN; i++)
				{
					Run();
				}
				return true;
			}
			else if (state_ == STATE_RESULT)
			{
				if (apdat_.IsPushSoftLabel(SOFT_NEXT, KEYBIT_SELECT))
				{
					// グランプリは順位を見せてから
					if (ed_.type_ == EntryData.TYPE_GRANDPRIX)
					{
						state_ = STATE_RANK;
						rankForm_ = new SubForm(SubForm.TYPE_RANK);
						return Push(rankForm_);
					}
					return BackToRoom();
				}
			}
			else if (state_ == STATE_RANK)
			{
				if (formMan_.GetFormIndex(rankForm_) == -1)
				{
					return BackToRoom();
				}
			}
			return true;
		}

		/**
		 * 走行テスト: チームの車ごとに一台ずつ
		 */
		private bool UpdateSetup()
		{
			if (setupForm_ != null)
			{
				if (formMan_.GetFormIndex(setupForm_) != -1)
				{
					return true;
				}
				lapTimes_[setupIndex_] = setupForm_.result_;
				if (topTime_ == -1 || setupForm_.result_ < topTime_)
				{
					topTime_ = setupForm_.result_;
				}
				setupForm_ = null;
				setupIndex_++;
			}
			if (setupIndex_ < racers_.Length && racers_[setupIndex_].team_ == 0)
			{
				setupForm_ = new SubForm(SubForm.TYPE_SETUP);
				setupForm_.human_ = racers_[setupIndex_];
				setupForm_.arg1_ = ed_.GetCircuit().id_;
				setupForm_.arg3_ = topTime_;
				return Push(setupForm_);
			}
			state_ = STATE_START;
			frame_ = 0;
			SetSoftLabel(AppData.softLabels_[SOFT_SKIP], AppData.softLabels_[SOFT_MENU], null, null);
			return true;
		}

		/**
		 * 1フレーム走らせる: 1周のタイムの速さで距離を進める
		 */
		private void Run()
		{
			Map map = apdat_.map_;
			time_ += TIME_STEP;
			float total = map.totalDistance_ * laps_;
			bool all = true;
			for (int i = 0; i < racers_.Length; i++)
			{
				if (goalTimes_[i] != -1)
				{
					continue;
				}
				dists_[i] += map.totalDistance_ * TIME_STEP / lapTimes_[i] * GetPace(racers_[i], GetSection(dists_[i]));
				if (dists_[i] >= total)
				{
					// ゴールのタイムはフレームの中で割り戻す
					float over = (dists_[i] - total) * lapTimes_[i] / map.totalDistance_;
					goalTimes_[i] = time_ - (int)over;
					dists_[i] = total;
				}
				else
				{
					all = false;
				}
				SetPosition(racers_[i], dists_[i]);
			}
			if (all)
			{
				Goal(false);
			}
		}

		/** 1周の中の距離 */
		private float GetLapDist(float dist)
		{
			Map map = apdat_.map_;
			float d = (dist + map.startLineDist_) % map.totalDistance_;
			return d < 0 ? d + map.totalDistance_ : d;
		}

		/** 今の区間: untilDist_ が距離以下の最後の赤点 */
		private int GetSection(float dist)
		{
			float d = GetLapDist(dist);
			int section = 0;
			for (int i = 0; i < apdat_.map_.checkPoints_.Length; i++)
			{
				if (apdat_.map_.checkPoints_[i].untilDist_ <= d)
				{
					section = i;
				}
			}
			return section;
		}

		/**
		 * 区間の速さの倍率: 区間毎の速度上限 (ResetCornerSpeed) で走り、1周のタイムは変えない
		 * 速度上限のない車 (ライバル) は一定の速さ
		 */
		private float GetPace(Human human, int section)
		{
			float[] speed = human.cornerSpeed_;
			if (speed.Length != apdat_.map_.checkPoints_.Length)
			{
				return 1;
			}
			float time = 0;
			float dist = 0;
			for (int i = 0; i < speed.Length; i++)
			{
				if (speed[i] <= 0)
				{
					return 1;
				}
				time += apdat_.map_.checkPoints_[i].dist_ / speed[i];
				dist += apdat_.map_.checkPoints_[i].dist_;
			}
			return speed[section] * time / dist;
		}

		/**
		 * コース上の位置: 今の区間の中
		 */
		private void SetPosition(Human human, float dist)
		{
			Map map = apdat_.map_;
			float d = GetLapDist(dist);
			int section = GetSection(dist);
			Map.CheckPoint cp = map.checkPoints_[section];
			Map.CheckPoint prev = map.checkPoints_[(section - 1 + map.checkPoints_.Length) % map.checkPoints_.Length];
			float rate = 0;
			if (cp.dist_ > 0)
			{
				rate = (d - cp.untilDist_) / cp.dist_;
				if (rate > 1)
				{
					rate = 1;
				}
			}
			human.x_ = prev.targetPos_.GetX() + (cp.targetPos_.GetX() - prev.targetPos_.GetX()) * rate;
			human.y_ = prev.targetPos_.GetZ() + (cp.targetPos_.GetZ() - prev.targetPos_.GetZ()) * rate;
			if (human.section_ != (section + 1) % map.checkPoints_.Length)
			{
				human.SetTargetSection(section + 1);
			}
		}

		/** 走った周回 (1から) */
		private int GetLap(int index)
		{
			if (goalTimes_[index] != -1 || apdat_.map_ == null)
			{
				return laps_;
			}
			return AppData.Clamp((int)(dists_[index] / apdat_.map_.totalDistance_) + 1, 1, laps_);
		}

		/** 今の順位の並び (ゴールした順、次に走った距離の順) */
		private int[] GetOrder()
		{
			int[] order = new int[racers_.Length];
			for (int i = 0; i < order.Length; i++)
			{
				order[i] = i;
			}
			for (int i = 0; i < order.Length - 1; i++)
			{
				for (int j = order.Length - 1; j > i; j--)
				{
					if (IsAhead(order[j], order[j - 1]))
					{
						int wk = order[j];
						order[j] = order[j - 1];
						order[j - 1] = wk;
					}
				}
			}
			return order;
		}

		private bool IsAhead(int a, int b)
		{
			if (goalTimes_[a] != -1 && goalTimes_[b] != -1)
			{
				return goalTimes_[a] < goalTimes_[b];
			}
			if (goalTimes_[a] != -1 || goalTimes_[b] != -1)
			{
				return goalTimes_[a] != -1;
			}
			return dists_[a] > dists_[b];
		}

		/**
		 * ゴール (retire: 棄権)
		 * 成績を記録し、賞金と回数を数える。次のレースへ進めるのは結果を見た後
		 */
		public void Goal(bool retire)
		{
			if (state_ == STATE_RESULT || state_ == STATE_RANK)
			{
				return;
			}
			retire_ = retire;
			bool last = ed_.nextCircuit_ + 1 >= ed_.circuits_.Length;
			CircuitData circuit = ed_.GetCircuit();
			if (retire)
			{
				ed_.Retire();
				record_ = ed_.record_.records_[race_];
				rank_ = -1;
			}
			else
			{
				record_ = MakeRaceRecord();
				ed_.record_.AddRaceRecord(record_);
				rank_ = 0;
				for (int i = 0; i < record_.racers_.Length; i++)
				{
					if (record_.racers_[i][0] == 0)
					{
						rank_ = i;
						break;
					}
				}
				// 前回の順位 (グランプリの最終戦はチーム順位)
				int rank = rank_;
				if (ed_.type_ == EntryData.TYPE_GRANDPRIX && last)
				{
					rank = GetTeamRank();
				}
				apdat_.save_.ints[17] = rank;
				point_ = record_.GetTeamRecord(0)[1];
				// 賞金
				prize_ = ed_.GetPrize(race_, rank_);
				apdat_.AddMoney(prize_);
				apdat_.AddReport(0, 0, prize_);
				apdat_.save_.lngs[2] += prize_;
				if (rank_ == 0)
				{
					apdat_.save_.ints[52]++;
				}
				// 最速ラップ
				for (int i = 0; i < racers_.Length; i++)
				{
					if (racers_[i].team_ == 0 && lapTimes_[i] < circuit.bestTime_)
					{
						circuit.bestTime_ = lapTimes_[i];
					}
				}
				if (ed_.type_ == EntryData.TYPE_GRANDPRIX && last)
				{
					if (rank == 0)
					{
						apdat_.ExecEvent(166, LT(ed_.name_), null);
					}
					else
					{
						apdat_.ExecEvent(165, LT(ed_.name_) + "\t" + (rank + 1), null);
					}
				}
			}
			apdat_.save_.ints[51]++;
			// ドライバーの成績、セッティングは元に戻す
			for (int i = 0; i < racers_.Length; i++)
			{
				if (racers_[i].team_ != 0)
				{
					continue;
				}
				Character chara = apdat_.characters_[racers_[i].driver_];
				chara.entryCount_++;
				if (!retire && record_.racers_[rank_][1] == racers_[i].driver_)
				{
					chara.prizeTotal_ += prize_;
					if (rank_ == 0)
					{
						chara.entryWin_++;
					}
				}
				for (int j = 0; j < racers_[i].car_.driveBonus_.Length; j++)
				{
					racers_[i].car_.driveBonus_[j] = 0;
				}
				// 走った周回だけ傷み、走った経験が車種とﾊﾟｰﾂに入る
				racers_[i].car_.durability_ = AppData.ClampMin(racers_[i].car_.durability_ - GetLap(i), 0);
				if (!retire)
				{
					apdat_.AddCarExp(racers_[i].car_, racers_[i].driver_);
					// 宣伝効果は累計宣伝と契約中のｽﾎﾟﾝｻｰの注目に入る
					int publicity = racers_[i].car_.GetStatus(5);
					apdat_.save_.ints[50] += publicity;
					for (int k = 0; k < apdat_.sponsors_.Size(); k++)
					{
						SponsorData sponsor = apdat_.sponsorData_[((java.lang.JInteger)apdat_.sponsors_.ElementAt(k)).IntValue()];
						sponsor.attention_ = AppData.ClampMax(sponsor.attention_ + publicity, sponsor.GetMaxSatisfaction());
					}
				}
			}
			state_ = STATE_RESULT;
			SetSoftLabel(null, AppData.softLabels_[SOFT_NEXT], null, null);
		}

		/** グランプリのチーム順位 (0から) */
		private int GetTeamRank()
		{
			for (int i = 0; i < ed_.record_.temas_.Length; i++)
			{
				if (ed_.record_.temas_[i][0] == 0)
				{
					return i;
				}
			}
			return ed_.record_.temas_.Length;
		}

		/**
		 * 実際のタイムからレースの成績を作る (EntryData.Retire と同じ形)
		 */
		private RaceRecord MakeRaceRecord()
		{
			RaceRecord rr = new RaceRecord();
			rr.racers_ = JTool.MakeArray<int[][]>(racers_.Length, 3);
			for (int i = 0; i < racers_.Length; i++)
			{
				rr.racers_[i][0] = racers_[i].team_;
				rr.racers_[i][1] = racers_[i].driver_;
				rr.racers_[i][2] = goalTimes_[i];
			}
			// ソート
			for (int i = 0; i < rr.racers_.Length - 1; i++)
			{
				for (int j = rr.racers_.Length - 1; j > i; j--)
				{
					int[] a = rr.racers_[j - 1];
					int[] b = rr.racers_[j];
					if (a[2] > b[2])
					{
						rr.racers_[j] = a;
						rr.racers_[j - 1] = b;
					}
				}
			}
			rr.teams_ = JTool.MakeArray<int[][]>(ed_.record_.temas_.Length, 3);
			for (int i = 0; i < rr.teams_.Length; i++)
			{
				rr.teams_[i][0] = ed_.record_.temas_[i][0];
				rr.teams_[i][1] = 0;
				rr.teams_[i][2] = -1;
				for (int j = 0; j < rr.racers_.Length; j++)
				{
					if (rr.racers_[j][0] == rr.teams_[i][0])
					{
						rr.teams_[i][2] = j;
						rr.teams_[i][1] = ed_.GetPoint(j);
						break;
					}
				}
			}
			// ソート
			for (int i = 0; i < rr.teams_.Length - 1; i++)
			{
				for (int j = rr.teams_.Length - 1; j > i; j--)
				{
					int[] a = rr.teams_[j - 1];
					int[] b = rr.teams_[j];
					if (a[1] < b[1])
					{
						rr.teams_[j] = a;
						rr.teams_[j - 1] = b;
					}
				}
			}
			return rr;
		}

		/**
		 * 次のレースへ。最後のレースならエントリーを終えて最高順位と優勝回数を残す
		 */
		private void NextCircuit()
		{
			ed_.nextCircuit_++;
			if (ed_.nextCircuit_ < ed_.circuits_.Length)
			{
				return;
			}
			int rank = apdat_.save_.ints[17];
			if (ed_.type_ == EntryData.TYPE_GRANDPRIX)
			{
				rank = GetTeamRank();
			}
			if (rank >= 0 && (ed_.highRank_ == -1 || rank < ed_.highRank_))
			{
				ed_.highRank_ = rank;
			}
			if (rank == 0)
			{
				ed_.championCount_++;
			}
			ed_.EntryFinish();
		}

		/**
		 * 部屋へ戻る
		 */
		private bool BackToRoom()
		{
			NextCircuit();
			apdat_.map_.Dispose();
			apdat_.map_ = null;
			offscreen_ = null;
			return formMan_.ChangeCurrentForm(apdat_.frmRoom_, false);
		}

		/** 車の名前 (ドライバー、いなければチーム) */
		private string GetRacerName(int team, int chara)
		{
			if (chara != -1)
			{
				return apdat_.characters_[chara].name_;
			}
			return apdat_.teamData_[team].name_;
		}

		/**
		 * 背景: コースの内線と外線を縮尺して線にする
		 */
		private void MakeOffscreen()
		{
			Map map = apdat_.map_;
			int minX = int.MaxValue;
			int minY = int.MaxValue;
			int maxX = int.MinValue;
			int maxY = int.MinValue;
			for (int i = 0; i < map.courseLines_.Length; i++)
			{
				for (int j = 0; j < map.courseLines_[i].Length; j++)
				{
					int[] p = map.courseLines_[i][j];
					minX = Math.Min(minX, p[0]);
					minY = Math.Min(minY, p[1]);
					maxX = Math.Max(maxX, p[0]);
					maxY = Math.Max(maxY, p[1]);
				}
			}
			mapScale_ = Math.Min(MAP_W * 1000 / Math.Max(maxX - minX, 1), MAP_H * 1000 / Math.Max(maxY - minY, 1)) / 1000f;
			mapMinX_ = minX;
			mapMinY_ = minY;
			mapLeft_ = MAP_X + (MAP_W - (maxX - minX) * mapScale_) / 2;
			mapTop_ = MAP_Y + (MAP_H - (maxY - minY) * mapScale_) / 2;
			Vector lines = new Vector();
			for (int i = 0; i < map.courseLines_.Length; i++)
			{
				int[][] line = map.courseLines_[i];
				for (int j = 0; j < line.Length; j++)
				{
					int[] p0 = line[j];
					int[] p1 = line[(j + 1) % line.Length];
					lines.AddElement(new int[] {MapToScreenX(p0[0]), MapToScreenY(p0[1]), MapToScreenX(p1[0]), MapToScreenY(p1[1])});
				}
			}
			offscreen_ = new int[lines.Size()][];
			for (int i = 0; i < offscreen_.Length; i++)
			{
				offscreen_[i] = (int[])lines.ElementAt(i);
			}
		}

		private int MapToScreenX(float x)
		{
			return (int)(mapLeft_ + (x - mapMinX_) * mapScale_);
		}

		private int MapToScreenY(float y)
		{
			return (int)(mapTop_ + (y - mapMinY_) * mapScale_);
		}

		public override void Draw(Graphics g)
		{
			DrawCenter(g, _draw);
		}

		private void _draw(Graphics g)
		{
			g.SetColor(Graphics.GetColorOfRGB(86, 140, 70));
			g.FillRect(0, 0, 240, 240);
			if (ed_ == null || apdat_.map_ == null)
			{
				return;
			}
			CircuitData circuit = apdat_.circuitData_[ed_.circuits_[race_][EntryData.CIRCUIT_ID]];

			// 見出し: レースとコース、周回とタイム
			apdat_.DrawFillArcRect(g, 2, 2, 236, 34, 4, Graphics.GetColorOfRGB(34, 48, 82), Graphics.GetColorOfRGB(28, 28, 28));
			g.SetColor(Graphics.GetColorOfRGB(245, 255, 241));
			string title = ed_.name_;
			if (ed_.type_ == EntryData.TYPE_GRANDPRIX)
			{
				title = title + " R" + (race_ + 1);
			}
			g.DrawString(title, 8, 4);
			g.DrawString(circuit.name_, 232, 4, Graphics.RIGHT);
			g.SetColor(Graphics.GetColorOfRGB(255, 220, 60));
			int lead = 0;
			if (racers_.Length > 0)
			{
				lead = GetLap(GetOrder()[0]);
			}
			g.DrawString(LT("LAP <0>/<1>", lead + "\t" + laps_), 8, 19);
			g.DrawString(apdat_.GetTimeString(time_), 232, 19, Graphics.RIGHT);

			// コース図と車
			if (offscreen_ == null)
			{
				MakeOffscreen();
			}
			g.SetColor(Graphics.GetColorOfRGB(120, 120, 120));
			for (int i = 0; i < offscreen_.Length; i++)
			{
				int[] l = offscreen_[i];
				g.DrawLine(l[0], l[1], l[2], l[3], 2);
			}
			for (int i = racers_.Length - 1; i >= 0; i--)
			{
				Human human = racers_[i];
				apdat_.DrawCar(g, MapToScreenX(human.x_), MapToScreenY(human.y_), human.GetCarData(), 1, human.color_, human.driver_, time_ / TIME_STEP);
			}

			if (state_ == STATE_RESULT || state_ == STATE_RANK)
			{
				DrawResult(g);
				return;
			}

			// 順位
			int[] order = GetOrder();
			int y = LIST_Y;
			for (int i = 0; i < order.Length && y + LIST_H <= 240; i++)
			{
				int n = order[i];
				Human human = racers_[n];
				g.SetColor(Graphics.GetColorOfRGB(245, 245, 245));
				if (human.team_ == 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(255, 220, 60));
				}
				g.DrawString(LT("<0>位", i + 1), 8, y);
				g.DrawString(GetRacerName(human.team_, human.driver_), 40, y);
				if (goalTimes_[n] != -1)
				{
					g.DrawString(apdat_.GetTimeString(goalTimes_[n]), 232, y, Graphics.RIGHT);
				}
				else
				{
					g.DrawString(LT("<0>周目", GetLap(n)), 232, y, Graphics.RIGHT);
				}
				y += LIST_H;
			}

			if (state_ == STATE_SETUP)
			{
				g.SetColor(Graphics.GetColorOfRGB(245, 245, 245));
				g.DrawString("走行テスト", 120, MAP_Y + MAP_H / 2, Graphics.HCENTER);
			}
			else if (state_ == STATE_START)
			{
				int count = 3 - frame_ * 4 / START_FRAMES;
				g.SetColor(Graphics.GetColorOfRGB(255, 220, 60));
				if (count > 0)
				{
					g.DrawString(count, 120, MAP_Y + MAP_H / 2, Graphics.HCENTER);
				}
				else
				{
					g.DrawString("スタート!", 120, MAP_Y + MAP_H / 2, Graphics.HCENTER);
				}
			}
		}

		/**
		 * 結果: 順位とタイム、賞金、トロフィー、ポイント
		 */
		private void DrawResult(Graphics g)
		{
			int[] wnd = DrawWindow(g, 218, 200, LT("レース結果"), 8, 4, 38, 0, WNDFLAG_BOX);
			int left = wnd[WNDRET_BOX_LEFT] + 6;
			int right = wnd[WNDRET_BOX_RIGHT] - 6;
			int y = wnd[WNDRET_BOX_TOP] + 4;
			if (retire_)
			{
				g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
				g.DrawString(LT("<0>は棄権しました", apdat_.teamData_[0].name_), 120, y, Graphics.HCENTER);
				y += LIST_H;
			}
			for (int i = 0; i < record_.racers_.Length && y + LIST_H <= wnd[WNDRET_BOX_BOTTOM]; i++)
			{
				int[] racer = record_.racers_[i];
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				if (racer[0] == 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
				}
				g.DrawString(LT("<0>位", i + 1), left, y);
				g.DrawString(GetRacerName(racer[0], racer[1]), left + 30, y);
				g.DrawString(apdat_.GetTimeString(racer[2]), right, y, Graphics.RIGHT);
				y += LIST_H;
			}

			// グランプリの最終戦は総合順位
			if (ed_.type_ == EntryData.TYPE_GRANDPRIX && race_ + 1 >= ed_.circuits_.Length && y + LIST_H <= wnd[WNDRET_BOX_BOTTOM])
			{
				int total = GetTeamRank();
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(LT("総合 <0>位", total + 1), left, y);
				if (total < TROPHY_NAME.Length)
				{
					g.DrawString(LT("<0>ﾄﾛﾌｨｰ獲得", TROPHY_NAME[total]), right, y, Graphics.RIGHT);
				}
			}

			y = wnd[WNDRET_BOX_BOTTOM] + 4;
			g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
			if (!retire_)
			{
				g.DrawString(LT("賞金 <0>", YEN("万円", prize_)), left, y);
				if (ed_.type_ == EntryData.TYPE_GRANDPRIX)
				{
					g.DrawString(UNI("pt", point_), right, y, Graphics.RIGHT);
				}
				else if (rank_ < TROPHY_NAME.Length)
				{
					g.DrawString(LT("<0>ﾄﾛﾌｨｰ獲得", TROPHY_NAME[rank_]), right, y, Graphics.RIGHT);
				}
			}
			y += 16;
			g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
			g.DrawString("次へ", 120, y, Graphics.HCENTER);
			GameView.AddTouch(SurfaceManagerBase.TYPE_SCREEN);
		}
	}
}
