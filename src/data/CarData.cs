using System;
using kairo.unity.util;
using kairo.unity.graph;
using form;
using java.io;
using java.lang;
using Assets.Scripts.data;

namespace data
{
	/**
	 * 車種データ
	 */
	public class CarData : BaseData
	{
		//ﾌﾗｸﾞ用定数◇
		public const int FLAG_INIT_FIND = 0x01;// 序盤から開発可能
		//ｾｰﾌﾞ関連定数◇
		// 状態
		public const int STATE_UNFINDED = 0;// 未発見
		public const int STATE_FINDED = 1;// 開発可能
		// ｽﾃｰﾀｽ
		public const int STATUS_SPEED = 0;
		public const int STATUS_ACCEL = 1;
		public const int STATUS_CURVE = 2;
		public const int STATUS_DURABILITY = 3;
		public const int STATUS_ONROAD = 11;// 路面適性（+路面 0ｵﾝﾛｰﾄﾞ 1ｵﾌﾛｰﾄﾞ 2凍結路）
		public const int STATUS_END = 15;
		// ﾁｭｰﾆﾝｸﾞ項目数
		public const int TUNE_END = 4;

		public static readonly string[] STATUSNAME = new string[] {"速度", "加速", "ｶｰﾌﾞ", "耐久", "燃費", "宣伝", "修理", "分析", "経験", "補助", "ﾌﾞﾚｰｷ", "ｵﾝﾛｰﾄﾞ", "ｵﾌﾛｰﾄﾞ", "凍結路", "価格"};
		public static readonly string[] STATUSNAME2 = new string[] {"最高速度", "加速力", "ｺｰﾅﾘﾝｸﾞ", "耐久性", "燃費", "宣伝効果", "修理効率", "分析効率", "経験値", "運転補助", "ブレーキ", "ｵﾝﾛｰﾄﾞ", "ｵﾌﾛｰﾄﾞ", "凍結路", "価格"};
		// ｽﾃｰﾀｽ毎のﾌﾗｸﾞ（128: 開発で決まる）
		public static readonly int[] STATUSFLAG = new int[] {128, 128, 128, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0};
		// ﾁｭｰﾆﾝｸﾞ項目のｽﾃｰﾀｽ
		public static readonly int[] TUNESTATUS = new int[] {STATUS_SPEED, STATUS_ACCEL, STATUS_CURVE, STATUS_DURABILITY};

		private static main.AppData apdat_;
		public string name_;// 名称
		public int rank_;// 開発ﾗﾝｸ
		private int[] baseStatus_;// 設計値
		public int tuneMax_;// ﾁｭｰﾆﾝｸﾞ回数上限
		public int[] tuneLab_;// ﾁｭｰﾆﾝｸﾞに必要な研究ﾃﾞｰﾀ（初回,最終）
		public int[][] tuneUp_;// ﾁｭｰﾆﾝｸﾞ項目毎の上昇値（初回,最終）
		public int levelMax_;// ﾚﾍﾞﾙ上限
		public int[][] levelUp_;// ﾁｭｰﾆﾝｸﾞ項目毎のﾚﾍﾞﾙｱｯﾌﾟ上昇値（初回,最終）
		public int[] lvupExp_;// ﾚﾍﾞﾙｱｯﾌﾟに必要な経験値（初回,最終）
		public int analyze_;// 分解で得られる研究ﾃﾞｰﾀの最大値
		public int bodyResource_;// 車体ﾘｿｰｽ（100以上はﾁｰﾑｶﾗｰ）
		public int tireResource_;// ﾀｲﾔﾘｿｰｽ
		public int[][] driverOffset_;// 向き毎のﾄﾞﾗｲﾊﾞｰ位置
		public string explain_;// 説明
		// ｾｰﾌﾞ関連変数◇
		public int state_;// 状態
		public bool new_;
		public int[] status_;// 現在の設計値（ﾁｭｰﾆﾝｸﾞで上がる）
		public int[] tuneCount_;// 項目毎のﾁｭｰﾆﾝｸﾞ回数
		public int tuneBonus_;// 直前のﾁｭｰﾆﾝｸﾞのﾎﾞｰﾅｽ
		public int level_;
		public int exp_;// ﾚﾍﾞﾙｱｯﾌﾟ経験値
		public int devcnt_;// 開発回数
		public int[] highRecord_;// 開発で出した最高値（速度,加速,ｶｰﾌﾞ）

