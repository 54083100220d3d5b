using System;
using kairo.unity.util;
using form;
using java.io;
using java.lang;
using Assets.Scripts.data;

namespace data
{
	/**
	 * 人材（ドライバー・メカニック）データ
	 */
	public class Character : BaseData
	{
		//ﾌﾗｸﾞ用定数◇
		public const int FLAG_INIT_FIND = 0x01;// 序盤から発見されている
		public const int FLAG_TYPE_DRIVER = 0x04;// ドライバー
		public const int FLAG_TYPE_MECHANIC = 0x08;// メカニック
		//ｾｰﾌﾞ関連定数◇
		// 状態
		public const int STATE_UNFINDED = 0;// 未発見
		public const int STATE_FINDED = 1;// 発見済
		// 所属ﾁｰﾑ
		public const int TEAM_NONE = -1;// 無所属
		public const int TEAM_GOLD = 0;// 自ﾁｰﾑ
		// ｾｯﾃｨﾝｸﾞ最高記録の保存位置（save_.ints）
		public const int INT_ROGIC1 = 42;
		// ｽﾃｰﾀｽ（値と上限が交互に並ぶ）
		public const int STATUS_ACCEL = 0;
		public const int STATUS_SHIFT = 2;
		public const int STATUS_HANDLE = 4;
		public const int STATUS_CHARM = 6;
		public const int STATUS_TECK = 8;
		public const int STATUS_ANALYSIS = 10;
		public const int STATUS_STAMINA = 12;// 体力最大値
		public const int STATUS_END = 13;
		// ﾚﾍﾞﾙ
		public const int LEVEL_MAX = 10;

		public static readonly string[] STATUSNAME = new string[] {"加速", "加速上限", "ｼﾌﾄ", "ｼﾌﾄ上限", "ﾊﾝﾄﾞﾙ", "ﾊﾝﾄﾞﾙ上限", "魅力", "魅力上限", "技術", "技術上限", "分析", "分析上限", "体力"};
		public static readonly int[] MAIN_STATUS = new int[] {STATUS_ACCEL, STATUS_SHIFT, STATUS_HANDLE, STATUS_CHARM, STATUS_TECK, STATUS_ANALYSIS};
		public static readonly int[] DRIVER_STATUS = new int[] {STATUS_ACCEL, STATUS_SHIFT, STATUS_HANDLE};
		public static readonly int[] MECHANIC_STATUS = new int[] {STATUS_CHARM, STATUS_TECK, STATUS_ANALYSIS};
		// ｵｰﾗﾚﾍﾞﾙ毎の効果（訓練%/修理%/ﾁｭｰﾆﾝｸﾞ%/研究%/分析%/開発%/ｾｯﾃｨﾝｸﾞ加算値）
		public static readonly int[][] AURAPARAM = new int[][] {
			new int[] {110, 110, 110, 120, 110, 120, 10},
			new int[] {120, 120, 120, 140, 120, 140, 20},
			new int[] {130, 130, 130, 160, 130, 160, 30},
			new int[] {150, 150, 150, 200, 150, 200, 40}
		};
		// ﾚﾍﾞﾙｱｯﾌﾟに必要な研究ﾃﾞｰﾀ（Lv.1から）
		private static readonly int[] LEVELUP_DATA = new int[] {10, 20, 35, 55, 80, 110, 150, 200, 260};

		private static main.AppData apdat_;
		public string name_;// 名称
		public string omit_;// 略称
		public string home_;// 出身
		public int head_;// 頭ﾘｿｰｽ
		public int[] body_;// 体ﾘｿｰｽ
		public int talk_;// 会話時の顔
		public int timing_;
		public int[][] termsScript_;
		public int[][] findsScript_;
		public int[][] employScript_;// 雇用時ｽｸﾘﾌﾟﾄ
		public int[][] layoffScript_;// 解雇時ｽｸﾘﾌﾟﾄ
		public string employComment_;// 雇用時ｺﾒﾝﾄ
		public string layoffComment_;// 解雇時ｺﾒﾝﾄ
		private int baseCost_;
		private int baseLevel_;
		private int[] baseStatus_;
		// ｾｰﾌﾞ関連変数◇
		public int state_;// 状態
		public bool new_;
		public int team_;// 所属ﾁｰﾑ（-1は無所属）
		public int contract_;// 残り契約月数
		public int cost_;// 契約金・月給（ﾏｲﾅｽは持込金）
		public int level_;
		public int[] status_;
		public int stamina_;// 体力
		public int auraLevel_;// ｵｰﾗﾚﾍﾞﾙ（-1はなし）
		public int auraBuf_;// ｵｰﾗﾊﾞﾌ
		public int useAuraType_;// 使用中ｵｰﾗ種別（-1はなし）
		public int useAuraLevel_;// 使用中ｵｰﾗﾚﾍﾞﾙ
		public int entryCount_;// 出走数
		public int entryWin_;// 優勝数
		public int prizeTotal_;// 獲得賞金
		public int sponsorPoint_;// ｽﾎﾟﾝｻｰ獲得数
		public int offerWeek_;// ｵﾌｧｰ可能になってからの週（-1はｵﾌｧｰ不可）
		public int layoffWait_;// 解雇後のｲﾝﾀｰﾊﾞﾙ

