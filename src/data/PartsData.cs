/*
 * Holds one car part: its static definition, parsed from a tab-separated row by Load, and its
 * per-game progress, which is the find state, tuning count, level, experience and per-tuning
 * bonuses. NewGame resets the progress, and Serialize and Deserialize write and read it. The
 * constructor calls Load, which sizes tuneBonus_ from tuneMax_, so Load must run before NewGame or
 * Deserialize use that table. GetPerformance builds a stat array indexed by PERID_ values by
 * adding tuning, level and optional bonus gains to each base value in performance_. Lookups of the
 * part's type and base speed go through the static apdat_, which the first Load sets.
 */
using java;
using java.io;
using java.lang;
using java.util;
using Assets.Scripts.data;
using main;
using form;
using kairo.unity.util;
using kairo.unity.graph;
using data;
namespace data
{
    public class PartsData : BaseData
    {
        /// <summary>
        /// Bit in flag_ tested by NewGame; a part with this bit starts the game in STATE_POSSESS.
        /// </summary>
        public const int FLAG_INIT_FIND = (1 << 0);
        /// <summary>
        /// NewGame and Find move a part straight to STATE_POSSESS, while ChangeState raises new_
        /// only on the move from STATE_UNFINDED to STATE_FINDED.
        /// </summary>
        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        public const int STATE_POSSESS = 2;
        /// <summary>
        /// Column indexes within one row of performance_: the PERID_ slot the row writes, its base
        /// value, and the two values passed to Graph.Easing for the tuning gain and the level gain.
        /// </summary>
        public const int PERELEM_ID = 0;
        public const int PERELEM_BASE = 1;
        public const int PERELEM_TUNE = 2;
        public const int PERELEM_LEVEL = 3;
        /// <summary>
        /// Slots of the stat array filled by GetPerformance; PERID_END (15) is the length of
        /// performance_tmp and the width of each tuneBonus_ row.
        /// </summary>
        public const int PERID_SPEED = 0;
        public const int PERID_ACCEL = 1;
        public const int PERID_CURVE = 2;
        public const int PERID_DURABILITY = 3;
        public const int PERID_PUBLICITY = 4;
        public const int PERID_REPAIR = 5;
        public const int PERID_ANALYSIS = 6;
        public const int PERID_EXPERIENCE = 7;
        public const int PERID_DRIVE_ASSIST = 8;
        public const int PERID_BRAKE = 9;
        public const int PERID_TURBO = 10;
        public const int PERID_SCHARGER = 11;
        public const int PERID_ONROAD = 12;
        public const int PERID_OFFROAD = 13;
        public const int PERID_FROZEN = 14;
        public const int PERID_END = 15;
        public const int PERPARAM_STATUS = 0;
        public const int PERPARAM_SHOW = 1;
        public const int PERPARAM_NPC = 2;
        /// <summary>
        /// Display names indexed by PERID_ values; IsRoadType compares against the last three.
        /// </summary>
        public static readonly string[] PERNAMES = new string[] { "速度", "加速", "ｶｰﾌﾞ", "耐久性", "宣伝効果", "修理効率", "分析効率", "経験値", "運転補助", "ブレーキ", "ターボ", "Sﾁｬｰｼﾞｬｰ", "ｵﾝﾛｰﾄﾞ", "ｵﾌﾛｰﾄﾞ", "凍結路" };

        /// <summary>
        /// Fifteen rows of {status, show, npc} laid out by the PERPARAM_ columns; two rows carry -1
        /// in the status column instead of a PERID_.
        /// </summary>
        public static readonly int[][] PERPARAMS = new int[][] { new int[] { PERID_SPEED, 1, 0 }, new int[] { PERID_ACCEL, 1, 0 }, new int[] { PERID_CURVE, 1, 0 }, new int[] { PERID_DURABILITY, 1, 0 }, new int[] { PERID_REPAIR, 1, 0 }, new int[] { PERID_ANALYSIS, 1, 0 }, new int[] { PERID_EXPERIENCE, 1, 0 }, new int[] { PERID_DRIVE_ASSIST, 1, 0 }, new int[] { PERID_BRAKE, 1, 0 }, new int[] { PERID_TURBO, 1, 1 }, new int[] { -1, 1, 1 }, new int[] { -1, 1, 1 }, new int[] { PERID_SCHARGER, 1, 0 }, new int[] { PERID_ONROAD, 1, 0 }, new int[] { PERID_OFFROAD, 1, 0 } };

