/*
 * Models one car: its base data entry, its installed parts, its per-status values and its repair
 * progress, all read against the shared AppData instance that the constructors or Init fetch on
 * first use. GetStatus adds the drive bonus and the parts' contribution from GetPartsPerformance
 * to the stored value, and the sale price, tire and repair logic build on it. Serialize and
 * Deserialize write and read the same fields in the same order, so any change to one must be
 * matched in the other.
 */
using java.io;
using kairo.unity.util;
using java.util;

using main;
using data;

using kairo;

namespace game
{
    public class Car
    {
        public const int STATE_NORMAL = 0;
        public const int STATE_DEVELOP = 1;
        public const int STATE_PARTS = 2;
        public const int PARTS_ID = 0;
        public const int PARTS_TUNE = 1;
        public const int PARTS_LEVEL = 2;
        public const int PARTS_RATIO = 3;
        public const int PARTS_COMPLETE = 4;
        public const int PARTS_END = 5;

        /// <summary>
        /// Fetched once from AppData.GetInstance by the first constructor call or the first Init,
        /// then shared by every Car.
        /// </summary>
        private static AppData apdat_;

        public int id_;
        public string name_;
        public int base_;
        public int drive_;
        /// <summary>
        /// Each row is one installed part, indexed by the PARTS_ constants. An ID of -1 marks an
        /// empty slot, which every loop here skips.
        /// </summary>
        public int[][] parts_;
        public int[] status_;
        public int[] statusRatio_;
        public int developTime_;
        public int analyzeData_;
        public int color_;
        public int team_;
        public int state_;
        public int repair_;
        public int durability_;
        public int[] driveBonus_;
        public int tire_;

        /// <summary>
        /// The static buffer returned by GetPartsPerformance. It is shared by all cars and
        /// overwritten on each call, so callers must use the result before calling again.
        /// </summary>
        public static int[] partsPerformance_tmp;
        /// <summary>
        /// Static scratch arrays for per-part performance, filled by PartsData.GetPerformance and
        /// reused on each call.
        /// </summary>
        public static int[] partsPerformance_tmp1;
        public static int[] partsPerformance_tmp2;

        public Car(int team)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            name_ = "car";
            team_ = team;
            // The base stays -1 until Init runs, and parts_ starts with no rows.
            base_ = -1;
            drive_ = 0;
            parts_ = new int[0][];
            status_ = new int[CarData.STATUS_END];
            statusRatio_ = new int[CarData.STATUS_END];
            driveBonus_ = new int[CarData.STATUS_END];
            tire_ = -1;
        }

        public Car(int team, int id, int carBody)
        {
            Init(team, id, carBody, 0);
        }

        public Car(int team, int id, int carBody, int drive)
        {
            Init(team, id, carBody, drive);
        }