		public Character (int id, string src)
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
			this.omit_ = s [p++];
			this.home_ = s [p++];
			this.head_ = JInteger.ParseInt (s [p++]);
			this.body_ = main.AppData.GetIntArray (s [p++]);
			this.talk_ = JInteger.ParseInt (s [p++]);
			this.baseCost_ = JInteger.ParseInt (s [p++]);
			int[] status = main.AppData.GetIntArray (s [p++]);
			this.baseLevel_ = JInteger.ParseInt (s [p++]);
			this.timing_ = JInteger.ParseInt (s [p++]);
			this.termsScript_ = EventData.ReadScript (s [p++]);
			this.findsScript_ = EventData.ReadScript (s [p++]);
			this.employScript_ = EventData.ReadScript (s [p++]);
			this.layoffScript_ = EventData.ReadScript (s [p++]);
			this.employComment_ = s [p++];
			this.layoffComment_ = s [p++];
			this.flag_ = JInteger.ParseInt (s [p++]);
			this.baseStatus_ = new int[STATUS_END];
			for (int i=0; i<status.Length && i<this.baseStatus_.Length; i++) {
				this.baseStatus_ [i] = status [i];
			}
			if (this.body_.Length == 0) {
				this.body_ = new int[] {0};
			}
			if (GameDefines.ISForShenHe) {
				this.name_ = MonkeyGaojiChange.GetChangeToStr (this.name_);
				this.omit_ = MonkeyGaojiChange.GetChangeToStr (this.omit_);
			}
			this.status_ = new int[STATUS_END];
			this.SetBase ();
		}

		// ﾃﾞｰﾀ本来の値に戻す
		private void SetBase ()
		{
			this.cost_ = this.baseCost_;
			this.level_ = this.baseLevel_;
			for (int i=0; i<this.status_.Length; i++) {
				this.status_ [i] = this.baseStatus_ [i];
			}
			this.stamina_ = this.status_ [STATUS_STAMINA];
		}

		public void NewGame ()
		{
			this.SetBase ();
			this.new_ = false;
			this.team_ = TEAM_NONE;
			this.contract_ = 0;
			this.auraLevel_ = -1;
			this.auraBuf_ = 0;
			this.useAuraType_ = -1;
			this.useAuraLevel_ = -1;
			this.entryCount_ = 0;
			this.entryWin_ = 0;
			this.prizeTotal_ = 0;
			this.sponsorPoint_ = 0;
			this.offerWeek_ = -1;
			if (this.Check (FLAG_TYPE_DRIVER | FLAG_TYPE_MECHANIC)) {
				this.offerWeek_ = 0;
			}
			this.layoffWait_ = 0;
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
			StreamUtil.WriteInt (os, this.team_);
			StreamUtil.WriteInt (os, this.contract_);
			StreamUtil.WriteInt (os, this.cost_);
			StreamUtil.WriteInt (os, this.level_);
			StreamUtil.WriteByte (os, (sbyte)this.status_.Length);
			for (int i=0; i<this.status_.Length; i++) {
				StreamUtil.WriteInt (os, this.status_ [i]);
			}
			StreamUtil.WriteInt (os, this.stamina_);
			StreamUtil.WriteInt (os, this.auraLevel_);
			StreamUtil.WriteInt (os, this.auraBuf_);
			StreamUtil.WriteInt (os, this.useAuraType_);
			StreamUtil.WriteInt (os, this.useAuraLevel_);
			StreamUtil.WriteInt (os, this.entryCount_);
			StreamUtil.WriteInt (os, this.entryWin_);
			StreamUtil.WriteInt (os, this.prizeTotal_);
			StreamUtil.WriteInt (os, this.sponsorPoint_);
			StreamUtil.WriteInt (os, this.offerWeek_);
			StreamUtil.WriteInt (os, this.layoffWait_);
		}

