using System;
using kairo.unity.util;
using java.io;

namespace record
{
	/**
	 * 1レースの成績
	 */
	public class RaceRecord
	{
		public int[][] racers_;// {ﾁｰﾑ, ｷｬﾗ, ﾀｲﾑ} 速い順
		public int[][] teams_;// {ﾁｰﾑ, 得点, 順位(-1はﾘﾀｲｱ)} 得点の多い順

		public RaceRecord ()
		{
			this.racers_ = new int[0][];
			this.teams_ = new int[0][];
		}

		// ﾚｰｽが行われたか
		public bool IsFinished ()
		{
			return (this.teams_.Length > 0);
		}

		// ﾁｰﾑの成績を取得（未出走なら得点0、順位-1）
		public int[] GetTeamRecord (int team)
		{
			for (int i=0; i<this.teams_.Length; i++) {
				if (this.teams_ [i] [0] == team) {
					return (this.teams_ [i]);
				}
			}
			return (new int[] {team, 0, -1});
		}

		//データの書き込み
		public void Serialize (OutputStream os)
		{
			StreamUtil.WriteByte (os, (sbyte)this.racers_.Length);
			for (int i=0; i<this.racers_.Length; i++) {
				for (int j=0; j<3; j++) {
					StreamUtil.WriteInt (os, this.racers_ [i] [j]);
				}
			}
			StreamUtil.WriteByte (os, (sbyte)this.teams_.Length);
			for (int i=0; i<this.teams_.Length; i++) {
				for (int j=0; j<3; j++) {
					StreamUtil.WriteInt (os, this.teams_ [i] [j]);
				}
			}
		}

		//データの読み込み
		public void Deserialize (InputStream iss)
		{
			this.racers_ = JTool.MakeArray<int[][]> (StreamUtil.ReadByte (iss), 3);
			for (int i=0; i<this.racers_.Length; i++) {
				for (int j=0; j<3; j++) {
					this.racers_ [i] [j] = StreamUtil.ReadInt (iss);
				}
			}
			this.teams_ = JTool.MakeArray<int[][]> (StreamUtil.ReadByte (iss), 3);
			for (int i=0; i<this.teams_.Length; i++) {
				for (int j=0; j<3; j++) {
					this.teams_ [i] [j] = StreamUtil.ReadInt (iss);
				}
			}
		}
	}
}