		public CarData (int id, string src)
		{
			if (apdat_ == null) {
				apdat_ = main.AppData.GetInstance ();
			}
			this.id_ = id;
			this.Load (src);
		}

		public void Load (string src)
		{
			int p = 0;
			string[] s = StringUtil.Split (src, "\t");
			this.name_ = s [p++];
			this.rank_ = JInteger.ParseInt (s [p++]);
			int[] status = main.AppData.GetIntArray (s [p++]);
			this.tuneMax_ = JInteger.ParseInt (s [p++]);
			this.tuneLab_ = main.AppData.GetIntArray (s [p++]);
			this.tuneUp_ = main.AppData.GetInt2Array (s [p++]);
			this.levelMax_ = JInteger.ParseInt (s [p++]);
			this.levelUp_ = main.AppData.GetInt2Array (s [p++]);
			this.analyze_ = JInteger.ParseInt (s [p++]);
			this.bodyResource_ = JInteger.ParseInt (s [p++]);
			this.tireResource_ = JInteger.ParseInt (s [p++]);
			this.driverOffset_ = main.AppData.GetInt2Array (s [p++]);
			this.explain_ = s [p++];
			this.flag_ = JInteger.ParseInt (s [p++]);
			this.lvupExp_ = main.AppData.GetIntArray (s [p++]);
			if (this.tuneMax_ == -1) {
				this.tuneMax_ = 5;
			}
			if (this.levelMax_ == -1) {
				this.levelMax_ = 5;
			}
			this.baseStatus_ = new int[STATUS_END];
			for (int i=0; i<status.Length && i<this.baseStatus_.Length; i++) {
				this.baseStatus_ [i] = status [i];
			}
			if (GameDefines.ISForShenHe) {
				this.name_ = MonkeyGaojiChange.GetChangeToStr (this.name_);
			}
			// NewGame の前（ﾀｲﾄﾙの引継ぎ画面）にも設計値を見せる
			this.status_ = (int[])this.baseStatus_.Clone ();
			this.tuneCount_ = new int[TUNE_END];
			this.highRecord_ = new int[3];
		}

		public void NewGame ()
		{
			for (int i=0; i<this.status_.Length; i++) {
				this.status_ [i] = this.baseStatus_ [i];
			}
			for (int i=0; i<this.tuneCount_.Length; i++) {
				this.tuneCount_ [i] = 0;
			}
			for (int i=0; i<this.highRecord_.Length; i++) {
				this.highRecord_ [i] = 0;
			}
			this.tuneBonus_ = 0;
			this.level_ = 0;
			this.exp_ = 0;
			this.devcnt_ = 0;
			this.new_ = false;
			this.ChangeState (STATE_UNFINDED);
			if (this.Check (FLAG_INIT_FIND)) {
				this.ChangeState (STATE_FINDED);
			}
		}

		//状態を変更する
		public void ChangeState (int state)
		{
			if (this.state_ == STATE_UNFINDED && state == STATE_FINDED) {
				this.new_ = true;
			}
			this.state_ = state;
		}

		//データの書き込み
		public void Serialize (OutputStream os)
		{
			StreamUtil.WriteByte (os, (sbyte)this.state_);
			StreamUtil.WriteBoolean (os, this.new_);
			StreamUtil.WriteByte (os, (sbyte)this.status_.Length);
			for (int i=0; i<this.status_.Length; i++) {
				StreamUtil.WriteInt (os, this.status_ [i]);
			}
			StreamUtil.WriteByte (os, (sbyte)this.tuneCount_.Length);
			for (int i=0; i<this.tuneCount_.Length; i++) {
				StreamUtil.WriteByte (os, (sbyte)this.tuneCount_ [i]);
			}
			StreamUtil.WriteInt (os, this.tuneBonus_);
			StreamUtil.WriteByte (os, (sbyte)this.level_);
			StreamUtil.WriteInt (os, this.exp_);
			StreamUtil.WriteInt (os, this.devcnt_);
			StreamUtil.WriteByte (os, (sbyte)this.highRecord_.Length);
			for (int i=0; i<this.highRecord_.Length; i++) {
				StreamUtil.WriteInt (os, this.highRecord_ [i]);
			}
		}

