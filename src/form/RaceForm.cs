using System;
using kairo.unity.form;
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
		// スタート前のフレーム
		private const int START_FRAMES = 30;
		// 1フレームで進むレースの時間 (1/100秒)
		private const int TIME_STEP = 100;
		private const int KEYBIT_SELECT = 1 << 20;
		// ソフトキー
		private const int SOFT_MENU = 8;
		private const int SOFT_SKIP = 19;
		private const int SOFT_NEXT = 4;

		// 走るエントリー
		private EntryData ed_;
		// チームの車 {ガレージ, グループ}
		public int[][] entrants_;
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
		private int[][] order_;
		private bool retire_;
		// 背景を描き直す
		private bool invalidOffscreen_;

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
			invalidOffscreen_ = true;
		}

		public override bool Init()
		{
			base.Init();
			canvas_.DecideKeyState();
			apdat_.ClearPopupMessages();
			ed_ = apdat_.entryData_[apdat_.save_.ints[25]];
			CircuitData circuit = ed_.GetCircuit();
			laps_ = ed_.GetCircuitParam()[EntryData.CIRCUIT_LAPS];

			// マップ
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
				human.color_ = apdat_.teamData_[0].color_;
				vec.AddElement(human);
			}
			int players = vec.Size();
			// ライバル
			for (int i = 0; i < ed_.racers_.Length; i++)
			{
				int[] racer = ed_.racers_[i];
				Car car = new Car(racer[EntryData.RACER_TEAM], -1, racer[EntryData.RACER_CAR]);
				Human human = new Human(Human.TYPE_CAR, 1000 + racer[EntryData.RACER_CAR]);
				human.car_ = car;
				human.driver_ = racer[EntryData.RACER_CHARA];
				human.team_ = racer[EntryData.RACER_TEAM];
				human.color_ = apdat_.teamData_[human.team_].color_;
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
				// グリッドに並べる (後ろのグリッドはスタートラインから離れる)
				int[] grid = map.grids_[i % map.grids_.Length];
				racers_[i].x_ = grid[0];
				racers_[i].y_ = grid[1];
				dists_[i] = -(i / map.grids_.Length) * 20;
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
			order_ = null;
			retire_ = false;
			topTime_ = -1;
			setupIndex_ = 0;
			setupForm_ = null;
			state_ = STATE_SETUP;
			apdat_.PlayBgm(AppData.BGM[2]);
			SetSoftLabel(AppData.softLabels_[SOFT_SKIP], AppData.softLabels_[SOFT_MENU], null, null);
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
				// スキップは最後まで走らせる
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
		 * 1フレーム走らせる
		 */
		private void Run()
		{
			Map map = apdat_.map_;
			time_ += TIME_STEP;
			bool all = true;
			for (int i = 0; i < racers_.Length; i++)
			{
				if (goalTimes_[i] != -1)
				{
					continue;
				}
				dists_[i] += map.totalDistance_ * TIME_STEP / lapTimes_[i];
				float total = map.totalDistance_ * laps_;
				if (dists_[i] >= total)
				{
					// ゴールの時間はフレームの中で割り戻す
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

		/**
		 * コース上の位置: 今の区間と赤点の間
		 */
		private void SetPosition(Human human, float dist)
		{
			Map map = apdat_.map_;
			float d = (dist + map.startLineDist_) % map.totalDistance_;
			if (d < 0)
			{
				d += map.totalDistance_;
			}
			int section = 0;
			for (int i = 0; i < map.checkPoints_.Length; i++)
			{
				if (map.checkPoints_[i].untilDist_ <= d)
				{
					section = i;
				}
			}
			Map.CheckPoint cp = map.checkPoints_[section];
			Map.CheckPoint prev = map.checkPoints_[(section - 1 + map.checkPoints_.Length) % map.checkPoints_.Length];
			float rate = 0;
			if (cp.dist_ > 0)
			{
				rate = AppData.Clamp((int)((d - cp.untilDist_) * 1000 / cp.dist_), 0, 1000) / 1000f;
			}
			human.x_ = prev.targetPos_.GetX() + (cp.targetPos_.GetX() - prev.targetPos_.GetX()) * rate;
			human.y_ = prev.targetPos_.GetZ() + (cp.targetPos_.GetZ() - prev.targetPos_.GetZ()) * rate;
			if (human.section_ != (section + 1) % map.checkPoints_.Length)
			{
				human.SetTargetSection(section + 1);
			}
		}

		/**
		 * ゴール (retire: 棄権)
		 */
		public void Goal(bool retire)
		{
			if (state_ == STATE_RESULT)
			{
				return;
			}
			retire_ = retire;
			int race = ed_.nextCircuit_;
			CircuitData circuit = ed_.GetCircuit();
			if (retire)
			{
				ed_.Retire();
			}
			else
			{
				ed_.record_.AddRaceRecord(MakeRaceRecord());
				RaceRecord rr = ed_.record_.records_[race];
				// チームの順位と賞金
				int rank = -1;
				for (int i = 0; i < rr.racers_.Length; i++)
				{
					if (rr.racers_[i][0] == 0)
					{
						rank = i;
						break;
					}
				}
				apdat_.save_.ints[17] = rank;
				int prize = ed_.GetPrize(race, rank);
				apdat_.AddMoney(prize);
				apdat_.save_.lngs[2] += prize;
				apdat_.save_.ints[51]++;
				if (rank == 0)
				{
					apdat_.save_.ints[52]++;
				}
				for (int i = 0; i < racers_.Length; i++)
				{
					if (racers_[i].team_ != 0)
					{
						continue;
					}
					Character chara = apdat_.characters_[racers_[i].driver_];
					chara.entryCount_++;
					if (rank == 0 && rr.racers_[0][1] == racers_[i].driver_)
					{
						chara.entryWin_++;
						chara.prizeTotal_ += prize;
					}
					// 最速ラップ
					if (lapTimes_[i] < circuit.bestTime_)
					{
						circuit.bestTime_ = lapTimes_[i];
					}
				}
			}
			for (int i = 0; i < racers_.Length; i++)
			{
				if (racers_[i].team_ == 0)
				{
					for (int j = 0; j < racers_[i].car_.driveBonus_.Length; j++)
					{
						racers_[i].car_.driveBonus_[j] = 0;
					}
				}
			}
			order_ = ed_.record_.records_[race].racers_;
			ed_.nextCircuit_++;
			if (ed_.nextCircuit_ >= ed_.circuits_.Length)
			{
				int rank = 0;
				for (int i = 0; i < ed_.record_.temas_.Length; i++)
				{
					if (ed_.record_.temas_[i][0] == 0)
					{
						rank = i;
						break;
					}
				}
				if (ed_.type_ == EntryData.TYPE_FREE)
				{
					rank = AppData.ClampMin(apdat_.save_.ints[17], 0);
				}
				if (ed_.highRank_ == -1 || rank < ed_.highRank_)
				{
					ed_.highRank_ = rank;
				}
				if (rank == 0)
				{
					ed_.championCount_++;
				}
				ed_.EntryFinish();
			}
			state_ = STATE_RESULT;
			frame_ = 0;
			SetSoftLabel(null, AppData.softLabels_[SOFT_NEXT], null, null);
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
		 * 部屋へ戻る (グランプリは順位を見せる)
		 */
		private bool BackToRoom()
		{
			apdat_.map_.Dispose();
			apdat_.map_ = null;
			formMan_.ChangeCurrentForm(apdat_.frmRoom_, false);
			if (ed_.type_ == EntryData.TYPE_GRANDPRIX)
			{
				SubForm sf = new SubForm(SubForm.TYPE_RANK);
				sf.arg1_ = ed_.id_;
				apdat_.Push(sf);
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
		}
	}
}