        /// <summary>
        /// Shared AppData instance, fetched by the first Load of any part and used for type
        /// lookups, speed lookups, the save header and pushing forms.
        /// </summary>
        private static AppData apdat_;

        public string name_;

        public int type_;

        public int rank_;

        /// <summary>
        /// One row per stat this part affects, laid out by the PERELEM_ columns; rows may come in
        /// any order, because AddPerformance writes each row into slot ps[0].
        /// </summary>
        public int[][] performance_;

        public int tuneMax_;

        public int[] tuneLab_;

        public int levelMax_;

        public int[] lvupExp_;

        public int cost_;

        public int[][] data_;

        public string explain_;

        public int state_;

        public bool new_;

        public int tuneCount_;

        public int level_;

        public int exp_;

        public int highRecord_;

        /// <summary>
        /// Extra gains per tuning step: row j holds the gain for the (j+1)-th tuning, and column i
        /// matches row i of performance_, not the PERID_ number. The table is tuneMax_ by PERID_END
        /// and is written whole to the save.
        /// </summary>
        public int[][] tuneBonus_;

        public PartsData(int id, string src)
        {
            this.id_ = id;
            Load(src);
        }

        public void NewGame()
        {
            this.tuneCount_ = 0;
            this.level_ = 0;
            this.exp_ = 0;
            this.new_ = false;
            this.highRecord_ = 0;
            // Re-creating the table drops bonuses from a previous game; its shape must stay
            // tuneMax_ by PERID_END because Serialize and Deserialize walk it element by element.
            this.tuneBonus_ = JTool.MakeArray<int[][]>(new int[] { this.tuneMax_, PERID_END });
            // Resetting to STATE_UNFINDED and then jumping straight to STATE_POSSESS leaves new_
            // false, since ChangeState raises it only on the move to STATE_FINDED.
            ChangeState(STATE_UNFINDED);
            if (Check(FLAG_INIT_FIND))
            {
                ChangeState(STATE_POSSESS);
            }
        }

        /// <summary>
        /// Scratch buffer shared by every part and returned by the three-argument GetPerformance;
        /// each call overwrites it, so callers must copy the values before calling again.
        /// </summary>
        private static int[] performance_tmp = new int[15];

        public void Load(string src)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            int num = 0;
            // Columns in order: name, type, rank, performance, tuneMax, tuneLab, levelMax,
            // lvupExp, cost, data, explain, flag; a row with fewer than 12 columns throws
            // IndexOutOfRangeException.
            string[] array = StringUtil.Split(src, "\t");
            this.name_ = array[num++];
            this.type_ = JInteger.ParseInt(array[num++]);
            this.rank_ = JInteger.ParseInt(array[num++]);
            this.performance_ = AppData.GetInt2Array(array[num++]);
            this.tuneMax_ = JInteger.ParseInt(array[num++]);
            this.tuneLab_ = AppData.GetIntArray(array[num++]);
            this.levelMax_ = JInteger.ParseInt(array[num++]);
            this.lvupExp_ = AppData.GetIntArray(array[num++]);
            this.cost_ = JInteger.ParseInt(array[num++]);
            this.data_ = AppData.GetInt2Array(array[num++]);
            this.explain_ = array[num++];
            this.flag_ = JInteger.ParseInt(array[num++]);
            // A -1 in the data row means the default of 5 steps.
            if (this.tuneMax_ == -1)
            {
                this.tuneMax_ = 5;
            }
            if (this.levelMax_ == -1)
            {
                this.levelMax_ = 5;
            }

            // Removes one 'm' or 'b' from the first "<po=" tag. The scan runs from the tag start
            // to its closing '>' and deletes the first such character, so "a<po=b2>c" becomes
            // "a<po=2>c". With no closing '>', tagEnd is -1, the loop does not run and the text is
            // kept.
            num = this.explain_.IndexOf("<po=");
            if (num != -1)
            {
                int tagEnd = this.explain_.IndexOf(">", num);
                int cutPos = -1;
                for (int i = num; i <= tagEnd; i++)
                {
                    char c = StringEx.CharAt(this.explain_, i);
                    if (c == 'm' || c == 'b')
                    {
                        cutPos = i;
                        break;
                    }
                }
                if (cutPos != -1)
                {
                    this.explain_ = StringEx.SubstringJ(this.explain_, 0, cutPos) + StringEx.SubstringJ(this.explain_, cutPos + 1, StringEx.Length(this.explain_));
                }
            }
            // Sizing the table here lets Deserialize, which may run without NewGame, find a table
            // of the right shape.
            this.tuneBonus_ = JTool.MakeArray<int[][]>(new int[] { this.tuneMax_, PERID_END });
        }

