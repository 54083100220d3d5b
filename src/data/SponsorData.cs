/*
 * Holds one sponsor. Its terms, fee and script tables come from a tab-separated row in Load. Its
 * contract progress (find state, months, attention, satisfaction and fee-up counters) is reset by
 * NewGame and saved by Serialize and Deserialize in one fixed order. Pay is built from fee_,
 * feeUp_ and feeUpCount_, with a bonus scaled by attention_ against hope_. CheckTerm runs the term
 * script through the shared AppData; when it passes, Find marks the sponsor found, runs its find
 * script and pushes a get-item form.
 */
using java;
using java.io;
using java.lang;
using Assets.Scripts.data;
using main;
using form;
using kairo.unity.util;
using kairo.unity.graph;
using data;
namespace data
{
    public class SponsorData : BaseData
    {
        public const int STATE_UNFINDED = 0;
        public const int STATE_FINDED = 1;
        public const int STATE_CONTRACT = 2;
        public const int FLAG_INIT_FIND = (1 << 0);
        public const int FLAG_INIT_CONTRACT = (1 << 1);
        public const int FLAG_INTRODUCTION = (1 << 2);
        public const int FRIENDSHIP_MAX = 3;
        /// <summary>
        /// Display names indexed by business_.
        /// </summary>
        public static readonly string[] BUSINESS_CATEGORY = new string[] { "食品業", "ｻｰﾋﾞｽ業", "金融業", "ｶｰ用品", "技術系" };

        /// <summary>
        /// Icon numbers indexed by business_ and copied to icon_ in Load, so business_ must be 0 to
        /// 4.
        /// </summary>
        private static readonly int[] BUSINESS_ICON = new int[] { 11, 12, 13, 14, 15 };

        private static AppData apdat_;

        public string name_;

        public int business_;

        public int icon_;

        public int hope_;

        public int fee_;

        public int feeUp_;

        public int character_;

        public string post_;

        public int timing_;

        public int[][] termsScript_;

        public int[][] findsScript_;

        public int[][] bonusScriptTerm_;

        public int[][] bonusScriptTrue_;

        public int[][] bonusScriptFalse_;

        public string explain_;

        public int state_;

        public bool new_;

        public int month_;

        public int attention_;

        public bool bonusGet_;

        public int disableWeeks_;

        public int satisfaction_;

        public int feeUpCount_;

        public int feeUpCountMax_;

        public int feeUpGauge_;

        public SponsorData(int id, string src)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            // id_ is set by Load from the first column of src.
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
            this.disableWeeks_ = 0;
            this.month_ = 0;
            this.attention_ = 0;
            this.bonusGet_ = false;
            this.satisfaction_ = 0;
            this.feeUpCount_ = 0;
            // feeUpCountMax_ starts at 3 in each new game and is saved with the other counters.
            this.feeUpCountMax_ = 3;
            this.feeUpGauge_ = 0;
        }

        public void Load(string src)
        {
            int num = 0;
            // Columns in order: id, name, business, hope, fee, feeUp, character, post, timing,
            // then five script columns parsed by EventData.ReadScript (terms, find, bonus term,
            // bonus true, bonus false), then explain and flag.
            string[] array = StringUtil.Split(src, "\t");
            this.id_ = JInteger.ParseInt(array[num++]);
            this.name_ = array[num++];
            this.business_ = JInteger.ParseInt(array[num++]);
            this.hope_ = JInteger.ParseInt(array[num++]);
            this.fee_ = JInteger.ParseInt(array[num++]);
            this.feeUp_ = JInteger.ParseInt(array[num++]);
            this.character_ = JInteger.ParseInt(array[num++]);
            this.post_ = array[num++];
            this.timing_ = JInteger.ParseInt(array[num++]);
            this.termsScript_ = EventData.ReadScript(array[num++]);
            this.findsScript_ = EventData.ReadScript(array[num++]);
            this.bonusScriptTerm_ = EventData.ReadScript(array[num++]);
            this.bonusScriptTrue_ = EventData.ReadScript(array[num++]);
            this.bonusScriptFalse_ = EventData.ReadScript(array[num++]);
            this.explain_ = array[num++];
            this.flag_ = JInteger.ParseInt(array[num++]);
            this.icon_ = BUSINESS_ICON[this.business_];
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
            // The order here is the save layout and must match Deserialize. fee_ is saved, so
            // loading a game replaces the fee from the data row; disableWeeks_ is narrowed to a
            // short.
            StreamUtil.WriteShort(os, (short)this.state_);
            StreamUtil.WriteBoolean(os, this.new_);
            StreamUtil.WriteInt(os, this.month_);
            StreamUtil.WriteInt(os, this.attention_);
            StreamUtil.WriteBoolean(os, this.bonusGet_);
            StreamUtil.WriteShort(os, (short)this.disableWeeks_);
            StreamUtil.WriteInt(os, this.fee_);
            StreamUtil.WriteInt(os, this.satisfaction_);
            StreamUtil.WriteInt(os, this.feeUpCount_);
            StreamUtil.WriteInt(os, this.feeUpCountMax_);
            StreamUtil.WriteInt(os, this.feeUpGauge_);
        }

