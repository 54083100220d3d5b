/*
 * Keeps the state of one work team: an optional driver, a list of mechanic ids, the car it is
 * working on, the current maintenance job with its timers, and a queue of development tasks.
 * GetStatus merges the members' stats into one team value. GetPrgTime, GetEstimateWeek and
 * GetDevelopRatio build on that value, and the two Create…DevelopTask methods use them to fill
 * developTask_ with timed four-int entries. Serialize and Deserialize write and read the fields in
 * one fixed order. Car references are saved as garage indices, and Deserialize2 turns them back
 * into cars once AppData's garage is filled. UpdateExp builds up experience, and each time it
 * reaches 1000 a random member gets a stat or research reward.
 */
using System;
using java.util;
using data;
using main;
using form;
using java.lang;
using kairo.unity.util;
using kairo.unity.graph;

namespace game
{
	public class Group
	{
		/// <summary>
		/// Indexed by id_ in GetName, so any group named with a number needs an id_ of 0 or 1. The
		/// constructor overwrites both entries in place for zh-CN, and because the array is static
		/// this changes the names of every group.
		/// </summary>
		public static readonly string[] HEADNAME = { "1st", "2nd" };

		public int id_;
		/// <summary>
		/// Character id of the driver, or -1 when the group has none; most methods test for -1
		/// before indexing characters_.
		/// </summary>
		public int driver_;
		/// <summary>
		/// Holds JInteger character ids; Emproy appends them and Layoff removes every matching
		/// entry.
		/// </summary>
		public Vector mechanic_;
		public Car car_;
		public int mecWork_;
		public int mecFrame_;
		public int mecParts_;
		public int mecCar_;
		public int mecCarTune_;
		public int mecMaxTime_;
		/// <summary>
		/// Set back to 0 by SetMechanicWork; CreateCarDevelopTask only spreads tasks over
		/// mecMaxTime_ - mecTime_.
		/// </summary>
		public int mecTime_;
		public int mecLoopCount_;
		public int mecResearch_;
		public int carFrame_;
		/// <summary>
		/// Seven slots cleared by SetMechanicWork for MECWORK_DEVCAR, with slot 0 (the body) always
		/// set to 1.
		/// </summary>
		public int[] devCarParts_;
		/// <summary>
		/// Each element is an int[4] laid out by the DTASK_ constants: frame, status or part index,
		/// point value, and bonus mark (-1, 0 or 1).
		/// </summary>
		public Vector developTask_;
		/// <summary>
		/// Filled by UpdateExp and reduced by 1000 for each reward it hands out.
		/// </summary>
		public int exp_;
		public Car repair_;

		public Group(int id)
		{
			id_ = id;//グループID
			driver_ = -1;//メイン
			mechanic_ = new Vector();//サブ
			car_ = null;//所有車
			mecWork_ = 0;//整備メニュー
			mecFrame_ = 0;//整備時間（フレーム）
			mecParts_ = -1;//開発部品
			mecCar_ = -1;//開発車種
			mecCarTune_ = -1;//チューン項目
			mecMaxTime_ = 0;//整備時間（秒）
			mecTime_ = 0;//整備経過時間
			mecResearch_ = -1;//研究項目
			devCarParts_ = new int[7];//開発車種専用パーツ
			carFrame_ = 100;//描画整備残り時間
			developTask_ = new Vector();
			exp_ = 0;
			repair_ = null;

			// The check runs on every construction and writes into the shared static HEADNAME
			// array.
			string lang = Language.GetLanguageCode();
			if ("zh-CN".Equals(lang))
			{
				HEADNAME[0] = "第一";
				HEADNAME[1] = "第二";
			}
		}

		// 整備動作
		public const int MECWORK_NOTHING = 0, MECWORK_DEVCAR = 1, MECWORK_DEVPARTS = 2, MECWORK_RESEARCH = 3, MECWORK_REPAIR = 4, MECWORK_TUNECAR = 5, MECWORK_TUNEPARTS = 6;

		/// <summary>
		/// Gap in frames between parts-development task slots, and the car-development gap for
		/// development ranks 3 and 4.
		/// </summary>
		public const int REPAIR_INTERVAL = 30;

		// 開発タスクの要素
		public const int DTASK_FRAME = 0, DTASK_TYPE = 1, DTASK_VALUE = 2, DTASK_BONUS = 3, DTASK_END = 4;

		/// <summary>
		/// Names the six columns of each DEVELOP_PARAM row; GetDevelopRatio reads those columns by
		/// literal index.
		/// </summary>
		private const int DEVPARAM_RATIO_MIN = 0, DEVPARAM_RATIO_MAX = 1, DEVPARAM_RAND_MIN1 = 2, DEVPARAM_RAND_MAX1 = 3, DEVPARAM_RAND_MIN2 = 4, DEVPARAM_RAND_MAX2 = 5;

		/// <summary>
		/// Static scratch buffer shared by every group; GetStatus writes the driver followed by
		/// each mechanic into it, so it holds at most 12 members.
		/// </summary>
		private static int[] getStatus_tmp = new int[12];
		/// <summary>
		/// Indexed by the rank GetDevelopRatio puts in ratio[2], 0 to 5, one entry per
		/// DEVELOP_PARAM row.
		/// </summary>
		public static readonly string[] DEVELOP_COMMENT = { "性能がとても悪化しそうです…", "性能がとても悪化しそうです…", "すこし性能が悪くなるかも", "設計通りの性能で作れそうです", "もっと性能を良く出来そうです", "限界まで性能を引き出せそうです" };
		public static readonly string[] DEVELOP_DIFFICULTY = { "絶望的", "絶望的", "難しい", "普通", "簡単", "楽々" };
		/// <summary>
		/// Rows are ordered by rising threshold. GetDevelopRatio picks the first row whose upper
		/// threshold (column 1) exceeds the computed bonus percent, then reads the rate columns 2–5
		/// of that row.
		/// </summary>
		private static readonly int[][] DEVELOP_PARAM = { new int[] { -300, -200, 20, 22, 20, 22 }, 
													    new int[] { -200, -100, 20, 40, 30, 50 }, 
														new int[] { -100, 0, 70, 100, 90, 105 },
														new int[] { 0, 50, 95, 105, 99, 105 }, 
														new int[] { 50, 100, 100, 110, 110, 120 }, 
														new int[] { 100, 200, 110, 130, 140, 150 } };//（閾値下限/閾値上限/最低生成率下限/最低生成率上限/最高生成率下限/最高生成率上限）
		/// <summary>
		/// Band edges for the team tech value. Each band the value fully passes adds 100 to the
		/// bonus percent, and the band it stops in adds its fraction of 100.
		/// </summary>
		private static readonly int[] DEVBASE = { 0, 50, 100, 160, 240, 310, 380,
											   450, 520 };