        public void Init(int team, int id, int carBody, int drive)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            // base_ is set from the CarData entry's own id_, not from the carBody index passed in.
            CarData c = apdat_.carData_[carBody];
            id_ = id;
            team_ = team;
            name_ = c.name_;
            base_ = c.id_;
            drive_ = drive;
            parts_ = new int[0][];
            status_ = new int[CarData.STATUS_END];
            statusRatio_ = new int[CarData.STATUS_END];
            driveBonus_ = new int[CarData.STATUS_END];
            analyzeData_ = 0;
            repair_ = 0;
            durability_ = 0;
            tire_ = -1;
        }

        public void Serialize(OutputStream os)
        {
            StreamUtil.WriteInt(os, id_);
            StreamUtil.WriteString(os, name_);
            StreamUtil.WriteInt(os, base_);
            StreamUtil.WriteInt(os, drive_);
            StreamUtil.WriteInt(os, developTime_);

            // Both counts are written as one signed byte, so they survive only up to 127 entries.
            StreamUtil.WriteByte(os, (sbyte)parts_.Length);
            for (int i = 0; i < parts_.Length; ++i)
            {
                for (int j = 0; j < parts_[i].Length; ++j)
                {
                    StreamUtil.WriteInt(os, parts_[i][j]);
                }
            }

            StreamUtil.WriteByte(os, (sbyte)status_.Length);
            for (int i = 0; i < status_.Length; ++i)
            {
                StreamUtil.WriteInt(os, status_[i]);
                StreamUtil.WriteInt(os, statusRatio_[i]);
            }
            StreamUtil.WriteInt(os, state_);
            StreamUtil.WriteInt(os, analyzeData_);
            StreamUtil.WriteInt(os, repair_);
            StreamUtil.WriteInt(os, durability_);
            StreamUtil.WriteInt(os, color_);
        }

        public void Deserialize(InputStream iss)
        {
            id_ = StreamUtil.ReadInt(iss);
            name_ = StreamUtil.ReadString(iss);
            base_ = StreamUtil.ReadInt(iss);
            drive_ = StreamUtil.ReadInt(iss);
            developTime_ = StreamUtil.ReadInt(iss);

            int count = StreamUtil.ReadByte(iss);
            // Each row is rebuilt with PARTS_END columns. This matches what Serialize wrote only
            // when every saved row had that many entries.
            parts_ = JTool.MakeArray<int[][]>(count, PARTS_END);
            for (int j = 0; j < parts_.Length; ++j)
            {
                for (int k = 0; k < parts_[j].Length; k++)
                {
                    parts_[j][k] = StreamUtil.ReadInt(iss);
                }
            }

            count = StreamUtil.ReadByte(iss);
            status_ = new int[count];
            statusRatio_ = new int[count];
            for (int j = 0; j < status_.Length; ++j)
            {
                status_[j] = StreamUtil.ReadInt(iss);
                statusRatio_[j] = StreamUtil.ReadInt(iss);
            }
            state_ = StreamUtil.ReadInt(iss);
            analyzeData_ = StreamUtil.ReadInt(iss);
            repair_ = StreamUtil.ReadInt(iss);
            durability_ = StreamUtil.ReadInt(iss);
            color_ = StreamUtil.ReadInt(iss);

            // When MonkeyForBanhao.USEBANHAO is set, the name as read is added to GarageNameList.
            // name_ is then replaced with the result of MonkeyGaojiChange.GetChangeToStr.
            if( Assets.Scripts.data.MonkeyForBanhao.USEBANHAO ){
                Assets.Scripts.data.MonkeyForBanhao.GarageNameList.Add( name_ );
                name_ = Assets.Scripts.data.MonkeyGaojiChange.GetChangeToStr( name_ );
            }
        }

        public int GetStatus(int status)
        {
            return GetStatus(status, true);
        }

        public int GetStatus(int status, bool parts)
        {
            return GetStatus(status, parts, true);
        }

        /// <summary>
        /// Starts from the stored status, optionally adds driveBonus_, and optionally adds every
        /// parts-performance slot whose PartsData.PERPARAMS entry maps to this status. The result
        /// is never below 0.
        /// </summary>
        public int GetStatus(int status, bool parts, bool bonus)
        {
            int val = status_[status];

            if (bonus)
            {
                val += driveBonus_[status];
            }

            if (parts)
            {
                int[] partsStatus = GetPartsPerformance();
                for (int i = 0; i < partsStatus.Length; ++i)
                {
                    if (PartsData.PERPARAMS[i][0] == status)
                    {
                        val += partsStatus[i];
                    }
                }

                // With parts included, statuses 11, 12 and 13 are raised to at least 1. For
                // example, a total of -4 becomes 1 rather than 0.
                if (status == 11 || status == 12 || status == 13)
                {
                    if (val <= 0)
                    {
                        val = 1;
                    }
                }
            }

            return AppData.ClampMin(val, 0);
        }

        public void ChangeState(int state)
        {
            state_ = state;
        }
        /// <summary>
        /// The sum of status 14 and the cost of each installed part is scaled by a rate that falls
        /// as the sum rises, then rounded down to a multiple of 10. For example, 7500 uses 40% to
        /// give 3000, and 4321 uses 55% to give 2376, which becomes 2370.
        /// </summary>
        public int GetSalePrice()
        {
            //開発は0
            if (state_ == STATE_DEVELOP)
            {
                return 0;
            }

            //ベース価格
            int basePrice = GetStatus(14);

            //パーツの値段を足して乗算係数を求める
            for (int i = 0; i < parts_.Length; ++i)
            {
                if (parts_[i][0] != -1)
                {
                    basePrice += apdat_.partsData_[parts_[i][0]].cost_;//partsの値段足す
                }
            }

            int p;
            if (basePrice >= 9000)
            {
                p = 30;
            }
            else if (basePrice >= 8000)
            {
                p = 35;
            }
            else if (basePrice >= 7000)
            {
                p = 40;
            }
            else if (basePrice >= 6000)
            {
                p = 45;
            }
            else if (basePrice >= 5000)
            {
                p = 50;
            }
            else if (basePrice >= 4000)
            {
                p = 55;
            }
            else
            {
                p = 60;
            }
            basePrice = (basePrice * p) / 100;
            basePrice = (basePrice / 10) * 10;

            return basePrice;
        }

        /// <summary>
        /// Compares by reference against each group's car_ and returns the index of the first
        /// match, or -1 if none matches.
        /// </summary>
        public int GetGroup()
        {
            for (int i = 0; i < apdat_.groups_.Length; ++i)
            {
                if (apdat_.groups_[i].car_ == this)
                {
                    return i;
                }
            }

            return -1;
        }

        public CarData GetData()
        {
            return apdat_.carData_[base_];
        }

        /// <summary>
        /// Returns the first installed part whose type id equals category, or null if there is
        /// none.
        /// </summary>
        public PartsData GetParts(int category)
        {
            for (int i = 0; i < parts_.Length; ++i)
            {
                if (parts_[i][PARTS_ID] == -1)
                {
                    continue;
                }

                PartsData p = apdat_.partsData_[parts_[i][PARTS_ID]];
                if (p.GetPartsType().id_ == category)
                {
                    return p;
                }
            }

            return null;
        }

        public void Repair(Group group)
        {
            Repair(group, 100);
        }

        /// <summary>
        /// The group's STATUS_TECK value is soft-capped twice: 200 becomes 175, and 500 becomes 325
        /// and then 312. The result plus 60 is scaled by status 6 and by ratio, both as
        /// percentages.
        /// </summary>
        public void Repair(Group group, int ratio)
        {
            int repGain = group.GetStatus(Character.STATUS_TECK);
            if (repGain > 150)
            {
                repGain = 150 + ((repGain - 150) / 2);
            }
            if (repGain > 300)
            {
                repGain = 300 + ((repGain - 300) / 2);
            }

            repGain = 60 + repGain;
            //基礎修理値補正
            repGain = (repGain * GetStatus(6)) / 100;
            //治療率補正
            repGain = (repGain * ratio) / 100;
            // repair_ collects progress in thousandths. For example, 800 plus a gain of 350 gives
            // 1150, which adds 1 durability and keeps 150. Durability is capped at the car's
            // durability status.
            repair_ += repGain;
            if (repair_ >= 1000)
            {
                repGain = repair_ / 1000;
                repair_ = repair_ % 1000;
                int maxDur = GetStatus(CarData.STATUS_DURABILITY);
                int preDur = durability_;
                durability_ = AppData.ClampMax(durability_ + repGain, maxDur);

                // The effect plays only when this call brings durability up to its maximum. It
                // shows at the first human in humans_[1] whose car_ is this car.
                if (preDur != durability_ && durability_ == maxDur)
                {
                    for (int i = 0; i < apdat_.humans_[1].Size(); ++i)
                    {
                        Human h = (Human)(apdat_.humans_[1].ElementAt(i));
                        if (h.car_ == this)
                        {
                            apdat_.AddEffectRepair((int)h.x_, (int)h.y_, 9);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An explicit tire_ other than -1 wins. Otherwise the first installed tire part supplies
        /// data_[0][0], and the car data's tireResource_ is the fallback.
        /// </summary>
        public int GetTire()
        {
            if (tire_ != -1)
            {
                return tire_;
            }

            CarData carData = GetData();
            for (int i = 0; i < parts_.Length; ++i)
            {
                if (parts_[i][PARTS_ID] == -1)
                {
                    continue;
                }

                PartsData p = apdat_.partsData_[parts_[i][PARTS_ID]];
                if (p.type_ == PartsTypeData.ID_TIRE)
                {
                    return p.data_[0][0];
                }
            }

            return carData.tireResource_;
        }

        /// <summary>
        /// Sums each installed part's contribution into the shared 15-slot static buffer. A car of
        /// team 0 is passed to GetPerformance as the user flag.
        /// </summary>
        public int[] GetPartsPerformance()
        {
            if (partsPerformance_tmp == null)
            {
                partsPerformance_tmp = new int[15];
            }
            for (int i = 0; i < partsPerformance_tmp.Length; ++i)
            {
                partsPerformance_tmp[i] = 0;
            }

            if (partsPerformance_tmp1 == null)
            {
                partsPerformance_tmp1 = new int[15];
            }
            if (partsPerformance_tmp2 == null)
            {
                partsPerformance_tmp2 = new int[15];
            }

            int[] per = partsPerformance_tmp1;
            int[] per2 = partsPerformance_tmp2;


            bool user = false;
            if (team_ == 0)
            {
                user = true;
            }
            for (int i = 0; i < parts_.Length; ++i)
            {
                int[] p = parts_[i];
                if (p[0] == -1)
                {
                    continue;
                }
                PartsData pd = apdat_.partsData_[p[0]];

                // per is filled using the part's level and tune entries, and per2 by the overload
                // without them. Their difference is added after per is scaled by the part's ratio
                // percentage.
                pd.GetPerformance(user, p[2], p[1], per);
                pd.GetPerformance(user, per2);
                int ratio = parts_[i][PARTS_RATIO];
                for (int j = 0; j < per.Length; ++j)
                {
                    int diff = per2[j] - per[j];

                    // For example, per 10, per2 12 and ratio 50 give 5 + 2 = 7. Integer division
                    // can drop a small value to 0: per 1 at ratio 50 gives 0, which is then forced
                    // to 1, keeping the sign of per.
                    int al = (per[j] * ratio) / 100 + diff;
                    //達成率による差を無理矢理足す

                    if (al == 0 && per[j] != 0)
                    {
                        if (per[j] < 0)
                        {
                            al = -1;
                        }
                        else
                        {
                            al = 1;
                        }
                    }//ミニマムはつける

                    partsPerformance_tmp[j] += al;
                }
            }

            return partsPerformance_tmp;
        }

        /// <summary>
        /// Passes analyzeData_ to the base CarData, which converts it into a research amount.
        /// </summary>
        public int GetResearchFromAnalyze()
        {
            return this.GetData().GetResearchFromAnalyze(this.analyzeData_);
        }

    }
}
