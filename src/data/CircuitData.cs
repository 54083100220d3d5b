using System;
using kairo.unity.util;
using form;
using java.io;
using java.lang;
using Assets.Scripts.data;

namespace data
{
	/**
	 * サーキットデータ
	 */
	public class CircuitData : BaseData
	{
		private static main.AppData apdat_;
		public string name_;// 名称
		public int course_;// ｺｰｽﾏｯﾌﾟ番号（res/map<course_>.dat）
		public int road_;// 路面（0ｵﾝﾛｰﾄﾞ 1ｵﾌﾛｰﾄﾞ 2凍結路）
		public int icon_;
		public int length_;// 1周の距離
		public int straight_;// 直線の割合（%）
		public int corners_;// ｺｰﾅｰ数
		private int baseBestTime_;// ｺｰｽﾚｺｰﾄﾞ（1/100秒）
		public string hint_;// 攻略ﾋﾝﾄ
		// ｾｰﾌﾞ関連変数◇
		public int bestTime_;// 最速ﾗｯﾌﾟ（1/100秒）

		public CircuitData (int id, string src)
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
			this.course_ = JInteger.ParseInt (s [p++]);
			this.road_ = JInteger.ParseInt (s [p++]);
			this.icon_ = JInteger.ParseInt (s [p++]);
			this.length_ = JInteger.ParseInt (s [p++]);
			this.straight_ = JInteger.ParseInt (s [p++]);
			this.corners_ = JInteger.ParseInt (s [p++]);
			this.baseBestTime_ = JInteger.ParseInt (s [p++]);
			this.hint_ = s [p++];
			this.flag_ = JInteger.ParseInt (s [p++]);
			if (GameDefines.ISForShenHe) {
				this.name_ = MonkeyGaojiChange.GetChangeToStr (this.name_);
			}
			this.bestTime_ = this.baseBestTime_;
		}

		public void NewGame ()
		{
			this.bestTime_ = this.baseBestTime_;
		}

		//データの書き込み
		public void Serialize (OutputStream os)
		{
			StreamUtil.WriteInt (os, this.bestTime_);
		}

		//データの読み込み
		public void Deserialize (InputStream iss)
		{
			this.bestTime_ = StreamUtil.ReadInt (iss);
		}

		// ﾗｲﾊﾞﾙﾁｰﾑの1周の予想ﾀｲﾑ（1/100秒、小さいほど速い）
		public int GetPreliminary (EntryData ed, int team, int speed, int accel, int curve)
		{
			int road = 100;
			for (int i=0; i<ed.racers_.Length; i++) {
				int[] racer = ed.racers_ [i];
				if (racer [EntryData.RACER_TEAM] == team) {
					road = racer [EntryData.RACER_ONROAD + this.road_];
					break;
				}
			}
			return (this.GetLapTime (speed, accel, curve, road));
		}

		// ﾏｼﾝの1周の予想ﾀｲﾑ（bonus: ｾｯﾃｨﾝｸﾞの効果を含める）
		public int GetPreliminary (EntryData ed, int team, game.Car car, bool bonus)
		{
			int speed = car.GetStatus (CarData.STATUS_SPEED, true, bonus);
			int accel = car.GetStatus (CarData.STATUS_ACCEL, true, bonus);
			int curve = car.GetStatus (CarData.STATUS_CURVE, true, bonus);
			int road = car.GetStatus (CarData.STATUS_ONROAD + this.road_, true, bonus);
			return (this.GetLapTime (speed, accel, curve, road));
		}

		// 直線は速度、ｺｰﾅｰはｶｰﾌﾞ、立ち上がりは加速で決まる
		private int GetLapTime (int speed, int accel, int curve, int road)
		{
			road = main.AppData.ClampMin (road, 1);
			speed = main.AppData.ClampMin (speed * road / 100, 1);
			accel = main.AppData.ClampMin (accel * road / 100, 1);
			curve = main.AppData.ClampMin (curve * road / 100, 1);
			int straight = this.length_ * this.straight_ / 100;
			int corner = this.length_ - straight;
			int time = straight * 400 / speed;
			time += corner * 600 / curve;
			time += this.corners_ * 15000 / accel;
			return (time);
		}
	}
}
