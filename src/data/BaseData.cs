using System;

namespace data
{
	/**
	 * 各データの基底クラス
	 */
	public class BaseData
	{
		public int id_;// ID
		public int flag_;// ﾌﾗｸﾞ

		// ﾌﾗｸﾞのﾁｪｯｸ
		public bool Check (int bits)
		{
			return ((this.flag_ & bits) != 0);
		}

		// 発生期を取得（0は発見ﾁｪｯｸを行わない）
		public virtual int GetTiming ()
		{
			return (0);
		}

		// 発見条件のﾁｪｯｸ（条件を持たないﾃﾞｰﾀは発見されない）
		public virtual bool CheckTerm ()
		{
			return (false);
		}

		// 未発見か（発見対象を持たないﾃﾞｰﾀは常に発見済み扱い）
		public virtual bool CheckNotFind ()
		{
			return (false);
		}
	}
}