		public void Serialize(java.io.OutputStream os)
		{
			AppData ad = AppData.GetInstance();
			// The field order here must match Deserialize exactly; adding or reordering a field
			// breaks older saves.
			StreamUtil.WriteInt(os, driver_);
			// The mechanic count is narrowed to one signed byte, so the list must stay small
			// enough to fit.
			StreamUtil.WriteByte(os, (sbyte)mechanic_.Size());
			for (int i = 0; i < mechanic_.Size(); i++)
			{
				int memberid = ((JInteger)mechanic_.ElementAt(i)).IntValue();
				StreamUtil.WriteInt(os, memberid);
			}
			// Cars are stored as garage indices from SearchGarage rather than as objects;
			// Deserialize2 turns them back into cars.
			StreamUtil.WriteInt(os, ad.SearchGarage(car_));//所有車
			StreamUtil.WriteInt(os, ad.SearchGarage(repair_));//修理する車
			StreamUtil.WriteInt(os, mecWork_);//整備動作
			StreamUtil.WriteInt(os, mecFrame_);//整備フレーム
			StreamUtil.WriteInt(os, mecParts_);//開発部品
			StreamUtil.WriteInt(os, mecCar_);//開発車種
			StreamUtil.WriteInt(os, mecCarTune_);//チューン車種
			StreamUtil.WriteInt(os, mecMaxTime_);//整備時間
			StreamUtil.WriteInt(os, mecTime_);//整備経過時間
			StreamUtil.WriteInt(os, mecLoopCount_);//整備ループ回数
			StreamUtil.WriteInt(os, mecResearch_);//研究
			StreamUtil.WriteInt(os, repairWait_);//修理インターバル残り時間
			StreamUtil.WriteInt(os, exp_);//作業経験値
			StreamUtil.WriteInt(os, developTask_.Size());
			for (int j = 0; j < developTask_.Size(); j++)
			{
				int[] task = (int[])developTask_.ElementAt(j);
				// Task fields are narrowed: the frame to a short and the other three to bytes, so
				// their values must fit those widths.
				StreamUtil.WriteShort(os, (short)task[0]);
				StreamUtil.WriteByte(os, (sbyte)task[1]);
				StreamUtil.WriteByte(os, (sbyte)task[2]);
				StreamUtil.WriteByte(os, (sbyte)task[3]);
			}
			for (int k = 0; k < devCarParts_.Length; k++)
			{
				StreamUtil.WriteInt(os, devCarParts_[k]);
			}
		}

		public void Deserialize(java.io.InputStream @is)
		{
			AppData ad = AppData.GetInstance();
			driver_ = StreamUtil.ReadInt(@is);
			// The current list is cleared first so a reload does not append to existing members.
			mechanic_.RemoveAllElements();
			int mechanicnum = StreamUtil.ReadByte(@is);
			for (int i = 0; i < mechanicnum; i++)
			{
				int memberid = StreamUtil.ReadInt(@is);
				mechanic_.AddElement(new JInteger(memberid));
			}
			// Only the index is kept here; car_ and repair_ stay untouched until Deserialize2
			// runs.
			deserialize_car = StreamUtil.ReadInt(@is);
			deserialize_repair = -1;
			deserialize_repair = StreamUtil.ReadInt(@is);
			mecWork_ = StreamUtil.ReadInt(@is);
			mecFrame_ = StreamUtil.ReadInt(@is);
			mecParts_ = StreamUtil.ReadInt(@is);
			mecCar_ = StreamUtil.ReadInt(@is);
			mecCarTune_ = StreamUtil.ReadInt(@is);
			mecMaxTime_ = StreamUtil.ReadInt(@is);
			mecTime_ = StreamUtil.ReadInt(@is);
			mecLoopCount_ = StreamUtil.ReadInt(@is);
			mecResearch_ = StreamUtil.ReadInt(@is);
			repairWait_ = StreamUtil.ReadInt(@is);
			exp_ = StreamUtil.ReadInt(@is);
			// A fresh Vector replaces the list; each task is rebuilt as int[4], which matches
			// DTASK_END.
			developTask_ = new Vector();
			int taskIdx = StreamUtil.ReadInt(@is);
			for (int i = 0; i < taskIdx; i++)
			{
				int[] task = new int[4];
				task[0] = StreamUtil.ReadShort(@is);
				task[1] = StreamUtil.ReadByte(@is);
				task[2] = StreamUtil.ReadByte(@is);
				task[3] = StreamUtil.ReadByte(@is);
				developTask_.AddElement(task);
			}
			for (int k = 0; k < devCarParts_.Length; k++)
			{
				devCarParts_[k] = StreamUtil.ReadInt(@is);
			}
		}

		private int deserialize_car = -1;
		private int deserialize_repair = -1;
		/// <summary>
		/// Must be called after Deserialize and once ad.garage_ is populated; an index of -1 leaves
		/// the car null.
		/// </summary>
		public void Deserialize2()
		{
			AppData ad = AppData.GetInstance();
			car_ = null;
			if (deserialize_car != -1)
			{
				car_ = ad.garage_[deserialize_car];
			}
			repair_ = null;
			if (deserialize_repair != -1)
			{
				repair_ = ad.garage_[deserialize_repair];
			}
		}

		// メカニックの賃金の合計を取得する
		public int GetMechanicCost()
		{
			// Adds up cost_ for the mechanics only; the driver's cost is not counted.
			AppData ad = AppData.GetInstance();
			int sum = 0;
			for (int i = 0; i < mechanic_.Size(); i++)
			{
				int membercharaid = ((JInteger)mechanic_.ElementAt(i)).IntValue();
				sum += ad.characters_[membercharaid].cost_;
			}
			return sum;
		}

		// グループ整備内容を変更する
		public void SetMechanicWork(int work, int time)
		{
			AppData ad = AppData.GetInstance();

			// Starting any job resets elapsed time and loop count, so progress from the previous
			// job is lost.
			mecWork_ = work;
			mecMaxTime_ = time;
			mecTime_ = 0;
			mecLoopCount_ = 0;

			// Every job kind except MECWORK_NOTHING resets mecFrame_ to -1.
			if (work == MECWORK_DEVCAR || work == MECWORK_TUNEPARTS || work == MECWORK_TUNECAR || work == MECWORK_RESEARCH || work == MECWORK_REPAIR || work == MECWORK_DEVPARTS)
			{
				mecFrame_ = -1;
			}
			if (work == MECWORK_DEVCAR)
			{
				for (int i = 0; i < devCarParts_.Length; i++)
				{
					devCarParts_[i] = 0;
				}
				devCarParts_[0] = 1;//車体は含める
			}
			//整備開始台詞
			if (mecWork_ == MECWORK_DEVCAR || mecWork_ == MECWORK_DEVPARTS || mecWork_ == MECWORK_RESEARCH || mecWork_ == MECWORK_TUNECAR || mecWork_ == MECWORK_TUNEPARTS)
			{
				// The aura is used only when a driver exists and has an aura level; repair jobs
				// never trigger it. Development uses type 3, tuning type 2 and research type 1.
				if (driver_ != -1 && ad.characters_[driver_].auraLevel_ != -1)
				{
					Character leadChara = ad.characters_[driver_];
					if (mecWork_ == MECWORK_DEVCAR || mecWork_ == MECWORK_DEVPARTS)
					{
						leadChara.UseAura(3);
					}
					if (mecWork_ == MECWORK_TUNEPARTS || mecWork_ == MECWORK_TUNECAR)
					{
						leadChara.UseAura(2);
					}
					if (mecWork_ == MECWORK_RESEARCH)
					{
						leadChara.UseAura(1);
					}
					Human humanLeadChara = ad.SearchHuman(leadChara.id_);
					if (humanLeadChara != null)
					{
						humanLeadChara.SetFukidashi(21, 20, 5);
					}
				}
			}
			// Always called last, so the room objects match the new mecWork_.
			ad.ResetRoomObjects(id_);
		}