        public void Deserialize(InputStream iss)
        {
            this.state_ = StreamUtil.ReadShort(iss);
            this.new_ = StreamUtil.ReadBoolean(iss);
            this.month_ = StreamUtil.ReadInt(iss);
            this.attention_ = StreamUtil.ReadInt(iss);
            this.bonusGet_ = StreamUtil.ReadBoolean(iss);
            this.disableWeeks_ = StreamUtil.ReadShort(iss);
            this.fee_ = StreamUtil.ReadInt(iss);
            this.satisfaction_ = StreamUtil.ReadInt(iss);
            this.feeUpCount_ = StreamUtil.ReadInt(iss);
            this.feeUpCountMax_ = StreamUtil.ReadInt(iss);
            this.feeUpGauge_ = StreamUtil.ReadInt(iss);
        }

        public string GetBusinessName()
        {
            return BUSINESS_CATEGORY[this.business_];
        }

        public int GetBasePay()
        {
            // Base fee plus feeUp_ per raise, rounded down to a multiple of 10: a fee of 1000,
            // feeUp of 37 and 2 raises give 1074, then 1070.
            int pay = this.fee_ + this.feeUp_ * this.feeUpCount_;
            pay = pay / 10 * 10;
            return pay;
        }

        public int GetBonusPay()
        {
            // Base pay scaled by attention_ over hope_, then rounded down to 10: 1070 × 30 / 100 =
            // 321, which gives 320. A hope_ of 0 throws DivideByZeroException.
            int pay = this.GetBasePay() * this.attention_ / this.hope_;
            pay = pay / 10 * 10;
            return pay;
        }

        public int GetTotalPay()
        {
            // With the figures above, the total is 1070 + 320 = 1390.
            return this.GetBasePay() + this.GetBonusPay();
        }

        public bool CheckEnable()
        {
            return this.state_ != STATE_UNFINDED && this.disableWeeks_ == 0;
        }

        public override int GetTiming()
        {
            return this.timing_;
        }

        public override bool CheckTerm()
        {
            // Checking has a side effect: a passing term script calls Find at once, which raises
            // new_ if the sponsor was unfound.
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

        public SubForm Find()
        {
            ChangeState(STATE_FINDED);
            // The find script receives the name and post joined by a tab as its text argument.
            apdat_.ExecuteScript(this.findsScript_, true, this.name_ + "\t" + this.post_, null, 0);
            SubForm subForm = new SubForm(SubForm.TYPE_GETITEM);
            subForm.list1_ = new int[] { SubForm.GETITEM_SPONSOR, this.id_ };
            apdat_.Push(subForm);
            return subForm;
        }

        public int GetMaxSatisfaction()
        {
            // One and a half times hope_, truncated: a hope_ of 100 gives 150, and 15 gives 22.
            return this.hope_ * 150 / 100;
        }

        public int GetSponsorGaugeMax()
        {
            // Passes satisfaction_ × 2 and satisfaction_ × 3 as the ends of a 15-step Graph.Easing
            // at position feeUpCount_; a satisfaction_ of 50 gives ends of 100 and 150.
            return Graph.Easing(this.satisfaction_ * 200 / 100, this.satisfaction_ * 300 / 100, 15, this.feeUpCount_, 0);
        }
    }
}
