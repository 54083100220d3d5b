using System;
using kairo.unity.util;
using java.io;

namespace record
{
	/**
	 * エントリー（シリーズ）の成績
	 */
	public class EntryRecord
	{
		public int[][] temas_;// {ﾁｰﾑ, 合計得点} 得点の多い順
		public RaceRecord[] records_;// ｻｰｷｯﾄ毎の成績

		public EntryRecord ()
		{
			this.temas_ = new int[0][];
			this.records_ = new RaceRecord[0];
		}

		// ﾚｰｽの成績を追加して順位を更新する
		public void AddRaceRecord (RaceRecord raceRecord)
		{
			for (int i=0; i<this.records_.Length; i++) {
				if (!this.records_ [i].IsFinished ()) {
					this.records_ [i] = raceRecord;
					break;
				}
			}
			for (int i=0; i<raceRecord.teams_.Length; i++) {
				int[] team = raceRecord.teams_ [i];
				for (int j=0; j<this.temas_.Length; j++) {
					if (this.temas_ [j] [0] == team [0]) {
						this.temas_ [j] [1] += team [1];
						break;
					}
				}
			}
			// ｿｰﾄ
			for (int i=0; i<this.temas_.Length - 1; i++) {
				for (int j=this.temas_.Length - 1; j > i; j--) {
					int[] a = this.temas_ [j - 1];
					int[] b = this.temas_ [j];
					if (a [1] < b [1]) {
						this.temas_ [j] = a;
						this.temas_ [j - 1] = b;
					}
				}
			}
		}

		//データの書き込み
		public void Serialize (OutputStream os)
		{
			StreamUtil.WriteByte (os, (sbyte)this.temas_.Length);
			for (int i=0; i<this.temas_.Length; i++) {
				StreamUtil.WriteInt (os, this.temas_ [i] [0]);
				StreamUtil.WriteInt (os, this.temas_ [i] [1]);
			}
			StreamUtil.WriteByte (os, (sbyte)this.records_.Length);
			for (int i=0; i<this.records_.Length; i++) {
				this.records_ [i].Serialize (os);
			}
		}

		//データの読み込み
		public void Deserialize (InputStream iss)
		{
			this.temas_ = JTool.MakeArray<int[][]> (StreamUtil.ReadByte (iss), 2);
			for (int i=0; i<this.temas_.Length; i++) {
				this.temas_ [i] [0] = StreamUtil.ReadInt (iss);
				this.temas_ [i] [1] = StreamUtil.ReadInt (iss);
			}
			this.records_ = new RaceRecord[StreamUtil.ReadByte (iss)];
			for (int i=0; i<this.records_.Length; i++) {
				this.records_ [i] = new RaceRecord ();
				this.records_ [i].Deserialize (iss);
			}
		}
	}
}