		// キャラクタを雇用する
		public void Emproy(Character chara)
		{
			// A character already on TEAM_GOLD only gets the contract renewed; the early return
			// also skips the stamina refill below.
			if (chara.team_ == Character.TEAM_GOLD)
			{
				chara.contract_ = 12;
				return;
			}
			else if (chara.Check(Character.FLAG_TYPE_DRIVER))
			{
				chara.contract_ = 12;//契約セットタイム
				chara.team_ = Character.TEAM_GOLD;//チームセット
				// Replaces any current driver id without laying that driver off.
				driver_ = chara.id_;//現在乗ってるドライバー
				chara.auraLevel_ = -1;//対象
				chara.auraBuf_ = 0;//オーラバフ
				chara.useAuraType_ = -1;//使用中オーラ種別
			}
			else if (chara.Check(Character.FLAG_TYPE_MECHANIC))
			{
				chara.team_ = Character.TEAM_GOLD;
				// No duplicate check is made; Layoff removes every copy of the id.
				mechanic_.AddElement(new JInteger(chara.id_));
			}
			// Refills stamina to the character's stamina stat for new drivers and mechanics, and
			// for any character that is neither type.
			chara.stamina_ = chara.status_[Character.STATUS_STAMINA];
		}
		// キャラクタを解雇する
		public bool Layoff(Character chara)
		{
			bool layoff = false;

			if (chara.Check(Character.FLAG_TYPE_DRIVER))//ドライバー
			{
				// A driver is only laid off from the group they currently drive for; otherwise
				// nothing changes and false is returned.
				if (driver_ != chara.id_)
				{
					return false;
				}
				chara.contract_ = 0;
				chara.team_ = Character.TEAM_NONE;
				if (driver_ == chara.id_)
				{
					driver_ = -1;//現在乗ってるドライバー
				}
				chara.auraLevel_ = -1;//対象
				chara.auraBuf_ = 0;//オーラバフ
				chara.useAuraType_ = -1;//使用中オーラ種別
				chara.entryCount_ = 0;
				chara.entryWin_ = 0;
				layoff = true;
			}
			else if (chara.Check(Character.FLAG_TYPE_MECHANIC))//メカニック
			{
				// team_ is cleared even if the id is not in mechanic_, but layoff stays false in
				// that case and the wait timers below are not set.
				chara.team_ = Character.TEAM_NONE;
				// The loop runs backwards so RemoveElementAt does not shift entries that are still
				// to be checked.
				for (int i = mechanic_.Size() - 1; i >= 0; i--)
				{
					int memberid = ((JInteger)mechanic_.ElementAt(i)).IntValue();
					if (memberid == chara.id_)
					{
						mechanic_.RemoveElementAt(i);
						layoff = true;
					}
				}
			}
			if (layoff)
			{
				chara.offerWeek_ = -1;//オファーされるまでの時間
				chara.layoffWait_ = 24;//クビのインターバル
			}
			return layoff;
		}

		public string GetName()
		{
			AppData ad = AppData.GetInstance();
			// Numbered names such as the HEADNAME prefix appear only when more than one group
			// exists.
			return GetName(ad.groups_.Length > 1);
		}

		public string GetName(bool number)
		{
			// English inserts a space between the prefix and the label; other languages join them
			// directly.
			string spaceStr = Language.English() ? " " : string.Empty;
			if (!number)
			{
				return MyFormBase.LT("ｸﾞﾙｰﾌﾟ");
			}
			return HEADNAME[id_] + spaceStr + MyFormBase.LT("ｸﾞﾙｰﾌﾟ");
		}

		// ステータスを取得
		public int GetStatus(int status)
		{
			// Passing auraType -1 means no aura bonus is applied.
			return GetStatus(status, -1);
		}

		/// <summary>
		/// Combines one status across the team. The members are sorted in descending order and
		/// weighted at 100/100, 100/150, 100/200 and so on. Example: values 120, 90, 60 give 120 +
		/// 60 + 30 = 210. With no members the result is 0.
		/// </summary>
		public int GetStatus(int status, int auraType)
		{
			AppData ad = AppData.GetInstance();
			int statusCount = 0;
			int[] tmpStatus = getStatus_tmp;
			if (driver_ != -1)
			{
				Character driverChara = ad.characters_[driver_];
				int orgStatus = driverChara.status_[status];
				int auraLevel = driverChara.auraLevel_;
				// If the driver's active aura type is the one requested, the in-use level replaces
				// the base aura level.
				if (driverChara.useAuraType_ == auraType)
				{
					auraLevel = driverChara.useAuraLevel_;
				}
				// Only the tech status gets a bonus, and only aura types 3 and 1 add anything.
				// Example: org 80 with a parameter of 150 gives 20 + 80*50/100 = 60. A raw bonus
				// of 170 is halved above 100, giving 135.
				if (status == Character.STATUS_TECK && auraType != -1 && auraLevel != -1)
				{
					int[] tmpStatusParam = Character.AURAPARAM[auraLevel];
					int mecPlus = 0;
					if (auraType == 3)//チューニング
					{
						mecPlus = 20 + orgStatus * (tmpStatusParam[5] - 100) / 100;
					}
					else if (auraType == 1)//研究
					{
						mecPlus = 20 + orgStatus * (tmpStatusParam[3] - 100) / 100;
					}
					if (mecPlus > 100)
					{
						mecPlus = 100 + (mecPlus - 100) / 2;//逓減
					}
					orgStatus += mecPlus;
				}
				tmpStatus[statusCount] = orgStatus;
				statusCount++;
			}
			for (int i = 0; i < mechanic_.Size(); i++)
			{
				int memberid = ((JInteger)mechanic_.ElementAt(i)).IntValue();
				tmpStatus[statusCount] = ad.characters_[memberid].status_[status];
				statusCount++;
			}
			// A bubble sort in descending order, so the best member gets the full weight in the
			// sum below.
			for (int i = 0; i < statusCount - 1; i++)
			{
				for (int j = statusCount - 1; j > i; j--)
				{
					if (tmpStatus[j - 1] < tmpStatus[j])
					{
						int tmp = tmpStatus[j];
						tmpStatus[j] = tmpStatus[j - 1];
						tmpStatus[j - 1] = tmp;
					}
				}
			}
			int sum = 0;
			int memberPower = 100;
			for (int i = 0; i < statusCount; i++)
			{
				sum += tmpStatus[i] * 100 / memberPower;
				memberPower += 50;
			}
			return sum;
		}

