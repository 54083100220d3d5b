/*
 * Holds one team row (name, group, color, explanation, flag) parsed from tab-separated text, plus
 * its find state and victory total. NewGame finds team 0 and every team with FLAG_INIT_FIND.
 * Serialize and Deserialize handle the same fields, adding the name only for team 0, so the two
 * must keep the same id check.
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
    public class TeamData : BaseData
    {
        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        public const int FLAG_INIT_FIND = (1 << 0);
        private static AppData apdat_;

        public string name_;

        public int group_;

        public int color_;

        public string explain_;

        public int victoryTotal_;

        public int state_;

        public bool new_;

        public TeamData(int id, string src)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            Load(src);
        }

        public void NewGame()
        {
            this.new_ = false;
            ChangeState(STATE_UNFINDED);
            if (Check(FLAG_INIT_FIND) || this.id_ == 0)
            {
                ChangeState(STATE_FINDED);
            }
            this.victoryTotal_ = 0;
        }

        public void Load(string src)
        {
            int num = 0;
            // Columns in order: id, name, group, color, explain, flag.
            string[] array = StringUtil.Split(src, "\t");
            this.id_ = JInteger.ParseInt(array[num++]);
            this.name_ = array[num++];
            this.group_ = JInteger.ParseInt(array[num++]);
            this.color_ = JInteger.ParseInt(array[num++]);
            this.explain_ = array[num++];
            this.flag_ = JInteger.ParseInt(array[num++]);
        }

        public void ChangeState(int state)
        {
            // Unlike the other data classes here, new_ is raised on every move to STATE_FINDED,
            // even when the team is already found.
            this.state_ = state;
            if (state == STATE_FINDED)
            {
                this.new_ = true;
            }
        }

        public void Serialize(OutputStream os)
        {
            // Only team 0 stores its name, so its record begins with a string and is longer than
            // the others.
            if (this.id_ == 0) //わたしのチーム
            {
                StreamUtil.WriteString(os, this.name_);
            }
            StreamUtil.WriteInt(os, this.color_);
            StreamUtil.WriteInt(os, this.victoryTotal_);
            StreamUtil.WriteShort(os, (short)this.state_);
            StreamUtil.WriteBoolean(os, this.new_);
        }

        public void Deserialize(InputStream iss)
        {
            if (this.id_ == 0) //わたしのチーム
            {
                this.name_ = StreamUtil.ReadString(iss);
                // When MonkeyForBanhao.USEBANHAO is set, the name as read is added to
                // TeamNameList, and name_ is then replaced by the result of
                // MonkeyGaojiChange.GetChangeToStr.
                if (MonkeyForBanhao.USEBANHAO)
                {
                    MonkeyForBanhao.TeamNameList.Add(name_);
                    this.name_ = MonkeyGaojiChange.GetChangeToStr(this.name_);
                }
            }
            this.color_ = StreamUtil.ReadInt(iss);
            this.victoryTotal_ = StreamUtil.ReadInt(iss);
            this.state_ = StreamUtil.ReadShort(iss);
            this.new_ = StreamUtil.ReadBoolean(iss);
        }
    }
}