		//データの読み込み
		public void Deserialize (InputStream iss)
		{
			this.state_ = StreamUtil.ReadByte (iss);
			this.new_ = StreamUtil.ReadBoolean (iss);
			int len = StreamUtil.ReadByte (iss);
			for (int i=0; i<len; i++) {
				int value = StreamUtil.ReadInt (iss);
				if (i < this.status_.Length) {
					this.status_ [i] = value;
				}
			}
			len = StreamUtil.ReadByte (iss);
			for (int i=0; i<len; i++) {
				int value = StreamUtil.ReadByte (iss);
				if (i < this.tuneCount_.Length) {
					this.tuneCount_ [i] = value;
				}
			}
			this.tuneBonus_ = StreamUtil.ReadInt (iss);
			this.level_ = StreamUtil.ReadByte (iss);
			this.exp_ = StreamUtil.ReadInt (iss);
			this.devcnt_ = StreamUtil.ReadInt (iss);
			len = StreamUtil.ReadByte (iss);
			for (int i=0; i<len; i++) {
				int value = StreamUtil.ReadInt (iss);
				if (i < this.highRecord_.Length) {
					this.highRecord_ [i] = value;
				}
			}
		}

		// 駆動方式を加味した設計値（drive -1 は基本値）
		public int GetStatus (int drive, int status)
		{
			int value = this.status_ [status];
			if (drive != -1) {
				int[] effect = apdat_.driveData_ [drive].effect_;
				if (status < effect.Length) {
					value = value * (100 + effect [status]) / 100;
				}
			}
			return (value);
		}

		public string GetName ()
		{
			return GetName (this.level_);
		}

		public string GetName (int level)
		{
			return this.name_;
		}

		// ﾁｭｰﾆﾝｸﾞに必要な研究ﾃﾞｰﾀ（-1は上限）
		public int GetTuneResearch (int tune)
		{
			if (this.tuneCount_ [tune] >= this.tuneMax_) {
				return -1;
			}
			return Graph.Easing (this.tuneLab_ [0], this.tuneLab_ [1], this.tuneMax_ - 1, this.tuneCount_ [tune], 0);
		}

		// ﾁｭｰﾆﾝｸﾞの達成率
		public int GetTuneRatio ()
		{
			if (this.tuneMax_ <= 0) {
				return 100;
			}
			int count = 0;
			for (int i=0; i<this.tuneCount_.Length; i++) {
				count += this.tuneCount_ [i];
			}
			return count * 100 / (this.tuneMax_ * this.tuneCount_.Length);
		}

		// ﾁｭｰﾆﾝｸﾞ count 回目の上昇値
		public int GetTuneUpValue (int tune, int count)
		{
			int[] up = this.tuneUp_ [tune];
			return Graph.Easing (up [0], up [1], this.tuneMax_ - 1, count, 0);
		}

		// ﾚﾍﾞﾙｱｯﾌﾟに必要な経験値（-1は上限）
		public int GetLevelExp ()
		{
			if (this.level_ >= this.levelMax_) {
				return -1;
			}
			return Graph.Easing (this.lvupExp_ [0], this.lvupExp_ [1], this.levelMax_ - 1, this.level_, 0);
		}

		// ﾚﾍﾞﾙｱｯﾌﾟ時のﾁｭｰﾆﾝｸﾞ項目毎の上昇値
		public int[] GetLevelUpValue (int level)
		{
			int[] values = new int[TUNESTATUS.Length];
			for (int i=0; i<values.Length && i<this.levelUp_.Length; i++) {
				int[] up = this.levelUp_ [i];
				values [i] = Graph.Easing (up [0], up [1], this.levelMax_ - 1, level, 0);
			}
			return values;
		}

		// ﾁｭｰﾆﾝｸﾞの作業時間
		public int GetTuneTime (int tune)
		{
			return this.GetBaseSpeed () * 86400 * 1 / 432;
		}

		public int GetBaseSpeed ()
		{
			return apdat_.GetSpeedFromDevelopRank (this.rank_);
		}

		// 分解で得られる研究ﾃﾞｰﾀの最大値
		public int GetAnalyzeResearchDataMax ()
		{
			return (this.analyze_);
		}

		// 分解で得られる研究ﾃﾞｰﾀ（新車で半分、分析値100で最大）
		public int GetResearchFromAnalyze (int analyzeData)
		{
			int value = this.analyze_ * (100 + analyzeData) / 200;
			return main.AppData.Clamp (value, 0, this.analyze_);
		}

		// 向き毎のﾄﾞﾗｲﾊﾞｰ表示位置
		public int[] GetDriverOffset (int dir)
		{
			return (this.driverOffset_ [dir % this.driverOffset_.Length]);
		}
	}
}