		// 開発研究など製作に何週要するかを計算する（小数点以下を切上げ）
		public int GetEstimateWeek(ItemData research)
		{
			int baseTime = research.GetResearchTime();
			int speed = GetPrgTime(research, false);
			// Scales the base time by 24*18 / speed, then rounds up to whole days of 86400.
			// Example: base 100000 at speed 100 gives 432000 / 86400 = exactly 5 weeks, and a
			// result of 432001 would round up to 6.
			int week = (baseTime * (24 * 18) / speed + ((60 * 60 * 24) - 1)) / (60 * 60 * 24);
			return week;
		}

		//開発研究など製作に何週要するかを計算する
		public int GetEstimateWeek(PartsData parts)
		{
			int baseTime = parts.GetTuneTime();
			int speed = GetPrgTime(parts);
			int week = (baseTime * (24 * 18) / speed + ((60 * 60 * 24) - 1)) / (60 * 60 * 24);
			return week;
		}

		//開発研究など製作に何週要するかを計算する
		public int GetEstimateWeek(CarData car, int tune)
		{
			int baseTime = car.GetTuneTime(tune);
			int speed = GetPrgTime(car);
			int week = (baseTime * (24 * 18) / speed + ((60 * 60 * 24) - 1)) / (60 * 60 * 24);
			return week;
		}

		// 開発研究進行の実時間（フレーム）
		public int GetPrgTime(ItemData research, bool practice)
		{
			AppData ad = AppData.GetInstance();
			int spec = 0;
			// In practice the aura-boosted value is used only while the driver's active aura is
			// type 1. For estimates it is always asked for. A result of 0 falls back to the plain
			// tech value.
			if (practice)
			{
				if (driver_ != -1 && ad.characters_[driver_].useAuraType_ == 1)
				{
					spec = GetStatus(Character.STATUS_TECK, 1);
				}
			}
			else
			{
				spec = GetStatus(Character.STATUS_TECK, 1);
			}
			if (spec == 0)
			{
				spec = GetStatus(Character.STATUS_TECK);
			}
			// Values under 20 are raised to 10 + spec/2 (0 becomes 10, 16 becomes 18) before being
			// clamped to the range baseSpeed/12 to baseSpeed.
			if (spec < 20)
			{
				spec = 10 + spec / 2;
			}
			int baseSpeed = research.GetBaseSpeed();
			spec = AppData.Clamp(spec, baseSpeed / 12, baseSpeed);
			return spec;
		}

		// パーツ開発のの実時間（フレーム）
		public int GetPrgTime(PartsData parts)
		{
			// Same rule as the research variant but with no aura: raise low values, then clamp to
			// the part's base speed range.
			int spec = GetStatus(Character.STATUS_TECK);
			if (spec < 20)
			{
				spec = 10 + spec / 2;
			}
			int baseSpeed = parts.GetBaseSpeed();
			spec = AppData.Clamp(spec, baseSpeed / 12, baseSpeed);
			return spec;
		}

		// 車種開発のの実時間（フレーム）
		public int GetPrgTime(CarData car)
		{
			// Same rule as the parts variant, clamped to the car type's base speed range.
			int spec = GetStatus(Character.STATUS_TECK);
			if (spec < 20)
			{
				spec = 10 + spec / 2;
			}
			int baseSpeed = car.GetBaseSpeed();
			spec = AppData.Clamp(spec, baseSpeed / 12, baseSpeed);
			return spec;
		}

		// グループメンバーの数を取得する（ドライバー＋メカニック）
		public int GetMemberNum()
		{
			int memberNum = mechanic_.Size();
			if (driver_ != -1)
			{
				memberNum++;
			}
			return memberNum;
		}

		// メインで会話とかするキャラを取得する
		public int GetMainTalkChara()
		{
			// The driver speaks if present. Otherwise the mechanic with the highest cost_ speaks,
			// with the first one kept on ties. The result is -1 if there are no mechanics or all
			// costs are 0 or less.
			if (driver_ != -1)
			{
				return driver_;
			}
			AppData ad = AppData.GetInstance();
			int cost = 0;
			int costIdx = -1;
			for (int i = 0; i < mechanic_.Size(); i++)
			{
				int memberid = ((JInteger)mechanic_.ElementAt(i)).IntValue();
				if (cost < ad.characters_[memberid].cost_)
				{
					cost = ad.characters_[memberid].cost_;
					costIdx = memberid;
				}
			}
			return costIdx;
		}

		public int GetDriver()
		{
			return driver_;
		}