		//データの読み込み
		public void Deserialize (InputStream iss)
		{
			this.state_ = StreamUtil.ReadByte (iss);
			this.new_ = StreamUtil.ReadBoolean (iss);
			this.team_ = StreamUtil.ReadInt (iss);
			this.contract_ = StreamUtil.ReadInt (iss);
			this.cost_ = StreamUtil.ReadInt (iss);
			this.level_ = StreamUtil.ReadInt (iss);
			int len = StreamUtil.ReadByte (iss);
			for (int i=0; i<len; i++) {
				int value = StreamUtil.ReadInt (iss);
				if (i < this.status_.Length) {
					this.status_ [i] = value;
				}
			}
			this.stamina_ = StreamUtil.ReadInt (iss);
			this.auraLevel_ = StreamUtil.ReadInt (iss);
			this.auraBuf_ = StreamUtil.ReadInt (iss);
			this.useAuraType_ = StreamUtil.ReadInt (iss);
			this.useAuraLevel_ = StreamUtil.ReadInt (iss);
			this.entryCount_ = StreamUtil.ReadInt (iss);
			this.entryWin_ = StreamUtil.ReadInt (iss);
			this.prizeTotal_ = StreamUtil.ReadInt (iss);
			this.sponsorPoint_ = StreamUtil.ReadInt (iss);
			this.offerWeek_ = StreamUtil.ReadInt (iss);
			this.layoffWait_ = StreamUtil.ReadInt (iss);
		}

		// 所属ｸﾞﾙｰﾌﾟを取得（-1は未所属）
		public int GetGroup ()
		{
			for (int i=0; i<apdat_.groups_.Length; i++) {
				game.Group group = apdat_.groups_ [i];
				if (group.driver_ == this.id_) {
					return (i);
				}
				for (int j=0; j<group.mechanic_.Size (); j++) {
					if (((JInteger)group.mechanic_.ElementAt (j)).IntValue () == this.id_) {
						return (i);
					}
				}
			}
			return (-1);
		}

		// ｵｰﾗを使用する（1研究 2ﾁｭｰﾆﾝｸﾞ 3開発 4ｾｯﾃｨﾝｸﾞ）
		public void UseAura (int type)
		{
			this.useAuraType_ = type;
			this.useAuraLevel_ = this.auraLevel_;
			this.auraLevel_ = -1;
		}

		// 最大ﾚﾍﾞﾙか
		public bool CheckLevelMax ()
		{
			return (this.level_ >= LEVEL_MAX);
		}

		// ﾚﾍﾞﾙｱｯﾌﾟに必要な研究ﾃﾞｰﾀ
		public int GetLevelupData ()
		{
			return (LEVELUP_DATA [main.AppData.Clamp (this.level_ - 1, 0, LEVELUP_DATA.Length - 1)]);
		}

		// 契約更新料（0以下は支払い不要）
		public int GetReContractCost ()
		{
			int cost = this.cost_ / 2 + this.entryWin_ * 100 + this.prizeTotal_ / 20;
			return (cost / 10 * 10);
		}

//	  継承メソッド
		// 発生期を取得
		override public int GetTiming ()
		{
			return (this.timing_);
		}

		public override bool CheckTerm ()
		{
			bool result = apdat_.CheckTermScript (this.termsScript_);
			if (result) {
				this.Find ();
			}
			return result;
		}

		public override bool CheckNotFind ()
		{
			return this.state_ == STATE_UNFINDED;
		}

		// データの検索
		public void Find ()
		{
			this.ChangeState (STATE_FINDED);
			apdat_.ExecuteScript (this.findsScript_, true, this.name_, null, 0);
			if (this.Check (FLAG_TYPE_DRIVER | FLAG_TYPE_MECHANIC)) {
				apdat_.AddPopupMessage (0, "新しい人材が見つかりました");
			}
		}
	}
}