        public void ChangeState(int state)
        {
            if (this.state_ == STATE_UNFINDED && state == STATE_FINDED)
            {
                this.new_ = true;
            }
            this.state_ = state;
        }

        public void Serialize(OutputStream os)
        {
            // Field order here is the save layout and must match Deserialize; level_ and
            // tuneCount_ are narrowed to a signed byte and highRecord_ to a short, so values above
            // 127 or 32767 do not round-trip.
            StreamUtil.WriteShort(os, (short)this.state_);
            StreamUtil.WriteBoolean(os, this.new_);
            StreamUtil.WriteByte(os, (sbyte)this.level_);
            StreamUtil.WriteByte(os, (sbyte)this.tuneCount_);
            StreamUtil.WriteShort(os, (short)this.highRecord_);
            // Writes tuneMax_ × 15 shorts, for example 75 when tuneMax_ is 5, so the record length
            // depends on the loaded tuneMax_.
            for (int i = 0; i < this.tuneBonus_.Length; i++)
            {
                for (int j = 0; j < this.tuneBonus_[i].Length; j++)
                {
                    StreamUtil.WriteShort(os, (short)this.tuneBonus_[i][j]);
                }
            }
            StreamUtil.WriteInt(os, this.exp_);
        }

        public void Deserialize(InputStream iss)
        {
            this.state_ = StreamUtil.ReadShort(iss);
            this.new_ = StreamUtil.ReadBoolean(iss);
            this.level_ = StreamUtil.ReadByte(iss);
            this.tuneCount_ = StreamUtil.ReadByte(iss);
            this.highRecord_ = StreamUtil.ReadShort(iss);
            for (int i = 0; i < this.tuneBonus_.Length; i++)
            {
                for (int j = 0; j < this.tuneBonus_[i].Length; j++)
                {
                    this.tuneBonus_[i][j] = StreamUtil.ReadShort(iss);
                }
            }
            // exp_ is in the stream only when the save's ints[13] is at least 1; otherwise no
            // bytes are read and exp_ keeps its current value.
            if (apdat_.save_.ints[13] >= 1)
            {
                this.exp_ = StreamUtil.ReadInt(iss);
            }
        }
        /// <summary>
        /// Tests the bits of the PartsTypeData at index type_, not this part's own flag_.
        /// </summary>
        public bool CheckType(int bits)
        {
            return apdat_.partsTypeData_[this.type_].Check(bits);
        }

        public int GetTypeIcon()
        {
            return apdat_.partsTypeData_[this.type_].icon_;
        }

        public PartsTypeData GetPartsType()
        {
            return apdat_.partsTypeData_[this.type_];
        }

        /// <summary>
        /// Returns -1 once tuneCount_ reaches tuneMax_. Otherwise the cost of the next tuning comes
        /// from Graph.Easing, given tuneLab_[0] and tuneLab_[1] as its ends, tuneMax_ - 1 steps,
        /// and tuneCount_ as the position.
        /// </summary>
        public int GetTuneResearch()
        {
            if (this.tuneCount_ >= this.tuneMax_)
            {
                return -1;
            }
            return Graph.Easing(this.tuneLab_[0], this.tuneLab_[1], this.tuneMax_ - 1, this.tuneCount_, 0);
        }

        /// <summary>
        /// Same scheme for experience: -1 at levelMax_, otherwise lvupExp_[0] and lvupExp_[1] are
        /// the ends and level_ is the position.
        /// </summary>
        public int GetLevelExp()
        {
            if (this.level_ >= this.levelMax_)
            {
                return -1;
            }
            return Graph.Easing(this.lvupExp_[0], this.lvupExp_[1], this.levelMax_ - 1, this.level_, 0);
        }

