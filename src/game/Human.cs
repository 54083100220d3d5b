using System;
using java.io;
using kairo.unity.util;
using bririlin.unity.math;
using main;
using data;

namespace game
{
	/**
	 * 部屋やレースに出てくる人・車
	 */
	public class Human
	{
		public const int TYPE_STAFF = 0;// 人
		public const int TYPE_CAR = 1;// 車（characterIndex_ は 1000+車種）

		private static AppData apdat_;

		public int type_;// 種別（humans_ の添字）
		public int characterIndex_;// ｷｬﾗｸﾀｰ番号
		public int driver_;// 乗っているﾄﾞﾗｲﾊﾞｰ（-1はなし）
		public int team_;// 所属ﾁｰﾑ
		public int color_;// ﾁｰﾑｶﾗｰ
		public int headDir_;// 顔の向き（-1は体と同じ）
		public float x_;
		public float y_;
		public Car car_;// 対応するﾏｼﾝ

		// 吹き出し
		public int fukidashiNo_;// 表示待ちの吹き出し（-1はなし）
		public int fukidashiArg_;// 吹き出しに出す数値
		public int fukidashiTime_;// 表示する時間
		public int fukidashiWait_;// 表示までの待ち時間
		public int drawFukidashiNo_;// 表示中の吹き出し（-1はなし）
		public int drawFukidashiTime_;// 表示の残り時間

		// レース
		public int baseMaxRapid_;// ｾｯﾃｨﾝｸﾞ後の最高速
		public int section_;// 目標の赤点
		public float[] cornerSpeed_;// 赤点毎の速度上限

		public Human() : this(TYPE_STAFF, -1)
		{
		}

		public Human(int type, int chara)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			type_ = type;
			characterIndex_ = chara;
			driver_ = -1;
			team_ = 0;
			color_ = 0;
			headDir_ = -1;
			x_ = 0;
			y_ = 0;
			car_ = null;
			fukidashiNo_ = -1;
			fukidashiArg_ = 0;
			fukidashiTime_ = 0;
			fukidashiWait_ = 0;
			drawFukidashiNo_ = -1;
			drawFukidashiTime_ = 0;
			baseMaxRapid_ = 0;
			section_ = 0;
			cornerSpeed_ = new float[0];
		}

		// 車種（車の時）
		public CarData GetCarData()
		{
			return apdat_.carData_[characterIndex_ % 1000];
		}

		// 吹き出しを出す
		public void SetFukidashi(int no, int time)
		{
			SetFukidashi(no, time, 0);
		}

		// 吹き出しを wait 後に time の間出す
		public void SetFukidashi(int no, int time, int wait)
		{
			fukidashiNo_ = no;
			fukidashiTime_ = time;
			fukidashiWait_ = wait;
			fukidashiArg_ = 0;
		}

		// 吹き出しを1フレーム進める
		public void UpdateFukidashi()
		{
			if (fukidashiNo_ != -1)
			{
				if (fukidashiWait_ > 0)
				{
					fukidashiWait_--;
					return;
				}
				drawFukidashiNo_ = fukidashiNo_;
				drawFukidashiTime_ = fukidashiTime_;
				fukidashiNo_ = -1;
				return;
			}
			if (drawFukidashiNo_ != -1)
			{
				drawFukidashiTime_--;
				if (drawFukidashiTime_ <= 0)
				{
					drawFukidashiNo_ = -1;
				}
			}
		}

		// 路面への適性（%）
		private int GetRoadRatio()
		{
			if (apdat_.map_ == null)
			{
				return 100;
			}
			return AppData.ClampMin(car_.GetStatus(CarData.STATUS_ONROAD + apdat_.map_.road_), 1);
		}

		// 最高速（路面適性を加味する）
		public int GetMaxRapid(bool damage)
		{
			return AppData.ClampMin(car_.GetStatus(CarData.STATUS_SPEED) * GetRoadRatio() / 100, 1);
		}

		// コーナー毎の速度上限をベストコーナーの半径から決める（直線はｾｯﾃｨﾝｸﾞ後の最高速）
		public void ResetCornerSpeed()
		{
			Map map = apdat_.map_;
			int curve = AppData.ClampMin(car_.GetStatus(CarData.STATUS_CURVE) * GetRoadRatio() / 100, 1);
			cornerSpeed_ = new float[map.checkPoints_.Length];
			for (int i = 0; i < cornerSpeed_.Length; i++)
			{
				cornerSpeed_[i] = baseMaxRapid_;
				if (map.course_[i].GetTypeA() == Map.CourseNode.TYPE_CORNER)
				{
					float speed = FastMath.Sqrt(((Map.CornerNode)map.course_[i]).bestCircleRad_ * curve);
					if (speed < cornerSpeed_[i])
					{
						cornerSpeed_[i] = speed;
					}
				}
			}
		}

		// 目標の赤点を設定する
		public void SetTargetSection(int section)
		{
			section_ = section % apdat_.map_.checkPoints_.Length;
		}

		//データの書き込み
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)type_);
			StreamUtil.WriteInt(os, characterIndex_);
			StreamUtil.WriteInt(os, driver_);
			StreamUtil.WriteInt(os, team_);
			StreamUtil.WriteInt(os, color_);
			StreamUtil.WriteInt(os, headDir_);
			StreamUtil.WriteInt(os, (int)x_);
			StreamUtil.WriteInt(os, (int)y_);
		}

		//データの読み込み
		public void Deserialize(InputStream iss)
		{
			type_ = StreamUtil.ReadByte(iss);
			characterIndex_ = StreamUtil.ReadInt(iss);
			driver_ = StreamUtil.ReadInt(iss);
			team_ = StreamUtil.ReadInt(iss);
			color_ = StreamUtil.ReadInt(iss);
			headDir_ = StreamUtil.ReadInt(iss);
			x_ = StreamUtil.ReadInt(iss);
			y_ = StreamUtil.ReadInt(iss);
		}
	}
}
