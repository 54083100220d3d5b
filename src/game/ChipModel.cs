using System;
using java.io;
using java.lang;
using kairo.unity.util;
using kairo.unity.ui;
using main;
using data;

namespace game
{
	/**
	 * マップチップの種類
	 */
	public class ChipModel : BaseData
	{
		//ﾌﾗｸﾞ用定数◇
		public const int FLAG_INIT_FIND = 0x01;// 序盤から発見されている
		public const int FLAG_SPACE = 0x02;// 上にﾁｯﾌﾟを重ねられる（地面など）
		//ｾｰﾌﾞ関連定数◇
		// 状態
		public const int STATE_UNFINDED = 0;// 未発見
		public const int STATE_FINDED = 1;// 発見済

		private static AppData apdat_;
		public string name_;// 名称
		public int seb_;// resChip_[0] のｾﾌﾞ番号
		// ｾｰﾌﾞ関連変数◇
		public int state_;// 状態
		public bool new_;

		public ChipModel(string src)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			Load(src);
		}

		public void Load(string src)
		{
			int p = 0;
			string[] s = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(s[p++]);// ﾓﾃﾞﾙ番号（5,6は管制塔）
			name_ = s[p++];
			seb_ = JInteger.ParseInt(s[p++]);
			flag_ = JInteger.ParseInt(s[p++]);
		}

		public void NewGame()
		{
			new_ = false;
			ChangeState(STATE_UNFINDED);
			if (Check(FLAG_INIT_FIND))
			{
				ChangeState(STATE_FINDED);
			}
		}

		//状態を変更する
		public void ChangeState(int state)
		{
			if (state_ == STATE_UNFINDED && state == STATE_FINDED)
			{
				new_ = true;
			}
			state_ = state;
		}

		public Seb GetSeb()
		{
			return apdat_.resChip_[0].seb[seb_];
		}

		//データの書き込み
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}

		//データの読み込み
		public void Deserialize(InputStream iss)
		{
			state_ = StreamUtil.ReadByte(iss);
			new_ = StreamUtil.ReadBoolean(iss);
		}
	}
}