        /// <summary>
        /// Percentage of tuning done, truncated: a tuneCount_ of 2 out of a tuneMax_ of 5 gives 40.
        /// A tuneMax_ of 0 or less counts as fully tuned (100) instead of dividing by zero.
        /// </summary>
        public int GetTuneRatio()
        {
            if (this.tuneMax_ <= 0)
            {
                return 100;
            }
            return this.tuneCount_ * 100 / this.tuneMax_;
        }

        /// <summary>
        /// Equals base speed × 200, because 86400 / 432 is 200. The multiplication by 86400 happens
        /// first, so a base speed above about 24855 overflows int.
        /// </summary>
        public int GetTuneTime()
        {
            return this.GetBaseSpeed() * 86400 * 1 / 432;
        }

        /// <summary>
        /// Goes straight to STATE_POSSESS, so new_ is not raised, then pushes a get-item SubForm
        /// carrying this part's id onto AppData and returns it.
        /// </summary>
        public SubForm Find()
        {
            ChangeState(STATE_POSSESS);
            SubForm subForm = new SubForm(SubForm.TYPE_GETITEM);
            subForm.list1_ = new int[] { SubForm.GETITEM_PARTS, this.id_ };
            apdat_.Push(subForm);
            return subForm;
        }

        public string GetName()
        {
            return GetName(this.level_);
        }

        /// <summary>
        /// The level argument is not read; every level shares name_.
        /// </summary>
        public string GetName(int level)
        {
            return this.name_;
        }

        public int[] GetPerformance(bool bonus)
        {
            return GetPerformance(bonus, this.level_, this.tuneCount_);
        }

        public void GetPerformance(bool bonus, int[] performance)
        {
            GetPerformance(bonus, this.level_, this.tuneCount_, performance);
        }

        /// <summary>
        /// Slots that no row of performance_ writes stay 0.
        /// </summary>
        public int[] GetPerformance(bool bonus, int level, int tuneCount)
        {
            for (int i = 0; i < performance_tmp.Length; i++)
            {
                performance_tmp[i] = 0;
            }
            AddPerformance(bonus, level, tuneCount, performance_tmp);
            return performance_tmp;
        }

        /// <summary>
        /// Fills a caller-owned array instead of the shared buffer; it needs a slot for every
        /// PERID_ that performance_ names.
        /// </summary>
        public void GetPerformance(bool bonus, int level, int tuneCount, int[] performance)
        {
            for (int i = 0; i < performance.Length; i++)
            {
                performance[i] = 0;
            }
            AddPerformance(bonus, level, tuneCount, performance);
        }

        /// <summary>
        /// Each row ps sets performance[ps[0]] to its base ps[1] plus two Graph.Easing gains. One
        /// is toward ps[2], driven by tuneCount against tuneMax_; the other is toward ps[3], driven
        /// by level against levelMax_. With bonus set, tuneBonus_[0..tuneCount-1][i] is added too,
        /// so a tuneCount of 2 adds tuneBonus_[0][i] + tuneBonus_[1][i]. tuneCount must not exceed
        /// tuneMax_.
        /// </summary>
        private void AddPerformance(bool bonus, int level, int tuneCount, int[] performance)
        {
            for (int i = 0; i < this.performance_.Length; i++)
            {
                int[] ps = this.performance_[i];
                int gain = Graph.Easing(0, ps[2], this.tuneMax_, tuneCount, 0) + Graph.Easing(0, ps[3], this.levelMax_, level, 0);
                if (bonus && tuneCount > 0)
                {
                    for (int j = 0; j <= tuneCount - 1; j++)
                    {
                        gain += this.tuneBonus_[j][i];
                    }
                }
                // Assigns rather than adds, so if two rows name the same PERID_, the later row
                // wins.
                performance[ps[0]] = ps[1] + gain;
            }
        }

        public int GetBaseSpeed()
        {
            return apdat_.GetSpeedFromDevelopRank(this.rank_);
        }

        /// <summary>
        /// C# string == compares contents, so any string equal to the on-road, off-road or
        /// frozen-road name in PERNAMES matches.
        /// </summary>
        public static bool IsRoadType(string str)
        {
            if (PERNAMES[PERID_ONROAD] == str)
            {
                return true;
            }
            if (PERNAMES[PERID_OFFROAD] == str)
            {
                return true;
            }
            if (PERNAMES[PERID_FROZEN] == str)
            {
                return true;
            }
            return false;
        }
    }
}
