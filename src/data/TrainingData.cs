/*
 * Holds one training option. Its effects, animation, cost, stamina, timing and scripts come from a
 * tab-separated row, and only the find state and new_ are saved. CheckTerm runs the term script
 * through the shared AppData; when it passes, Find marks the training found and runs its exec
 * script with the training's name. NewGame resets the find state and finds at once any row with
 * FLAG_INIT_FIND.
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
    public class TrainingData : BaseData
    {
        /// <summary>
        /// Effect indexes; EFFECT_END (6) is their count.
        /// </summary>
        public const int EFFECT_ACCEL = 0;
        public const int EFFECT_SHIFT = 1;
        public const int EFFECT_HANDLE = 2;
        public const int EFFECT_CHARM = 3;
        public const int EFFECT_TECK = 4;
        public const int EFFECT_ANALYSIS = 5;
        public const int EFFECT_END = 6;
        public const int EFFP_UP = 0;
        public const int EFFP_MAX = 1;
        public const int FLAG_INIT_FIND = (1 << 0);
        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        public const int ANIMATION_TRAINING = 0;
        public const int ANIMATION_STUDY = 1;
        public const int ANIMATION_DANCE = 2;
        public const int ANIMATION_ARBEIT = 3;
        public const int ANIMATION_DRIVE = 4;
        /// <summary>
        /// Maps effect index i to 2 × i; for example, EFFECT_HANDLE (2) maps to 4.
        /// </summary>
        public static readonly int[] TRAINING_TO_STATUS = new int[] { 0, 2, 4, 6, 8, 10 };

        private static AppData apdat_;

        public string name_;

        public int[][] effect_;

        public int animation_;

        public int researchData_;

        public int cost_;

        public int stamina_;

        public int timing_;

        public int[][] termsScript_;

        public int[][] execsScript_;

        public string explain_;

        public int state_;

        public bool new_;

        public TrainingData(int id, string src)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            this.id_ = id;
            Load(src);
        }

        public void NewGame()
        {
            this.new_ = false;
            ChangeState(STATE_UNFINDED);
            if (Check(FLAG_INIT_FIND))
            {
                ChangeState(STATE_FINDED);
            }
        }

        public void Load(string src)
        {
            int num = 0;
            // Columns in order: name, effect table, animation, research data, cost, stamina,
            // timing, term script, exec script, explain, flag.
            string[] array = StringUtil.Split(src, "\t");
            this.name_ = array[num++];
            this.effect_ = AppData.GetInt2Array(array[num++]);
            this.animation_ = JInteger.ParseInt(array[num++]);
            this.researchData_ = JInteger.ParseInt(array[num++]);
            this.cost_ = JInteger.ParseInt(array[num++]);
            this.stamina_ = JInteger.ParseInt(array[num++]);
            this.timing_ = JInteger.ParseInt(array[num++]);
            this.termsScript_ = EventData.ReadScript(array[num++]);
            this.execsScript_ = EventData.ReadScript(array[num++]);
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

        public void Serialize(OutputStream os)
        {
            // The save record is only the state as a short and new_; everything else comes from
            // the data row.
            StreamUtil.WriteShort(os, (short)this.state_);
            StreamUtil.WriteBoolean(os, this.new_);
        }

        public void Deserialize(InputStream iss)
        {
            this.state_ = StreamUtil.ReadShort(iss);
            this.new_ = StreamUtil.ReadBoolean(iss);
        }

        public override int GetTiming()
        {
            return this.timing_;
        }

        public override bool CheckTerm()
        {
            // A passing term also finds the training, as a side effect of checking.
            bool result = apdat_.CheckTermScript(this.termsScript_);
            if (result)
            {
                Find();
            }
            return result;
        }

        public override bool CheckNotFind()
        {
            return this.state_ == STATE_UNFINDED;
        }

        public void Find()
        {
            ChangeState(STATE_FINDED);
            // The exec script receives the training's name as its text argument.
            apdat_.ExecuteScript(this.execsScript_, true, this.name_, null, 0);
        }
    }
}