		// グループが車両の占有を行っているかチェックする
		public bool CheckWorkOccupy()
		{
			// Repair and idle do not count as occupying the car; every other job kind does.
			if (mecWork_ == MECWORK_NOTHING || mecWork_ == MECWORK_REPAIR)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Saved and loaded with the other fields, and set to 0 by ResetWork.
		/// </summary>
		public int repairWait_ = 0;
		// 作業をトップに戻す
		public void ResetWork()
		{
			// Only the job kind, repair wait and task list are cleared; the timers stay until the
			// next SetMechanicWork.
			AppData ad = AppData.GetInstance();
			repairWait_ = 0;
			mecWork_ = MECWORK_NOTHING;
			ad.ResetRoomObjects(id_);
			developTask_.RemoveAllElements();
		}

		// グループに車をセットする
		public void SetCar(Car car)
		{
			// carFrame_ is reset only when a different, non-null car is assigned.
			if (car_ == car)
			{
				return;
			}
			car_ = car;
			if (car_ != null)
			{
				carFrame_ = 0;
			}
		}

		// 各ステータスの開発比率を取得する
		private int[] getDevelopRatio_tmp = new int[3];
		/// <summary>
		/// The returned array is this instance's shared buffer, rewritten on every call, and
		/// CreateCarDevelopTask changes it in place. The first loop pass (band 0 to 0) always adds
		/// 100 for non-negative spec. Example: rank 2 starts at -300, spec 130 reaches
		/// -300+100+100+100+50 = 50. That value falls in the row {50,100}, the offset is 50-50 = 0,
		/// and the rank is 4.
		/// </summary>
		public int[] GetDevelopRatio(int developRank, bool practice)
		{
			AppData ad = AppData.GetInstance();
			int spec = 0;
			if (practice)
			{
				if (driver_ != -1 && ad.characters_[driver_].useAuraType_ == 3)
				{
					spec = GetStatus(Character.STATUS_TECK, 3);
				}
			}
			else
			{
				spec = GetStatus(Character.STATUS_TECK, 3);
			}
			if (spec == 0)
			{
				spec = GetStatus(Character.STATUS_TECK);
			}
			// A higher input development rank starts further below zero, so the same team gets a
			// lower row.
			int plusPercent = -100 * (developRank + 1);
			for (int i = -1; i < DEVBASE.Length - 1; i++)
			{
				int baseSpec = 0;
				int lv = DEVBASE[i + 1];
				if (i != -1)
				{
					baseSpec = DEVBASE[i];
				}
				if (spec < lv)
				{
					plusPercent += (spec - baseSpec) * 100 / (lv - baseSpec);
					break;
				}
				else
				{
					plusPercent += 100;
				}
			}
			int[] ratio = getDevelopRatio_tmp;
			for (int i = 0; i < DEVELOP_PARAM.Length; i++)
			{
				int[] param = DEVELOP_PARAM[i];
				if (plusPercent < param[1])
				{
					plusPercent -= param[0];
					// Graph.Easing is given each row's pair of rate bounds, the row width and the
					// offset into the row; ratio[0] and ratio[1] form the random range callers
					// draw from.
					ratio[0] = Graph.Easing(param[2], param[4], param[1] - param[0], plusPercent, 0);
					ratio[1] = Graph.Easing(param[3], param[5], param[1] - param[0], plusPercent, 0);
					ratio[2] = i;
					return ratio;
				}
			}
			// A bonus of 200 or more passes every row and takes the last row's upper rates with
			// rank 5.
			int maxIdx = DEVELOP_PARAM.Length - 1;
			ratio[0] = DEVELOP_PARAM[maxIdx][4];
			ratio[1] = DEVELOP_PARAM[maxIdx][5];
			ratio[2] = maxIdx;
			return getDevelopRatio_tmp;
		}

		// 開発ランクを取得する
		public int GetDevelopRank(int developRank, bool practice)
		{
			// Returns only the row index 0–5, which also indexes DEVELOP_COMMENT and
			// DEVELOP_DIFFICULTY.
			int[] ratio = GetDevelopRatio(developRank, practice);
			return ratio[2];
		}

		// 開発コメントを取得する
		public string GetDevelopComment(int developRank, bool practice)
		{
			int[] ratio = GetDevelopRatio(developRank, practice);
			return DEVELOP_COMMENT[ratio[2]];
		}

		// 車の開発内容を作成する
		public void CreateCarDevelopTask()
		{
			// The list is replaced before the guard, so a group with no car or no members ends
			// with an empty task list.
			developTask_ = new Vector();
			if (car_ == null || GetMemberNum() == 0)
			{
				return;
			}
			AppData ad = AppData.GetInstance();
			CarData carData = car_.GetData();
			int[] ratio = GetDevelopRatio(carData.rank_, true);
			// Scaled to per-mille. Cars developed twice or more get a higher minimum: ratio
			// 1000–1100 with devcnt 4 gives a minimum of 1025, and with devcnt 2 or 3 it gives
			// 1020.
			ratio[0] *= 10;
			ratio[1] *= 10;
			if (carData.devcnt_ >= 4)
			{
				ratio[0] += (ratio[1] - ratio[0]) / 4;
			}
			else if (carData.devcnt_ >= 2)
			{
				ratio[0] += (ratio[1] - ratio[0]) / 5;
			}
			Vector statusV = new Vector();
			for (int i = 0; i < car_.status_.Length; i++)
			{
				// Only statuses with flag bit 128 in CarData.STATUSFLAG are developed.
				if (!BitUtil.Check(CarData.STATUSFLAG[i], 128))
				{
					continue;
				}
				int drive = carData.GetStatus(car_.drive_, i);
				// The current value is first raised to at least 20% of the target
				// (DEVELOP_PARAM[0][2]).
				int statusMin = (drive * DEVELOP_PARAM[0][2] / 100);
				if (car_.status_[i] < statusMin)
				{
					car_.status_[i] = statusMin;
				}
				int ratioTmp = ratio[0] + AppData.Random(AppData.ClampMin(ratio[1] - ratio[0], 1));
				int orgPercent = (drive - car_.status_[i]) * 1000 / 1000;
				// The overshoot above the target is softened twice. Example: drive 200 with
				// ratioTmp 1300 gives 60, which becomes 25+17 = 42; over 50 it would be halved
				// again. remain0 is the points still to hand out, and orgPercent is the plain gap
				// drive - current.
				int devPlusPercent = ((drive * ratioTmp / 1000) - drive);
				if (devPlusPercent > 25)
				{
					devPlusPercent = 25 + (devPlusPercent - 25) / 2;
				}
				if (devPlusPercent > 50)
				{
					devPlusPercent = 50 + (devPlusPercent - 50) / 2;
				}
				int remain0 = drive + devPlusPercent - car_.status_[i];
				statusV.AddElement(new int[] { i, remain0, orgPercent });
			}
			int[][] statusVAry = new int[statusV.Size()][];
			for (int i = 0; i < statusV.Size(); i++)
			{
				statusVAry[i] = (int[])statusV.ElementAt(i);
			}

			int everyTime = REPAIR_INTERVAL;
			int devRank = GetDevelopRank(carData.rank_, true);
			// Lower development ranks space the task slots further apart: 90 frames for ranks 0–1,
			// 60 for 2, 30 for 3–4 and 20 for 5.
			if (devRank <= 1)
			{
				everyTime = 90;
			}
			else if (devRank == 2)
			{
				everyTime = 60;
			}
			else if (devRank == 3)
			{
				everyTime = REPAIR_INTERVAL;
			}
			else if (devRank == 4)
			{
				everyTime = REPAIR_INTERVAL;
			}
			else if (devRank >= 5)
			{
				everyTime = 20;
			}

			Vector devTask = new Vector();
			int sum = mecMaxTime_ - mecTime_;
			// Slots start at frame 40 and repeat every everyTime until the remaining time runs
			// out. Example: 400 frames at a gap of 90 give slots at 40, 130, 220 and 310.
			for (int i = 40; i < sum; i += everyTime)
			{
				devTask.AddElement(new int[] { i, -1, 0, 0 });
			}
			int orgTotal = 0;
			for (int i = 0; i < statusVAry.Length; i++)
			{
				orgTotal += statusVAry[i][2];
			}
			// The base chunk is the total gap divided by the slot count, plus 1.
			int carMinAry = orgTotal / devTask.Size() + 1;
			Vector[] carTaskV = new Vector[statusVAry.Length];
			for (int i = 0; i < carTaskV.Length; i++)
			{
				carTaskV[i] = new Vector();
			}
			int zeroIdx = -1;
			// Each slot starts at a random status and takes one chunk from the first status with
			// points left. When none remain, zeroIdx marks the first empty slot and the filling
			// stops.
			for (int i = 0; i < devTask.Size(); i++)
			{
				int[] devPart = (int[])devTask.ElementAt(i);
				bool set = true;
				int startIdx = AppData.Random(statusVAry.Length);
				for (int j = 0; j < statusVAry.Length; j++)
				{
					int carPartsIdx = (startIdx + j) % statusVAry.Length;
					if (statusVAry[carPartsIdx][1] <= 0) continue;
					int rnd0 = carMinAry;
					rnd0 = AppData.ClampMax(rnd0, statusVAry[carPartsIdx][1]);
					statusVAry[carPartsIdx][1] -= rnd0;
					devPart[1] = statusVAry[carPartsIdx][0];
					devPart[2] = rnd0;
					carTaskV[carPartsIdx].AddElement(devPart);
					set = false;
					break;
				}
				if (set)
				{
					zeroIdx = i;
					break;
				}
			}
			// The range for the pair balancing is plus or minus 10%, at least 1 either way.
			int carTimeMin = AppData.ClampMax(carMinAry * 90 / 100, carMinAry - 1);
			int carTimeMax = AppData.ClampMin(carMinAry * 110 / 100, carMinAry + 1);
			int carTimePickup = carTimeMax - carTimeMin + 1;
			for (int i = 0; i < carTaskV.Length; i++)
			{
				if (carTaskV[i].Size() <= 0) continue;
				Vector vectAry = carTaskV[i];
				int[] vectAry_last = (int[])vectAry.LastElement();
				// The last task of each status is topped up toward carMinAry-1 one point at a time
				// from earlier tasks holding more than 1.
				for (int j = carMinAry - 1; vectAry_last[2] < j; j--)
				{
					for (int n = 0; n < vectAry.Size() - 1; n++)
					{
						int[] oldVectAry = (int[])vectAry.ElementAt(n);
						if (oldVectAry[2] <= 1) continue;
						vectAry_last[2]++;
						oldVectAry[2]--;
						if (vectAry_last[2] >= j) break;
					}
				}
				// In each pair of tasks, A is set to a random chunk in the range and B gives or
				// takes the difference, so the pair's total stays the same.
				for (int n = 0; n < vectAry.Size() - 1; n += 2)
				{
					int[] vectA = (int[])vectAry.ElementAt(n);
					int[] vectB = (int[])vectAry.ElementAt(n + 1);
					int rnd0 = carTimeMin + AppData.Random(carTimePickup) - vectA[2];
					vectA[2] += rnd0;
					vectB[2] -= rnd0;
				}
			}
			int devPartMax = 0;
			int[] devPartMax0 = null;
			int improvC = 0;
			int[] improvC0 = null;
			if (zeroIdx != -1)
			{
				// Each leftover slot either becomes a 1-point filler on status 0–2 marked -1, when
				// no earlier slot holds more than 1, or takes all but 1 point of a random earlier
				// slot. In that case the donor keeps 1 point and is marked -1.
				for (int i = zeroIdx; i < devTask.Size(); i++)
				{
					Vector tmp = new Vector();
					for (int j = 0; j < i; j++)
					{
						int[] devPart = (int[])devTask.ElementAt(j);
						if (devPart[2] <= 1) continue;
						tmp.AddElement(devPart);
					}
					if (tmp.Size() == 0)
					{
						int[] devPart = (int[])devTask.ElementAt(i);
						int rnd0 = AppData.Random(3);
						if (rnd0 == 0)
						{
							devPart[1] = 0;//エンジン
						}
						else if (rnd0 == 1)
						{
							devPart[1] = 1;//ミッション
						}
						else if (rnd0 == 2)
						{
							devPart[1] = 2;//サスペンション
						}
						devPart[2] = 1;
						devPart[3] = -1;
						devPartMax++;
						if (devPartMax0 == null)
						{
							devPartMax0 = devPart;
						}
					}
					else
					{
						int[] tmpAry = (int[])tmp.ElementAt(AppData.Random(tmp.Size()));
						int value = tmpAry[2] - 1;
						tmpAry[2] = 1;
						tmpAry[3] = -1;
						int[] devPart = (int[])devTask.ElementAt(i);
						devPart[1] = tmpAry[1];
						devPart[2] = value;
						devPartMax++;
						if (devPartMax0 == null)
						{
							devPartMax0 = tmpAry;
						}
					}
				}
			}
			for (int j = 0; j < statusVAry.Length; j++)
			{
				// Points still left are added in chunks to a task of the same status, preferring
				// tasks between half and double the base chunk. A chunk of at least 75% of the
				// base marks the task with bonus 1.
				while (statusVAry[j][1] > 0)
				{
					int rnd0 = AppData.ClampMax(carMinAry, statusVAry[j][1]);
					Vector vectAry = new Vector();
					Vector vectAryAll = new Vector();
					for (int k = 0; k < devTask.Size(); k++)
					{
						int[] devPart = (int[])devTask.ElementAt(k);
						if (devPart[1] != statusVAry[j][0]) continue;
						if (carMinAry / 2 < devPart[2] && devPart[2] < carMinAry * 2)
						{
							vectAry.AddElement(devPart);
						}
						vectAryAll.AddElement(devPart);
					}
					int[] vectAry_pickup = null;
					if (vectAry.Size() > 0)
					{
						vectAry_pickup = (int[])vectAry.ElementAt(AppData.Random(vectAry.Size()));
					}
					else
					{
						vectAry_pickup = (int[])vectAryAll.ElementAt(AppData.Random(vectAryAll.Size()));
					}
					vectAry_pickup[2] += rnd0;
					statusVAry[j][1] -= rnd0;
					if (rnd0 >= carMinAry * 75 / 100)
					{
						vectAry_pickup[3] = 1;//面白い
						improvC++;
						if (improvC0 == null)
						{
							improvC0 = vectAry_pickup;
						}
					}
				}
			}

			// The shuffle swaps both the tasks and their frame values, so the frames stay in their
			// original order while the contents move between slots.
			for (int i = 0; i < devTask.Size(); i++)
			{
				int pickup = AppData.Random(devTask.Size());
				if (i == pickup) continue;
				int[] devPart = (int[])devTask.ElementAt(i);
				int[] devPart1 = (int[])devTask.ElementAt(pickup);
				int swap = devPart[0];//想定経過時間
				devPart[0] = devPart1[0];
				devPart1[0] = swap;
				devTask.SetElementAt(devPart1, i);
				devTask.SetElementAt(devPart, pickup);
			}
			// The first notable task moves into a random slot in the first half of mecMaxTime_.
			// That task is the first bonus if bonuses outnumber fillers, otherwise the first
			// filler. Elements 1–3 are exchanged and the frames stay in place. With aura 3 and a
			// bonus chosen, the earliest such slot is used.
			if (improvC > 0 || devPartMax > 0)
			{
				Vector logV = new Vector();
				for (int i = 0; i < devTask.Size(); i++)
				{
					int[] devPart = (int[])devTask.ElementAt(i);
					if (devPart[0] < (mecMaxTime_ / 2))//1周目に限る
					{
						logV.AddElement(devPart);
					}
				}
				if (logV.Size() > 0)
				{
					int[] pickup = null;
					if (improvC > devPartMax)
					{
						pickup = improvC0;
					}
					else
					{
						pickup = devPartMax0;
					}
					int rnd0 = AppData.Random(logV.Size());
					if (pickup == improvC0 && driver_ != -1 && ad.characters_[driver_].useAuraType_ == 3)
					{
						rnd0 = 0;
					}
					int[] logV_pickup = (int[])logV.ElementAt(rnd0);
					int[] tmp = new int[logV_pickup.Length];
					JSystem.Arraycopy(logV_pickup, 0, tmp, 0, logV_pickup.Length);
					for (int i = 1; i < logV_pickup.Length; i++)
					{
						logV_pickup[i] = pickup[i];
						pickup[i] = tmp[i];
					}
				}
			}
			// With development aura type 3, the first task, if not a bonus, exchanges contents
			// with the first later bonus task, or else with the first later unmarked task.
			if (driver_ != -1 && ad.characters_[driver_].useAuraType_ == 3)
			{
				int[] firstTask = (int[])devTask.FirstElement();
				if (firstTask[3] == -1 || firstTask[3] == 0)
				{
					int[] first1TaskA = null;
					int[] first1TaskB = null;
					for (int i = 1; i < devTask.Size(); i++)
					{
						int[] someTask = (int[])devTask.ElementAt(i);
						if (first1TaskA == null && someTask[3] == 1)
						{
							first1TaskA = someTask;
						}
						if (first1TaskB == null && someTask[3] == 0)
						{
							first1TaskB = someTask;
						}
					}
					if (first1TaskA == null)
					{
						first1TaskA = first1TaskB;
					}
					if (first1TaskA != null)
					{
						int[] tmp = new int[firstTask.Length];
						JSystem.Arraycopy(firstTask, 0, tmp, 0, firstTask.Length);
						for (int i = 1; i < firstTask.Length; i++)
						{
							firstTask[i] = first1TaskA[i];
							first1TaskA[i] = tmp[i];
						}
					}
				}
			}
			// Zero-point tasks are dropped; the order of the rest is kept.
			for (int i = 0; i < devTask.Size(); i++)
			{
				int[] devPart = (int[])devTask.ElementAt(i);
				if (devPart[2] == 0)
				{
					continue;
				}
				developTask_.AddElement(devPart);
			}
		}

		// パーツの開発内容を作成する
		public void CreatePartsDevelopTask()
		{
			AppData ad = AppData.GetInstance();
			developTask_ = new Vector();
			if (car_ == null || GetMemberNum() == 0)
			{
				return;
			}
			Vector devPartsV = new Vector();
			for (int i = 0; i < car_.parts_.Length; i++)
			{
				// Candidates are parts whose element 4 is 0 and whose element 0 is not -1.
				if (car_.parts_[i][4] == 0 && car_.parts_[i][0] != -1 /*除外されてない*/)
				{
					devPartsV.AddElement(new JInteger(i));
				}
			}
			int[] devPartsAry = ad.IntegerVectorToIntAry(devPartsV);
			int[] partsAryV = new int[devPartsAry.Length];
			for (int i = 0; i < devPartsAry.Length; i++)
			{
				int[] vec = car_.parts_[devPartsAry[i]];
				int[] ratio = GetDevelopRatio(ad.partsData_[vec[0]].rank_, true);
				// The part's points are a random draw in the development ratio range (percent, not
				// scaled) minus element 3, with a floor of 0.
				partsAryV[i] = ratio[0] + AppData.Random(AppData.ClampMin(ratio[1] - ratio[0], 1)) - vec[3];
				if (partsAryV[i] <= 0)
				{
					partsAryV[i] = 0;
				}
			}
			int partRem = mecMaxTime_ / devPartsAry.Length;//開発するパーツごとの残り時間
			int partsTotal = 40;

			Vector[] devPartsVectorAry = new Vector[devPartsAry.Length];
			for (int i = 0; i < devPartsVectorAry.Length; i++)
			{
				devPartsVectorAry[i] = new Vector();
				// partsTotal carries on across parts, so each part's slots follow the previous
				// part's slots at REPAIR_INTERVAL gaps. Example: mecMaxTime_ 300 with two parts
				// and mecFrame_ -1 gives part 0 slots at 40–130 and part 1 slots at 160–280.
				for (int j = partRem * (i + 1); mecFrame_ + partsTotal < j; partsTotal += REPAIR_INTERVAL)
				{
					devPartsVectorAry[i].AddElement(new int[] { partsTotal, devPartsAry[i], 0, 0 });//経過時間、パーツタイプ、残りポイント、ボーナス
				}
			}
			for (int i = 0; i < devPartsVectorAry.Length; i++)
			{
				Vector devPartsVector = devPartsVectorAry[i];
				int partsAry = partsAryV[i];
				int remVsPart = partsAry;
				// Each slot gets up to 100/slot-count points. Example: 4 slots with 70 points give
				// 25, 25, 20 and 0, and the empty slot is marked -1.
				int partBase = 100 / devPartsVectorAry[i].Size();
				for (int j = 0; j < devPartsVectorAry[i].Size(); j++)
				{
					int[] vec = (int[])devPartsVectorAry[i].ElementAt(j);
					int rnd0 = AppData.ClampMax(partBase, remVsPart);
					if (rnd0 == 0)
					{
						vec[3] = -1;
					}
					else
					{
						vec[2] = rnd0;
						remVsPart -= rnd0;
					}
				}
				// Leftover points go in chunks of up to twice the base to a random slot,
				// preferring slots between half and double the base. Every slot that receives
				// points is marked bonus 1.
				while (remVsPart > 0)
				{
					int rnd0 = AppData.ClampMax(partBase * 2, remVsPart);
					Vector vectAry = new Vector();
					Vector vectAryAll = new Vector();
					for (int k = 0; k < devPartsVector.Size(); k++)
					{
						int[] devParts = (int[])devPartsVector.ElementAt(k);
						if (partBase / 2 < devParts[2] && devParts[2] < partBase * 2)
						{
							vectAry.AddElement(devParts);
						}
						vectAryAll.AddElement(devParts);
					}
					int[] vectAry_pickup = null;
					if (vectAry.Size() > 0)
					{
						vectAry_pickup = (int[])vectAry.ElementAt(AppData.Random(vectAry.Size()));
					}
					else
					{
						vectAry_pickup = (int[])vectAryAll.ElementAt(AppData.Random(vectAryAll.Size()));
					}
					vectAry_pickup[2] += rnd0;
					remVsPart -= rnd0;
					vectAry_pickup[3] = 1;
				}
				for (int j = 0; j < devPartsVector.Size(); j++)
				{
					int pickup = AppData.Random(devPartsVector.Size());
					if (j == pickup) continue;
					int[] devParts = (int[])devPartsVector.ElementAt(j);
					int[] devParts1 = (int[])devPartsVector.ElementAt(pickup);
					// partsTotal is reused here only as a swap holder, since all slots were
					// already built. The frames stay in their original order while the contents
					// move.
					partsTotal = devParts[0];
					devParts[0] = devParts1[0];
					devParts1[0] = partsTotal;
					devPartsVector.SetElementAt(devParts1, j);
					devPartsVector.SetElementAt(devParts, pickup);
				}
				// Only the first part gets the aura-3 swap of the first task with a later bonus
				// task, as in car development.
				if (i == 0 && driver_ != -1 && ad.characters_[driver_].useAuraType_ == 3)
				{
					int[] firstTask = (int[])devPartsVector.FirstElement();
					if (firstTask[3] == -1 || firstTask[3] == 0)
					{
						int[] first1TaskA = null;
						int[] first1TaskB = null;
						for (int j = 1; j < devPartsVector.Size(); j++)
						{
							int[] someTask = (int[])devPartsVector.ElementAt(j);
							if (first1TaskA == null && someTask[3] == 1)
							{
								first1TaskA = someTask;
							}
							if (first1TaskB == null && someTask[3] == 0)
							{
								first1TaskB = someTask;
							}
						}
						if (first1TaskA == null)
						{
							first1TaskA = first1TaskB;
						}
						if (first1TaskA != null)
						{
							int[] tmp = new int[firstTask.Length];
							JSystem.Arraycopy(firstTask, 0, tmp, 0, firstTask.Length);
							for (int j = 1; j < firstTask.Length; j++)
							{
								firstTask[j] = first1TaskA[j];
								first1TaskA[j] = tmp[j];
							}
						}
					}
				}
				// Parts tasks are appended part by part, including zero-point slots.
				for (int j = 0; j < devPartsVector.Size(); j++)
				{
					int[] devParts = (int[])devPartsVector.ElementAt(j);
					developTask_.AddElement(devParts);
				}
			}
		}

		public void UpdateExp()
		{
			Vector memberV = new Vector();
			if (driver_ != -1)
			{
				memberV.AddElement(new JInteger(driver_));
			}
			for (int i = 0; i < mechanic_.Size(); i++)
			{
				memberV.AddElement(mechanic_.ElementAt(i));
			}
			if (memberV.Size() == 0)
			{
				return;
			}
			// Gain grows with team size. Example: 3 members give a base of 30 plus
			// AppData.Random(40).
			int gainBase = 20 + (memberV.Size() - 1) * 5;
			int gainRange = 20 + (memberV.Size() - 1) * 10;
			exp_ += gainBase + AppData.Random(gainRange);
			if (exp_ >= 1000)
			{
				AppData ad = AppData.GetInstance();
				int pickup = ((JInteger)memberV.ElementAt(AppData.Random(memberV.Size()))).IntValue();
				Character pickupChara = ad.characters_[pickup];
				Human pickupHuman = ad.SearchHuman(pickupChara.id_);
				// If the chosen member has no Human or already shows a speech bubble, nothing is
				// granted and exp_ stays at 1000 or above for the next call.
				if (pickupHuman != null && pickupHuman.fukidashiNo_ == -1 && pickupHuman.drawFukidashiNo_ == -1)
				{

					int[] weight = new int[7];
					for (int i = 0; i < weight.Length; i++)
					{
						// Mechanics cannot roll categories 0–2. During repair, category 6
						// (research) has triple weight.
						if (pickupChara.Check(Character.FLAG_TYPE_MECHANIC) && (i == 0 || i == 1 || i == 2))
						{
							continue;
						}
						weight[i] = 100;
					}
					if (mecWork_ == MECWORK_REPAIR)
					{
						weight[6] *= 3;
					}
					int sum = 0;
					for (int i = 0; i < weight.Length; i++)
					{
						sum += weight[i];
					}
					if (sum == 0)
					{
						return;
					}
					int rd = AppData.Random(sum);
					sum = 0;
					for (int i = 0; i < weight.Length; i++)
					{
						sum += weight[i];
						if (rd < sum)
						{
							// pickup is reused here: it held a member id and now holds the rolled
							// category.
							pickup = i;
							break;
						}
					}
					if (pickup == 6)
					{
						// Research gain scales with the team analysis value, halved above 100.
						// Example: 140 becomes 120, giving a base of 8 plus AppData.Random(8).
						int mec = GetStatus(Character.STATUS_ANALYSIS);
						if (mec > 100)
						{
							mec = 100 + (mec - 100) / 2;
						}
						gainBase = 2 + mec / 20;
						gainRange = 2 + mec / 20;
						int value = gainBase + AppData.Random(gainRange);
						pickupHuman.SetFukidashi(6, 60);//研究値上昇
						pickupHuman.fukidashiArg_ = value;
						ad.AddResearch(value);
						if (!ad.CheckAlreadyEvent(223))
						{
							ad.ExecEvent(223, MyFormBase.LT(pickupChara.name_) + "\t" + value, null);
						}
					}
					else
					{
						// Categories 0–5 map to the even status indices 0–10; the odd index after
						// each one is compared against it below.
						int who = 0;
						int fukidashiNo = -1;
						if (pickup == 0)
						{
							who = 0;
							fukidashiNo = 14;//ハンドリング値上昇
						}
						else if (pickup == 1)
						{
							who = 2;
							fukidashiNo = 15;//粘り値上昇
						}
						else if (pickup == 2)
						{
							who = 4;
							fukidashiNo = 16;//加速力値上昇
						}
						else if (pickup == 3)
						{
							who = 6;
							fukidashiNo = 17;//最高速値上昇
						}
						else if (pickup == 4)
						{
							who = 8;
							fukidashiNo = 18;//精度値上昇
						}
						else if (pickup == 5)
						{
							who = 10;
							fukidashiNo = 19;//燃費値上昇
						}
						gainRange = 2;
						// The gain range grows by one outside repair when the status is below half
						// the value at the next index.
						if (mecWork_ != MECWORK_REPAIR && pickupChara.status_[who] < (pickupChara.status_[who + 1] / 2))//整備無し、ポイントがレベル低い時
						{
							gainRange++;
						}
						int gain = 1 + AppData.Random(gainRange);
						pickupHuman.SetFukidashi(fukidashiNo, 60);
						pickupHuman.fukidashiArg_ = gain;
						pickupChara.status_[who] += gain;
						if (!ad.CheckAlreadyEvent(224))
						{
							ad.ExecEvent(224, MyFormBase.LT(pickupChara.name_) + "\t" + MyFormBase.LT(Character.STATUSNAME[who]) + "\t" + gain, null);
						}
					}
					// Only one reward is taken per call, even if exp_ is still 1000 or above.
					exp_ -= 1000;
				}
			}
		}
	}
}
