/*
 * Holds one parts category. The icon, starting tech level and points, and the points needed per
 * level come from a tab-separated row in Load. The current tech level, points and find state form
 * the saved progress. NewGame resets that progress from the loaded starting values, and Serialize
 * and Deserialize write and read the four progress fields in the same order. GetLevelUpPoint and
 * GetLevelMax read the levelUpPoint_ table, whose length fixes the top level.
 */
using java;
using java.io;
using java.lang;
using Assets.Scripts.data;
using main;
using kairo.unity.util;
using kairo.unity.graph;
using data;
namespace data
{
    public class PartsTypeData : BaseData
    {
        /// <summary>
        /// Bits in flag_; only FLAG_INIT_FIND is tested here, by NewGame.
        /// </summary>
        public const int FLAG_INIT_FIND = (1 << 0);
        public const int FLAG_UNIQUE = (1 << 1);
        public const int FLAG_COVER = (1 << 2);
        public const int ID_TIRE = 0;
        public const int ID_ENGINE = 1;
        public const int ID_GEAR = 2;
        public const int ID_CPU = 3;
        public const int ID_TURBO = 4;
        public const int ID_WING = 5;
        public const int ID_CHASSIS = 6;
        public const int ID_BREAK = 7;
        public const int ID_SUSPENSION = 8;
        public const int ID_STEERING = 9;
        public const int ID_BODY = 10;
        public const int ID_OPTION = 11;
        public const int ID_SPONSOR = 12;
        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        private static AppData apdat_;

        public string name_;

        public int icon_;

        public int offset_;

        public int firstTecLevel_;

        public int firstTecPoint_;

        /// <summary>
        /// Points needed to leave each level: entry k serves level k+1.
        /// </summary>
        public int[] levelUpPoint_;

        public string explain_;

        public int state_;

        public bool new_;

        public int tecLevel_;

        public int tecPoint_;
        public PartsTypeData(int id, string src)
        {
            this.id_ = id;
            Load(src);
        }

        public void Load(string src)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            int num = 0;
            // Columns in order: name, icon, offset, first tech level, first tech point, level-up
            // points, explain, flag.
            string[] array = StringUtil.Split(src, "\t");
            this.name_ = array[num++];
            this.icon_ = JInteger.ParseInt(array[num++]);
            this.offset_ = JInteger.ParseInt(array[num++]);
            this.firstTecLevel_ = JInteger.ParseInt(array[num++]);
            this.firstTecPoint_ = JInteger.ParseInt(array[num++]);
            this.levelUpPoint_ = AppData.GetIntArray(array[num++]);
            this.explain_ = array[num++];
            this.flag_ = JInteger.ParseInt(array[num++]);
        }

        public void ChangeState(int state)
        {
            if (this.state_ == STATE_UNFINDED && state == STATE_FINDED)
            {
                this.new_ = true;
            }
            this.state_ = state;
        }

        public void NewGame()
        {
            this.tecLevel_ = this.firstTecLevel_;
            this.tecPoint_ = this.firstTecPoint_;
            this.state_ = 0;
            this.new_ = false;
            // Because the state is UNFINDED at this point, a type with FLAG_INIT_FIND then moves
            // to STATE_FINDED and starts with new_ true.
            ChangeState(STATE_UNFINDED);
            if (Check(FLAG_INIT_FIND))
            {
                ChangeState(STATE_FINDED);
            }
        }

        public void Deserialize(InputStream iss)
        {
            // Order must match Serialize: two ints, a byte for state_, then a boolean.
            this.tecLevel_ = StreamUtil.ReadInt(iss);
            this.tecPoint_ = StreamUtil.ReadInt(iss);
            this.state_ = StreamUtil.ReadByte(iss);
            this.new_ = StreamUtil.ReadBoolean(iss);
        }

        public void Serialize(OutputStream os)
        {
            StreamUtil.WriteInt(os, this.tecLevel_);
            StreamUtil.WriteInt(os, this.tecPoint_);
            // state_ is narrowed to a signed byte in the save.
            StreamUtil.WriteByte(os, (sbyte)this.state_);
            StreamUtil.WriteBoolean(os, this.new_);
        }

        /// <summary>
        /// tecLevel_ is 1-based: level 1 reads levelUpPoint_[0]. The method returns -1 at level 0
        /// or below and past the end of the table; with 4 entries, level 5 gives -1.
        /// </summary>
        public int GetLevelUpPoint()
        {
            if (this.tecLevel_ > 0 && this.tecLevel_ - 1 < this.levelUpPoint_.Length)
            {
                return this.levelUpPoint_[this.tecLevel_ - 1];
            }
            return -1;
        }

        /// <summary>
        /// One more than the table size, since the top level has no entry: 4 entries give a maximum
        /// of 5.
        /// </summary>
        public int GetLevelMax()
        {
            return this.levelUpPoint_.Length + 1;
        }

    }
}
