using System;
using kairo.common.cfg;
using kairo.unity.ui;
using kairo.unity.io;
using kairo.unity.util;
using java.io;
using java.lang;
using java.util;
using data;
using game;
using form;

namespace main
{
	/**
	 * ゲームの全データを管理（データテーブル・セーブ・お金・イベントとスクリプト・週の進行）
	 */
	public partial class AppData
	{
		private static AppData instance_ = null;

		//  - - - - - - - - - - - - - - - - - - - -
		//	  定数
		//  - - - - - - - - - - - - - - - - - - - -
		// データテーブルのファイル（res フォルダ）
		private const string RES_FOLDER = "res";

		// オーラのseb（resCom_）
		public const int RESCOM_SEB_AURA = 44;

		// 体のseb毎の設定 {0:体にbody_を使う(0), 1:ｱﾆﾒ間隔(ﾌﾚｰﾑ), 2:頭sebの先頭(-1なし), 3:ｱﾆﾒ枚数, 4:body_の番号(-1は0番)}
		public static readonly int[][] BODY_PARAMS = new int[][]
		{
			new int[]{0, 4, -1, 1, -1},	// 0 立ち
			new int[]{0, 4, -1, 4, -1},	// 1 歩き
			new int[]{0, 4, -1, 8, -1},	// 2 作業
			new int[]{0, 3, -1, 4, -1},	// 3 走り
			new int[]{0, 3, -1, 4, -1},	// 4 走り(横)
			new int[]{0, 4, -1, 8, -1},	// 5 作業(横)
			new int[]{0, 6, -1, 2, -1},	// 6 喜び
			new int[]{0, 6, -1, 2, -1},	// 7 悲しみ
			new int[]{0, 4, -1, 4, 1},	// 8 メカニック歩き
			new int[]{0, 6, -1, 2, 1},	// 9 メカニック喜び
			new int[]{0, 4, -1, 4, 1},	// 10 メカニック走り
			new int[]{0, 4, -1, 4, 1},	// 11 メカニック走り(横)
			new int[]{0, 6, -1, 2, -1},	// 12 座り
			new int[]{0, 6, -1, 2, -1},	// 13 座り(横)
			new int[]{0, 8, -1, 2, -1},	// 14 考える
			new int[]{0, 4, -1, 4, 1},	// 15 メカニック作業
			new int[]{0, 4, -1, 1, 1},	// 16 メカニック立ち
			new int[]{0, 5, 24, 4, 2},	// 17 トレーニング
			new int[]{0, 5, -1, 4, 2},	// 18 勉強
			new int[]{0, 5, -1, 4, 2},	// 19 ダンス
			new int[]{0, 5, 24, 4, 2},	// 20 アルバイト
			new int[]{1, 4, -1, 1, -1},	// 21 運転
			new int[]{0, 5, 24, 4, 2},	// 22 アルバイト(帽子)
			new int[]{0, 5, 24, 4, 2},	// 23 トレーニング(帽子)
			new int[]{1, 4, -1, 1, -1},	// 24 頭(正面)
			new int[]{1, 4, -1, 1, -1},	// 25 頭(横)
			new int[]{1, 4, -1, 1, -1},	// 26 頭(後ろ)
			new int[]{1, 4, -1, 1, -1},	// 27 影
		};

		// 8方向のﾍﾞｸﾄﾙ (x, z)：k番目は45°×(k+1)
		public static readonly float[][] ROTATE8VECTOR = MakeRotate8Vector();

		// 路面相性のランク
		public static readonly string[] RANKS = new string[]{"E", "D", "C", "B", "A", "S"};
		private static readonly int[] COMPATI_RANK_BORDER = new int[]{50, 70, 90, 110, 130};

		// 収支報告の項目 {1:収入あり, 2:支出あり}
		public static readonly string[] REPORTTEXT = new string[]{"賞金", "ｽﾎﾟﾝｻｰ", "ﾄﾞﾗｲﾊﾞｰ", "ﾒｶﾆｯｸ", "開発費", "その他"};
		public static readonly int[] REPORTFLAGS = new int[]{1, 1, 3, 3, 2, 3};

		// チームカラー
		public static readonly string[] TEAMCOLOR_NAME = new string[]{"レッド", "ブルー", "グリーン", "イエロー", "ホワイト", "ブラック", "オレンジ", "ピンク", "パープル", "シルバー"};
		public static readonly int[] TEAMCOLOR_COST = new int[]{100, 100, 100, 100, 150, 150, 200, 200, 300, 300};

		// 開発ランク毎の基本速度（Group.GetPrgTime の上限、12以上）
		private static readonly int[] DEVELOP_SPEED = new int[]{12, 24, 36, 48, 60, 75, 90, 105, 120, 150};

		// 規模（save_.ints[16]）毎のグループ数・ガレージ数・メカニック数
		private static readonly int[] ROOM_GROUPS = new int[]{1, 2, 2};
		private static readonly int[] ROOM_GARAGE = new int[]{2, 3, 4};
		private static readonly int[] ROOM_MECHANIC = new int[]{2, 3, 4};

		// 車のﾊﾟｰﾂ枠の数
		public const int CAR_PARTS_SLOT = 4;

		// 1週のｽﾃｯﾌﾟ数（24時間×18）
		public const int WEEK_STEPS = 24 * 18;
		public const int HOUR_STEPS = 18;

		// ルームのｴﾌｪｸﾄ(objects_ {種類, x, y, ﾌﾚｰﾑ, ｸﾞﾙｰﾌﾟ(-1なし)})
		public const int EFFECT_DESTRUCT_SMOKE = 10;

		// 遅延スクリプトの番号 = 種類*100000 + 行*10 + 項目
		private const int SCRIPTID_EVENT = 1, SCRIPTID_ENTRY = 2, SCRIPTID_ITEM = 3, SCRIPTID_SPONSOR = 4, SCRIPTID_TRAINING = 5, SCRIPTID_CHARACTER = 6;
		private static readonly int[][] EMPTY_SCRIPT = new int[0][];

		//  - - - - - - - - - - - - - - - - - - - -
		//	  セーブの既定値
		//  - - - - - - - - - - - - - - - - - - - -
		// ints: 0年 1月(0-11) 2週(0-3) 3週内ｽﾃｯﾌﾟ 4次の車ID 6ﾌﾗｸﾞ 8会話ｷｬﾗ 9描画 13ｾｰﾌﾞ版 15速度 16規模
		//       17前回順位 22研究ﾃﾞｰﾀ 23草ﾚｰｽ 24GP 25ﾚｰｽ当日 30-33ﾍﾞｽﾄ(ﾄﾞﾗｲﾊﾞｰ,車)x2 34ｽﾎﾟﾝｻｰ上限 35 37所属
		//       42-44ｾｯﾃｨﾝｸﾞ最高 45ﾊﾟｰﾂ組込ｸﾞﾙｰﾌﾟ 50累計宣伝 51出走数 52優勝数
		public static readonly int[] defSaveI_ = MakeDefSaveI();
		// lngs: 0資金(万円) 1 2賞金累計
		public static readonly long[] defSaveL_ = new long[]{3000L, 0L, 0L, 0L};
		// strs: 0チーム名
		public static readonly string[] defSaveS_ = new string[]{"ﾏｲﾁｰﾑ", ""};
		public static readonly byte[][] defSaveB_ = JTool.MakeArray<byte[][]>(22, 0);
		// pros: 0イベント回数
		public static readonly Property[] defSaveP_ = new Property[]{new Property(null, new int[0], null, null, null)};

		// ｼｽﾃﾑｾｰﾌﾞ ints: 6-7手動の日付 8-9自動の日付 10最後のｽﾛｯﾄ 11速度解放 12車 13ﾄﾞﾗｲﾊﾞｰ 14車の色 15ﾁｰﾑ色
		// (0 BGM 1 SE 2通貨 3画面の向き 4速度の単位：AppData.Screen.cs の SYSINT_*)
		public static readonly int[] defSysSaveI_ = new int[]{3, 3, 0, -1, 0, 0, -1, -1, -1, -1, 0, 0, 0, -1, 0, 0};
		// lngs: 0最高ｸﾘｱﾎﾟｲﾝﾄ 1最高利益
		public static readonly long[] defSysSaveL_ = new long[]{0L, 0L};
		// strs: 0-1ﾊｲｽｺｱの名前 2-3手動のﾁｰﾑ名 4-5自動のﾁｰﾑ名 6-7手動の資金 8-9自動の資金
		public static readonly string[] defSysSaveS_ = new string[]{"-----", "-----", "", "", "", "", "", "", "", ""};
		// bins: 0出会ったｷｬﾗ 1引継ぎの車 2引継ぎのﾊﾟｰﾂ
		public static readonly byte[][] defSysSaveB_ = JTool.MakeArray<byte[][]>(3, 0);

		//  - - - - - - - - - - - - - - - - - - - -
		//	  変数
		//  - - - - - - - - - - - - - - - - - - - -
		public static java.util.Random random = new java.util.Random();
		public int[] getBRectSeb_tmp = new int[4];

		// データテーブル
		public string[] characterSource_;
		public Character[] characters_;
		public TeamData[] teamData_;
		public CircuitData[] circuitData_;
		public EntryData[] entryData_;
		public SponsorData[] sponsorData_;
		public CarData[] carData_;
		public DriveData[] driveData_;
		public ItemData[] itemData_;
		public TrainingData[] trainingData_;
		public PartsTypeData[] partsTypeData_;
		public PartsData[] partsData_;
		public EventData[] eventData_;
		public ChipModel[] chipModels_;
		public int[][] takeCars_;
		public int[][] takeParts_;
		public string[] newsTexts_;

		// セーブ
		public Property save_;
		public Property sysSave_;
		public int currentSaveSlot_;
		public int saveLine_;
		public int[] eventNum_;
		public Vector strTable_ = new Vector();
		public Vector popupScriptBuffer_ = new Vector();
		public Vector allHumans_ = new Vector();
		public Vector[] humans_ = new Vector[]{new Vector(), new Vector(), new Vector()};
		public Vector delayEvents_ = new Vector();
		public long[][][] recordReports_ = JTool.MakeArray<long[][][]>(2, 2, 6);
		public Vector sponsors_ = new Vector();
		public Group[] groups_ = new Group[0];
		public Car[] garage_ = new Car[0];
		public int checkScriptWait_;
		public int[] checkScriptIndex_ = new int[6];
		public BaseData[][] checkScriptData_;

		// ルーム
		public Vector objects_ = new Vector();
		public Canvas canvas_;
		public Map map_;

		// スクリプトの画面待ち
		private bool scriptRunning_;
		private DelayEvent scriptWait_;
		private SubForm scriptWaitForm_;
		private Vector extraScripts_ = new Vector();

		public static AppData GetInstance()
		{
			if(instance_ == null)
			{
				instance_ = new AppData();
			}
			return instance_;
		}

		private static int[] MakeDefSaveI()
		{
			int[] ints = new int[64];
			ints[8] = -1;
			ints[13] = 1;
			ints[17] = -1;
			ints[23] = -1;
			ints[24] = -1;
			ints[30] = -1;
			ints[31] = -1;
			ints[32] = -1;
			ints[33] = -1;
			ints[34] = 3;
			ints[45] = -1;
			return ints;
		}

		private static float[][] MakeRotate8Vector()
		{
			float[][] vec = new float[8][];
			for(int i = 0; i < vec.Length; i++)
			{
				double rad = System.Math.PI * 45 * (i + 1) / 180;
				vec[i] = new float[]{(float)System.Math.Cos(rad), (float)System.Math.Sin(rad)};
			}
			return vec;
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  データの読み込み
		//  - - - - - - - - - - - - - - - - - - - -
		/**
		 * res フォルダの全テーブルとシステムセーブを読み込む
		 */
		public void LoadData()
		{
			canvas_ = Canvas.GetInstance();

			characterSource_ = ReadTable("character.txt");
			characters_ = new Character[characterSource_.Length];
			for(int i = 0; i < characterSource_.Length; i++)
			{
				characters_[i] = new Character(i, characterSource_[i]);
			}
			characters_ = (Character[])AdjustDataList(characters_, 0);

			teamData_ = LoadTable("team.txt", (i, row) => new TeamData(i, row));
			circuitData_ = LoadTable("circuit.txt", (i, row) => new CircuitData(i, row));
			entryData_ = LoadTable("entry.txt", (i, row) => new EntryData(i, row));
			sponsorData_ = LoadTable("sponsor.txt", (i, row) => new SponsorData(i, row));
			carData_ = LoadTable("car.txt", (i, row) => new CarData(i, row));
			driveData_ = LoadTable("drive.txt", (i, row) => new DriveData(i, row));
			itemData_ = LoadTable("item.txt", (i, row) => new ItemData(i, row));
			trainingData_ = LoadTable("training.txt", (i, row) => new TrainingData(i, row));
			partsTypeData_ = LoadTable("partstype.txt", (i, row) => new PartsTypeData(i, row));
			partsData_ = LoadTable("parts.txt", (i, row) => new PartsData(i, row));
			eventData_ = LoadTable("event.txt", (i, row) => new EventData(row));
			EventData.LoadStringTable(ReadText("eventstr.txt"));
			newsTexts_ = ReadTable("news.txt");
			eventNum_ = new int[eventData_.Length];

			// ﾁｯﾌﾟﾓﾃﾞﾙはID番目に置く（欠番はnull）
			string[] rows = ReadTable("chipmodel.txt");
			Vector models = new Vector();
			int modelMax = 0;
			for(int i = 0; i < rows.Length; i++)
			{
				ChipModel model = new ChipModel(rows[i]);
				models.AddElement(model);
				modelMax = ClampMin(modelMax, model.id_ + 1);
			}
			chipModels_ = new ChipModel[modelMax];
			for(int i = 0; i < models.Size(); i++)
			{
				ChipModel model = (ChipModel)models.ElementAt(i);
				chipModels_[model.id_] = model;
			}

			// システムセーブ
			sysSave_ = new Property(null, defSysSaveI_, defSysSaveL_, defSysSaveS_, defSysSaveB_);
			sysSave_.Load(RecordStore.ReadRecord(0, 0));
			sysSave_.bins[0] = GrowBytes(sysSave_.bins[0], characters_.Length);
			sysSave_.bins[1] = GrowBytes(sysSave_.bins[1], carData_.Length);
			sysSave_.bins[2] = GrowBytes(sysSave_.bins[2], partsData_.Length);
			takeCars_ = JTool.MakeArray<int[][]>(carData_.Length, 1);
			for(int i = 0; i < takeCars_.Length; i++)
			{
				takeCars_[i][0] = sysSave_.bins[1][i];
			}
			takeParts_ = JTool.MakeArray<int[][]>(partsData_.Length, 1);
			for(int i = 0; i < takeParts_.Length; i++)
			{
				takeParts_[i][0] = sysSave_.bins[2][i];
			}

			save_ = new Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
			InitCheckScriptData();
		}

		// テーブルの1行を1件のデータにする（i 行番号）
		private static T[] LoadTable<T>(string file, Func<int, string, T> create)
		{
			string[] rows = ReadTable(file);
			T[] list = new T[rows.Length];
			for(int i = 0; i < rows.Length; i++)
			{
				list[i] = create(i, rows[i]);
			}
			return list;
		}

		// テーブルを行に分ける（\r を除き、空行は飛ばす）
		private static string[] ReadTable(string file)
		{
			string text = ReadText(file);
			string[] lines = text.Split('\n');
			Vector rows = new Vector();
			for(int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Replace("\r", "");
				if(line.Length > 0)
				{
					rows.AddElement(line);
				}
			}
			string[] result = new string[rows.Size()];
			for(int i = 0; i < result.Length; i++)
			{
				result[i] = (string)rows.ElementAt(i);
			}
			return result;
		}

		// res フォルダのファイルのパス
		private static string ResourcePath(string file)
		{
			return System.IO.Path.Combine(AppContext.BaseDirectory, RES_FOLDER, file);
		}

		private static string ReadText(string file)
		{
			string text = System.IO.File.ReadAllText(ResourcePath(file), System.Text.Encoding.UTF8);
			text = text.Replace("\r", "");
			if(text.EndsWith("\n"))
			{
				text = text.Substring(0, text.Length - 1);
			}
			return text;
		}

		private static byte[] GrowBytes(byte[] bytes, int len)
		{
			if(bytes != null && bytes.Length >= len)
			{
				return bytes;
			}
			byte[] grown = new byte[len];
			if(bytes != null)
			{
				JSystem.Arraycopy(bytes, 0, grown, 0, bytes.Length);
			}
			return grown;
		}

		/**
		 * データリストの調整（版号対応の名前の置き換え）
		 * @param kind 0 キャラクタ
		 */
		public BaseData[] AdjustDataList(BaseData[] list, int kind)
		{
			if(Assets.Scripts.data.MonkeyForBanhao.USEBANHAO && kind == 0)
			{
				for(int i = 0; i < list.Length; i++)
				{
					Character chara = (Character)list[i];
					if(chara != null)
					{
						chara.name_ = Assets.Scripts.data.MonkeyGaojiChange.GetChangeToStr(chara.name_);
					}
				}
			}
			return list;
		}

		// 「1,2,3」
		public static int[] GetIntArray(string src)
		{
			if(src == null || StringEx.Length(src) == 0)
			{
				return new int[0];
			}
			string[] s = StringUtil.Split(src, ",");
			int[] result = new int[s.Length];
			for(int i = 0; i < s.Length; i++)
			{
				result[i] = JInteger.ParseInt(s[i]);
			}
			return result;
		}

		// 「1,2&3,4」
		public static int[][] GetInt2Array(string src)
		{
			if(src == null || StringEx.Length(src) == 0)
			{
				return new int[0][];
			}
			string[] lines = StringUtil.Split(src, "&");
			int[][] result = new int[lines.Length][];
			for(int i = 0; i < lines.Length; i++)
			{
				result[i] = GetIntArray(lines[i]);
			}
			return result;
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  新しいゲーム
		//  - - - - - - - - - - - - - - - - - - - -
		/**
		 * 新しいゲームの状態を作る（テーブル初期化、グループ、ガレージ、初期スポンサー）
		 */
		public void NewGame()
		{
			save_ = new Property(defSaveP_, defSaveI_, defSaveL_, defSaveS_, defSaveB_);
			NewData();
			eventNum_ = new int[eventData_.Length];
			strTable_ = new Vector();
			delayEvents_ = new Vector();
			recordReports_ = JTool.MakeArray<long[][][]>(2, 2, 6);
			objects_.RemoveAllElements();
			allHumans_ = new Vector();
			humans_ = new Vector[]{new Vector(), new Vector(), new Vector()};
			ResetScriptQueue();
			int level = save_.ints[16];
			groups_ = new Group[ROOM_GROUPS[level]];
			for(int i = 0; i < groups_.Length; i++)
			{
				groups_[i] = new Group(i);
			}
			garage_ = new Car[ROOM_GARAGE[level]];

			// 初期スポンサー
			sponsors_ = new Vector();
			for(int i = 0; i < sponsorData_.Length; i++)
			{
				if(sponsorData_[i].Check(SponsorData.FLAG_INIT_CONTRACT))
				{
					SponsorContract(sponsorData_[i]);
				}
			}
			for(int i = 0; i < groups_.Length; i++)
			{
				ResetRoomObjects(i);
			}
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  セーブ
		//  - - - - - - - - - - - - - - - - - - - -
		/**
		 * システムセーブを書き込む（失敗は例外）
		 */
		public void SaveSystem()
		{
			RecordStore recordStore = null;
			try
			{
				recordStore = RecordStore.OpenRecordStore(0);
				recordStore.WriteRecord(0, sysSave_.ToByteArray());
			}
			finally
			{
				if(recordStore != null)
				{
					recordStore.CloseRecordStore();
				}
				recordStore = null;
			}
		}

		// 全ての人物を書き込む
		public void SerializeHumans(OutputStream os, Vector humans)
		{
			StreamUtil.WriteInt(os, humans.Size());
			for(int i = 0; i < humans.Size(); i++)
			{
				Human human = (Human)humans.ElementAt(i);
				human.Serialize(os);
			}
		}

		// 全ての人物を読み込む
		public Vector DeserializeHumans(InputStream iss)
		{
			Vector humans = new Vector();
			int len = StreamUtil.ReadInt(iss);
			for(int i = 0; i < len; i++)
			{
				Human human = new Human();
				human.Deserialize(iss);
				humans.AddElement(human);
			}
			return humans;
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  ユーティリティ
		//  - - - - - - - - - - - - - - - - - - - -
		public static int Clamp(int value, int min, int max)
		{
			if(value < min)
			{
				return min;
			}
			if(value > max)
			{
				return max;
			}
			return value;
		}

		public static long Clamp(long value, long min, long max)
		{
			if(value < min)
			{
				return min;
			}
			if(value > max)
			{
				return max;
			}
			return value;
		}

		public static int ClampMin(int value, int min)
		{
			return value < min ? min : value;
		}

		public static long ClampMin(long value, long min)
		{
			return value < min ? min : value;
		}

		public static int ClampMax(int value, int max)
		{
			return value > max ? max : value;
		}

		public static long ClampMax(long value, long max)
		{
			return value > max ? max : value;
		}

		// 四捨五入
		public static int RoundFloat(float value)
		{
			return (int)System.Math.Floor(value + 0.5f);
		}

		public static void Gc()
		{
			GC.Collect();
		}

		// Vector<JInteger> → int[]
		public int[] IntegerVectorToIntAry(Vector vec)
		{
			int[] result = new int[vec.Size()];
			for(int i = 0; i < result.Length; i++)
			{
				result[i] = ((JInteger)vec.ElementAt(i)).IntValue();
			}
			return result;
		}

		// <0> <1> … をタブ区切りの引数で置き換える
		public string Replace(string text, string tabArgs)
		{
			if(text == null || tabArgs == null)
			{
				return text;
			}
			string[] args = StringUtil.Split(tabArgs, "\t");
			for(int i = 0; i < args.Length; i++)
			{
				text = StringUtil.Replace(text, "<" + i + ">", args[i]);
			}
			return text;
		}

		// ﾚｰｽﾀｲﾑ(1/100秒)の文字列「分:秒:1/100秒」
		public string GetTimeString(int time)
		{
			if(time < 0)
			{
				return "--:--:--";
			}
			int min = time / 6000;
			int sec = time / 100 % 60;
			return Two(min) + ":" + Two(sec) + ":" + Two(time % 100);
		}

		private static string Two(int value)
		{
			return value < 10 ? "0" + value : JString.ValueOf(value);
		}

		// 路面の相性(%)をランクに
		public int GetCompatiRank(int value)
		{
			int rank = 0;
			while(rank < COMPATI_RANK_BORDER.Length && value >= COMPATI_RANK_BORDER[rank])
			{
				rank++;
			}
			return rank;
		}

		// マップのセルの描画位置
		public int[] GetIsometric(int xi, int yi)
		{
			return new int[]{30 * (xi - yi), 15 * (xi + yi)};
		}

		// 矩形(x, y, w, h)を合成する
		public short[] CompositeRect(short[] a, short[] b)
		{
			if(a == null)
			{
				return new short[]{b[0], b[1], b[2], b[3]};
			}
			int left = System.Math.Min(a[0], b[0]);
			int top = System.Math.Min(a[1], b[1]);
			int right = System.Math.Max(a[0] + a[2], b[0] + b[2]);
			int bottom = System.Math.Max(a[1] + a[3], b[1] + b[3]);
			return new short[]{(short)left, (short)top, (short)(right - left), (short)(bottom - top)};
		}

		// 三角形の内接円 {cx, cy, r}
		public static float[] GetInscribedCircle(float x0, float y0, float x1, float y1, float x2, float y2)
		{
			return bririlin.unity.math.BririlinMath.GetInscribedCircle(x0, y0, x1, y1, x2, y2);
		}

		// 三角形の傍接円 {cx, cy, r}：n番目(1から)の頂点の対辺に接する円
		public static float[] GetEscribedCircle(float x0, float y0, float x1, float y1, float x2, float y2, int n)
		{
			float a = Dist(x1, y1, x2, y2);
			float b = Dist(x0, y0, x2, y2);
			float c = Dist(x0, y0, x1, y1);
			if(n == 1)
			{
				a = -a;
			}
			else if(n == 2)
			{
				b = -b;
			}
			else
			{
				c = -c;
			}
			float sum = a + b + c;
			float area = TriangleArea(x0, y0, x1, y1, x2, y2);
			if(sum == 0)
			{
				return new float[]{x0, y0, 0};
			}
			return new float[]{(a * x0 + b * x1 + c * x2) / sum, (a * y0 + b * y1 + c * y2) / sum, System.Math.Abs(2 * area / sum)};
		}

		private static float Dist(float x0, float y0, float x1, float y1)
		{
			return (float)System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
		}

		private static float TriangleArea(float x0, float y0, float x1, float y1, float x2, float y2)
		{
			return System.Math.Abs((x1 - x0) * (y2 - y0) - (x2 - x0) * (y1 - y0)) / 2;
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  お金と研究データ
		//  - - - - - - - - - - - - - - - - - - - -
		public void AddMoney(long value)
		{
			save_.lngs[0] += value;
		}

		public void SubMoney(long value)
		{
			save_.lngs[0] -= value;
		}

		public void AddResearch(int value)
		{
			save_.ints[22] += value;
		}

		public void SubResearch(int value)
		{
			save_.ints[22] = ClampMin(save_.ints[22] - value, 0);
		}

		/**
		 * 収支報告に記録する（月間と年間）
		 * @param kind 0 収入 1 支出
		 * @param row REPORTTEXT の行
		 */
		public void AddReport(int kind, int row, long value)
		{
			for(int i = 0; i < recordReports_.Length; i++)
			{
				recordReports_[i][kind][row] += value;
			}
		}

		public long GetHighScore()
		{
			return sysSave_.lngs[0];
		}

		// ネットのランキングは無いので端末内の最高値
		public long GetNetHighScore()
		{
			return sysSave_.lngs[0];
		}

		public long GetMoneyHighScore()
		{
			return sysSave_.lngs[1];
		}

		public long GettMoneyNetHighScore()
		{
			return sysSave_.lngs[1];
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  イベントとスクリプト
		//  - - - - - - - - - - - - - - - - - - - -
		// イベントが既に起きたか
		public bool CheckAlreadyEvent(int id)
		{
			int index = EventData.Search(eventData_, id);
			if(index == -1)
			{
				return false;
			}
			return eventNum_[index] > 0;
		}

		public void ExecEvent(int id)
		{
			ExecEvent(id, null, null);
		}

		public void ExecEvent(int id, string tabArgs)
		{
			ExecEvent(id, tabArgs, null);
		}

		// イベントを起こす（回数を数えて実行スクリプトを走らせる）
		public void ExecEvent(int id, string tabArgs, int[] argi)
		{
			int index = EventData.Search(eventData_, id);
			if(index == -1)
			{
				if(Config.DEBUG)
				{
					Log.Info("event not found=" + id, null);
				}
				return;
			}
			eventNum_[index]++;
			ExecuteScript(eventData_[index].execsScript_, true, tabArgs, argi, 0);
		}

		/**
		 * 条件スクリプトの判定（全ての行が成り立てば true、空は true）
		 */
		public bool CheckTermScript(int[][] script)
		{
			for(int i = 0; i < script.Length; i++)
			{
				if(!CheckTerm(script[i]))
				{
					return false;
				}
			}
			return true;
		}

		private bool CheckTerm(int[] line)
		{
			switch(line[0])
			{
			case EventData.TERM_NG:// 成立しない
				return false;
			case EventData.TERM_MONEY:// 資金が以上
				return save_.lngs[0] >= line[1];
			case EventData.TERM_EVENT:// イベントが起きた（第3引数0なら起きていない）
				if(line.Length > 2 && line[2] == 0)
				{
					return !CheckAlreadyEvent(line[1]);
				}
				return CheckAlreadyEvent(line[1]);
			case EventData.TERM_YEAR:// 年が以上
				return save_.ints[0] >= line[1];
			case EventData.TERM_MONTH:// 月(0-11)が一致
				return save_.ints[1] == line[1];
			case EventData.TERM_WEEK:// 週(0-3)が一致
				return save_.ints[2] == line[1];
			case EventData.TERM_HOUR:// 時間が一致
				return GetHour() == line[1];
			case EventData.TERM_FIND_CHARACTER:// キャラが発見済み
				return characters_[line[1]].state_ != Character.STATE_UNFINDED;
			case EventData.TERM_RESEARCH_DATA:// 研究データが以上
				return save_.ints[22] >= line[1];
			case EventData.TERM_ENTRY:// 出場した（第3引数があればその順位以内）
				{
					EntryData entry = entryData_[line[1]];
					if(line.Length > 2)
					{
						return entry.highRank_ != -1 && entry.highRank_ <= line[2];
					}
					return entry.entryCount_ > 0;
				}
			case EventData.TERM_TUNE_COUNT:// 改良回数の合計が以上
				return GetTuneCountTotal() >= line[1];
			case EventData.TERM_TUNE_RATIO:// ﾊﾟｰﾂの改良率が以上
				return partsData_[line[1]].GetTuneRatio() >= line[2];
			case EventData.TERM_PARTS:// ﾊﾟｰﾂを所有
				return partsData_[line[1]].state_ == PartsData.STATE_POSSESS;
			case EventData.TERM_CAR:// 車種を所有
				return carData_[line[1]].state_ != CarData.STATE_UNFINDED;
			case EventData.TERM_RANK:// 前回のﾚｰｽ順位(0が優勝)が以内
				return save_.ints[17] != -1 && save_.ints[17] <= line[1];
			case EventData.TERM_SPECIAL:// save_.ints[番号] が以上
				return save_.ints[line[1]] >= line[2];
			}
			return false;
		}

		private int GetTuneCountTotal()
		{
			int count = 0;
			for(int i = 0; i < partsData_.Length; i++)
			{
				count += partsData_[i].tuneCount_;
			}
			for(int i = 0; i < carData_.Length; i++)
			{
				for(int j = 0; j < carData_[i].tuneCount_.Length; j++)
				{
					count += carData_[i].tuneCount_[j];
				}
			}
			return count;
		}

		/**
		 * スクリプトを実行する
		 * 新しく頼まれたスクリプトは popupScriptBuffer_ に積み、UpdateScript で順に実行する
		 * （呼んだ画面の上に会話が出る。セーブにも残る）。
		 * 画面を出す命令（会話など）はその画面を閉じた時に続きの行から再開する（SubForm.Finish）。
		 * @param show false なら画面を出す命令を飛ばす
		 * @param startLine 開始行
		 */
		public void ExecuteScript(int[][] script, bool show, string tabArgs, int[] argi, int startLine)
		{
			if(script == null)
			{
				return;
			}
			if(scriptWait_ != null && !scriptRunning_ && GetDelayScript(scriptWait_.delayId_) == script && scriptWait_.line_ == startLine)
			{
				// 画面を閉じた後の続き
				scriptWait_ = null;
				scriptWaitForm_ = null;
				RunScript(script, show, tabArgs, argi, startLine);
				return;
			}
			AddScriptBuffer(GetScriptId(script), show, tabArgs, argi, startLine);
		}

		// 実行待ちに積む {int[]{会話ｷｬﾗ, 開始行, 表示, argi…}, ｽｸﾘﾌﾟﾄ番号, 引数}
		private void AddScriptBuffer(int scriptId, bool show, string tabArgs, int[] argi, int startLine)
		{
			int argiLen = argi == null ? 0 : argi.Length;
			int[] charas = new int[3 + argiLen];
			charas[0] = save_.ints[8];
			charas[1] = startLine;
			charas[2] = (show ? 1 : 0) | (argi == null ? 0 : 2);
			for(int i = 0; i < argiLen; i++)
			{
				charas[3 + i] = argi[i];
			}
			popupScriptBuffer_.AddElement(new object[]{charas, new JInteger(scriptId), tabArgs == null ? string.Empty : tabArgs});
		}

		/**
		 * 実行待ちのスクリプトを実行する（毎フレーム呼ぶ）。画面待ちの間は何もしない
		 */
		public void UpdateScript()
		{
			if(scriptRunning_)
			{
				return;
			}
			if(scriptWait_ != null)
			{
				// 待っている画面が Finish なしで消えた
				if(scriptWaitForm_ != null && FormManager.GetInstance().GetFormIndex(scriptWaitForm_) < 0)
				{
					scriptWait_ = null;
					scriptWaitForm_ = null;
				}
				else
				{
					return;
				}
			}
			while(scriptWait_ == null && popupScriptBuffer_.Size() > 0)
			{
				object[] buf = (object[])popupScriptBuffer_.ElementAt(0);
				popupScriptBuffer_.RemoveElementAt(0);
				int[] charas = (int[])buf[0];
				int scriptId = ((JInteger)buf[1]).IntValue();
				string tabArgs = (string)buf[2];
				int[] argi = null;
				if((charas[2] & 2) != 0)
				{
					argi = new int[charas.Length - 3];
					JSystem.Arraycopy(charas, 3, argi, 0, argi.Length);
				}
				save_.ints[8] = charas[0];
				RunScript(GetDelayScript(scriptId), (charas[2] & 1) != 0, tabArgs.Length == 0 ? null : tabArgs, argi, charas[1]);
			}
		}

		// 画面待ちと実行待ちを捨てる
		public void ResetScriptQueue()
		{
			scriptRunning_ = false;
			scriptWait_ = null;
			scriptWaitForm_ = null;
			popupScriptBuffer_.RemoveAllElements();
		}

		// スクリプトの行を実行する（画面を出したらそこで止まる）
		private void RunScript(int[][] script, bool show, string tabArgs, int[] argi, int startLine)
		{
			scriptRunning_ = true;
			try
			{
				for(int i = startLine; i < script.Length; i++)
				{
					int[] line = script[i];
					SubForm form = null;
					switch(line[0])
					{
					case EventData.SCR_MONEY:// お金 [0,額]
						if(line[1] >= 0)
						{
							AddMoney(line[1]);
							AddReport(0, 5, line[1]);
						}
						else
						{
							SubMoney(-line[1]);
							AddReport(1, 5, -line[1]);
						}
						break;
					case EventData.SCR_EVENT:// イベント [1,ID]（このスクリプトの後）
						ExecEvent(line[1], tabArgs, argi);
						break;
					case EventData.SCR_TALK:// 会話 [2,文字列番号]
						if(show)
						{
							form = SubForm.MakeTalkForm(EventData.stringTable_[line[1]], tabArgs);
							Push(form);
						}
						break;
					case EventData.SCR_NEWS:// ニュース [3,ニュース番号]
						if(show)
						{
							form = SubForm.MakeNews(line[1], tabArgs);
							Push(form);
						}
						break;
					case EventData.SCR_EVTMSG:// イベント絵 [4,文字列番号]
						if(show)
						{
							form = SubForm.MakeEvent(EventData.stringTable_[line[1]], tabArgs);
							Push(form);
						}
						break;
					case EventData.SCR_DELAY:// 遅延 [5,ｽﾃｯﾌﾟ数(,時間)]：続きは後で
						delayEvents_.AddElement(new DelayEvent(GetScriptId(script), i + 1, line[1], line.Length > 2 ? line[2] : -1, save_.ints[8], tabArgs, argi));
						return;
					case EventData.SCR_WAIT:// 待ち [6,ﾌﾚｰﾑ数]
						if(show)
						{
							form = SubForm.MakeWait(line[1]);
							Push(form);
						}
						break;
					case EventData.SCR_FLAG_ON:// ﾌﾗｸﾞ [7,ﾋﾞｯﾄ]
						save_.ints[6] |= line[1];
						break;
					case EventData.SCR_FLAG_OFF:// ﾌﾗｸﾞ [8,ﾋﾞｯﾄ]
						save_.ints[6] &= ~line[1];
						break;
					case EventData.SCR_PARTS:// ﾊﾟｰﾂ入手 [9,ID]
						form = partsData_[line[1]].Find();
						break;
					case EventData.SCR_SPONSOR:// ｽﾎﾟﾝｻｰ発見 [10,ID]
						if(sponsorData_[line[1]].state_ == SponsorData.STATE_UNFINDED)
						{
							form = sponsorData_[line[1]].Find();
						}
						break;
					case EventData.SCR_ITEM:// ｱｲﾃﾑ [11,ID(,個数)]
						{
							ItemData item = itemData_[line[1]];
							if(item.state_ == ItemData.STATE_UNFINDED)
							{
								item.Find();
							}
							if(line.Length > 2)
							{
								item.stock_ += line[2];
							}
						}
						break;
					case EventData.SCR_CAR:// 車種 [12,ID]
						if(carData_[line[1]].state_ == CarData.STATE_UNFINDED)
						{
							carData_[line[1]].ChangeState(CarData.STATE_FINDED);
							AddPopupMessage(0, "新しい車種が追加されました");
						}
						break;
					case EventData.SCR_DRIVE:// 駆動方式 [13,ID]
						if(driveData_[line[1]].state_ == DriveData.STATE_UNFINDED)
						{
							form = driveData_[line[1]].Find();
						}
						break;
					case EventData.SCR_RESEARCH_DATA:// 研究ﾃﾞｰﾀ [14,値]
						AddResearch(line[1]);
						break;
					case EventData.SCR_ENTRY:// ﾚｰｽ [15,ID]
						if(entryData_[line[1]].state_ == EntryData.STATE_UNFINDED)
						{
							entryData_[line[1]].Find();
						}
						break;
					case EventData.SCR_TRAINING:// ﾄﾚｰﾆﾝｸﾞ [16,ID]
						if(trainingData_[line[1]].state_ == TrainingData.STATE_UNFINDED)
						{
							trainingData_[line[1]].Find();
						}
						break;
					case EventData.SCR_INTRODUCTION:// ｽﾎﾟﾝｻｰ紹介 [17]
						if(show)
						{
							Vector list = new Vector();
							for(int j = 0; j < sponsorData_.Length; j++)
							{
								if(sponsorData_[j].Check(SponsorData.FLAG_INTRODUCTION) && sponsorData_[j].state_ == SponsorData.STATE_UNFINDED)
								{
									list.AddElement(new JInteger(j));
								}
							}
							if(list.Size() > 0)
							{
								form = new SubForm(SubForm.TYPE_SPONSOR_INTRODUCTION);
								form.list1_ = IntegerVectorToIntAry(list);
								Push(form);
							}
						}
						break;
					case EventData.SCR_CHARACTER:// ｷｬﾗ登場 [18,ID]
						if(characters_[line[1]].state_ == Character.STATE_UNFINDED)
						{
							characters_[line[1]].Find();
						}
						break;
					case EventData.SCR_SPECIAL:// 特殊 [19,0]規模拡大 [19,1,数]ｽﾎﾟﾝｻｰ枠 [19,2,番号,値]save_.ints
						if(line[1] == 0)
						{
							if(save_.ints[16] < GetRoomLevelMax())
							{
								RoomLevelUp();
							}
						}
						else if(line[1] == 1)
						{
							save_.ints[34] += line[2];
						}
						else if(line[1] == 2)
						{
							save_.ints[line[2]] = line[3];
						}
						break;
					}
					if(form != null)
					{
						// 画面を閉じたら次の行から
						scriptWait_ = new DelayEvent(GetScriptId(script), i + 1, 0, -1, save_.ints[8], tabArgs, argi);
						scriptWaitForm_ = form;
						form.delayEvent_ = scriptWait_;
						return;
					}
				}
			}
			finally
			{
				scriptRunning_ = false;
			}
		}

		// スクリプトの番号（ロード後も同じスクリプトを指す）
		private int GetScriptId(int[][] script)
		{
			for(int kind = SCRIPTID_EVENT; kind <= SCRIPTID_CHARACTER; kind++)
			{
				int[][][] scripts;
				for(int row = 0; (scripts = GetRowScripts(kind, row)) != null; row++)
				{
					for(int field = 0; field < scripts.Length; field++)
					{
						if(scripts[field] == script)
						{
							return kind * 100000 + row * 10 + field;
						}
					}
				}
			}
			// テーブルに無いスクリプト（この起動の間だけ）
			for(int i = 0; i < extraScripts_.Size(); i++)
			{
				if(extraScripts_.ElementAt(i) == script)
				{
					return -2 - i;
				}
			}
			extraScripts_.AddElement(script);
			return -2 - (extraScripts_.Size() - 1);
		}

		// 番号からスクリプトを取り出す（無ければ空）
		public int[][] GetDelayScript(int id)
		{
			if(id <= -2)
			{
				int index = -2 - id;
				return index < extraScripts_.Size() ? (int[][])extraScripts_.ElementAt(index) : EMPTY_SCRIPT;
			}
			if(id < 0)
			{
				return EMPTY_SCRIPT;
			}
			int[][][] scripts = GetRowScripts(id / 100000, id % 100000 / 10);
			if(scripts == null)
			{
				return EMPTY_SCRIPT;
			}
			// 項目が範囲外なら最後のスクリプト
			return scripts[System.Math.Min(id % 10, scripts.Length - 1)];
		}

		// 種類 kind の row 行が持つスクリプト（項目の順）、行が無ければ null
		private int[][][] GetRowScripts(int kind, int row)
		{
			switch(kind)
			{
			case SCRIPTID_EVENT:
				return row < eventData_.Length ? new int[][][]{eventData_[row].execsScript_} : null;
			case SCRIPTID_ENTRY:
				return row < entryData_.Length ? new int[][][]{entryData_[row].findsScript_, entryData_[row].champScriptTrue_, entryData_[row].champScriptFalse_} : null;
			case SCRIPTID_ITEM:
				return row < itemData_.Length ? new int[][][]{itemData_[row].findsScript_, itemData_[row].execsScript_} : null;
			case SCRIPTID_SPONSOR:
				return row < sponsorData_.Length ? new int[][][]{sponsorData_[row].findsScript_, sponsorData_[row].bonusScriptTrue_, sponsorData_[row].bonusScriptFalse_} : null;
			case SCRIPTID_TRAINING:
				return row < trainingData_.Length ? new int[][][]{trainingData_[row].execsScript_} : null;
			case SCRIPTID_CHARACTER:
				return row < characters_.Length ? new int[][][]{characters_[row].employScript_, characters_[row].layoffScript_, characters_[row].findsScript_} : null;
			}
			return null;
		}

		/**
		 * スクリプトを遅らせて実行する
		 * @param wait ｽﾃｯﾌﾟ数（NextStep の回数）
		 */
		public void AddDelayScript(int[][] script, string tabArgs, int[] argi, int wait)
		{
			delayEvents_.AddElement(new DelayEvent(GetScriptId(script), 0, wait, -1, save_.ints[8], tabArgs, argi));
		}

		/**
		 * 遅延イベントを1ｽﾃｯﾌﾟ進め、時が来たものを実行する
		 */
		public void UpdateDelayEvents()
		{
			int hour = GetHour();
			for(int i = 0; i < delayEvents_.Size(); i++)
			{
				DelayEvent delayEvent = (DelayEvent)delayEvents_.ElementAt(i);
				delayEvent.wait_--;
				if(delayEvent.wait_ <= 0 && (delayEvent.hour_ == -1 || delayEvent.hour_ == hour))
				{
					delayEvents_.RemoveElementAt(i);
					i--;
					save_.ints[8] = delayEvent.rideChara_;
					AddScriptBuffer(delayEvent.delayId_, true, delayEvent.args_, delayEvent.argi_, delayEvent.line_);
				}
			}
		}

		/**
		 * 発見チェック：timing 番のグループで未発見のデータの条件を調べ、最初に見つかった1つを発見させる
		 * checkScriptIndex_[timing] は今回の巡回で残っている数（0で次の巡回）
		 * @param timing 1 毎週 2 毎月 3 毎年 4 レースの後 5 ロードの後
		 */
		public bool CheckScript(int timing)
		{
			BaseData[] list = checkScriptData_[timing];
			for(int n = 0; n < list.Length; n++)
			{
				if(checkScriptIndex_[timing] <= 0)
				{
					checkScriptIndex_[timing] = list.Length;
				}
				BaseData data = list[list.Length - checkScriptIndex_[timing]];
				checkScriptIndex_[timing]--;
				if(data.CheckNotFind() && data.CheckTerm())
				{
					return true;
				}
			}
			return false;
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  時間の進行
		//  - - - - - - - - - - - - - - - - - - - -
		// 今の時間(0-23)
		public int GetHour()
		{
			return save_.ints[3] / HOUR_STEPS;
		}

		/**
		 * 時計を1ｽﾃｯﾌﾟ進める（ルームが毎フレーム呼ぶ）：グループの作業、遅延イベント、週の終わりで NextWeek
		 * @return 週が変わった
		 */
		public bool NextStep()
		{
			save_.ints[3]++;
			for(int i = 0; i < groups_.Length; i++)
			{
				UpdateGroupWork(groups_[i]);
			}
			UpdateDelayEvents();
			UpdateScript();
			if(save_.ints[3] >= WEEK_STEPS)
			{
				NextWeek();
				return true;
			}
			return false;
		}

		/**
		 * 1週進める：暦、収支報告の区切り、レース・スポンサー・人材の待ち週、半年毎のスポンサー報酬、発見チェック
		 */
		public void NextWeek()
		{
			save_.ints[3] = 0;
			save_.ints[2]++;
			bool newMonth = false;
			bool newYear = false;
			if(save_.ints[2] >= 4)
			{
				save_.ints[2] = 0;
				save_.ints[1]++;
				newMonth = true;
				if(save_.ints[1] >= 12)
				{
					save_.ints[1] = 0;
					save_.ints[0]++;
					newYear = true;
				}
			}
			if(newMonth)
			{
				ClearReport(0);
			}
			if(newYear)
			{
				ClearReport(1);
			}
			for(int i = 0; i < entryData_.Length; i++)
			{
				EntryData entry = entryData_[i];
				if(entry.appearWeeksWait_ > 0)
				{
					entry.appearWeeksWait_--;
				}
				if(i == save_.ints[23] || i == save_.ints[24])
				{
					entry.progressWeek_++;
				}
			}
			for(int i = 0; i < sponsorData_.Length; i++)
			{
				if(sponsorData_[i].disableWeeks_ > 0)
				{
					sponsorData_[i].disableWeeks_--;
				}
			}
			// 解雇の後は間を置いてからｵﾌｧｰできる
			for(int i = 0; i < characters_.Length; i++)
			{
				Character chara = characters_[i];
				if(chara.layoffWait_ > 0)
				{
					chara.layoffWait_--;
					if(chara.layoffWait_ == 0 && chara.team_ == -1)
					{
						chara.offerWeek_ = 0;
					}
				}
				else if(chara.offerWeek_ >= 0 && chara.team_ == -1)
				{
					chara.offerWeek_++;
				}
			}
			// 体力、月給と契約
			UpdateStaff(newMonth);
			// 半年毎のスポンサー報酬
			if(newMonth && save_.ints[1] % 6 == 0 && sponsors_.Size() > 0)
			{
				// 7月は上半期(0)、1月は下半期(1)の分
				SubForm pay = new SubForm(SubForm.TYPE_SPONSOR_PAY);
				pay.arg1_ = save_.ints[1] == 6 ? 0 : 1;
				Push(pay);
			}
			// 最後の年が終わったらｸﾘｱﾎﾟｲﾝﾄの集計（報酬の画面より先に出る）
			if(newYear && save_.ints[0] == GAME_YEARS)
			{
				Push(new SubForm(SubForm.TYPE_CLEARPOINT));
			}
			CheckScript(1);
			if(newMonth)
			{
				CheckScript(2);
			}
			if(newYear)
			{
				CheckScript(3);
			}
		}

		/**
		 * グループの作業を1ｽﾃｯﾌﾟ進める（開発・研究・改良の進行と完成、REPAIR_INTERVAL 毎の成長と修理）
		 * mecTime_ は1週に速度×200進む（GetEstimateWeek と同じ）。端数は mecLoopCount_
		 */
		private void UpdateGroupWork(Group group)
		{
			if(group.GetMemberNum() == 0)
			{
				return;
			}
			if(group.mecWork_ != Group.MECWORK_NOTHING && group.mecFrame_ == -1)
			{
				// 作業の開始
				if(group.mecWork_ == Group.MECWORK_DEVCAR)
				{
					group.CreateCarDevelopTask();
				}
				else if(group.mecWork_ == Group.MECWORK_DEVPARTS)
				{
					group.CreatePartsDevelopTask();
				}
				group.mecFrame_ = 0;
			}
			int speed = GetWorkSpeed(group);
			if(speed > 0)
			{
				group.mecFrame_++;
				group.mecLoopCount_ += speed * 200;
				group.mecTime_ += group.mecLoopCount_ / WEEK_STEPS;
				group.mecLoopCount_ %= WEEK_STEPS;
				ApplyDevelopTask(group, false);
				if(group.mecTime_ >= group.mecMaxTime_)
				{
					group.mecTime_ = group.mecMaxTime_;
					ApplyDevelopTask(group, true);
					FinishGroupWork(group);
				}
			}
			group.repairWait_--;
			if(group.repairWait_ <= 0)
			{
				group.repairWait_ = Group.REPAIR_INTERVAL;
				group.UpdateExp();
				if(group.mecWork_ == Group.MECWORK_NOTHING)
				{
					StartRepair(group);
				}
				if(group.mecWork_ == Group.MECWORK_REPAIR)
				{
					Car car = group.repair_;
					bool inGarage = SearchGarage(car) != -1;
					if(inGarage)
					{
						car.Repair(group);
					}
					if(!inGarage || car.durability_ >= car.GetStatus(3))
					{
						group.ResetWork();
						group.repair_ = null;
					}
				}
			}
		}

		// 作業の速度（Group.GetPrgTime）、進まない作業は0
		private int GetWorkSpeed(Group group)
		{
			switch(group.mecWork_)
			{
			case Group.MECWORK_DEVCAR:
			case Group.MECWORK_DEVPARTS:
				return group.car_ == null ? 0 : group.GetPrgTime(group.car_.GetData());
			case Group.MECWORK_RESEARCH:
				return group.GetPrgTime(itemData_[group.mecResearch_], true);
			case Group.MECWORK_TUNECAR:
				return group.GetPrgTime(carData_[group.mecCar_]);
			case Group.MECWORK_TUNEPARTS:
				return group.GetPrgTime(partsData_[group.mecParts_]);
			}
			return 0;
		}

		// 時が来た開発ﾀｽｸを車に反映する（all なら残り全部）
		private void ApplyDevelopTask(Group group, bool all)
		{
			for(int i = 0; i < group.developTask_.Size(); i++)
			{
				int[] task = (int[])group.developTask_.ElementAt(i);
				if(!all && task[Group.DTASK_FRAME] > group.mecTime_)
				{
					continue;
				}
				group.developTask_.RemoveElementAt(i);
				i--;
				if(group.car_ == null)
				{
					continue;
				}
				if(group.mecWork_ == Group.MECWORK_DEVCAR)
				{
					group.car_.status_[task[Group.DTASK_TYPE]] += task[Group.DTASK_VALUE];
				}
				else if(group.mecWork_ == Group.MECWORK_DEVPARTS)
				{
					group.car_.parts_[task[Group.DTASK_TYPE]][Car.PARTS_RATIO] += task[Group.DTASK_VALUE];
				}
				if(task[Group.DTASK_BONUS] == 1 && !all)
				{
					Human human = SearchHuman(group.GetMainTalkChara());
					if(human != null)
					{
						human.SetFukidashi(5, 60);
					}
				}
			}
		}

		// 作業の完成（結果の画面を出す）
		private void FinishGroupWork(Group group)
		{
			SubForm form = null;
			switch(group.mecWork_)
			{
			case Group.MECWORK_DEVCAR:
				{
					Car car = group.car_;
					car.ChangeState(Car.STATE_NORMAL);
					car.durability_ = car.GetStatus(3);
					car.GetData().devcnt_++;
					form = new SubForm(SubForm.TYPE_DEVELOPED_MACHINE);
					form.arg1_ = group.id_;
				}
				break;
			case Group.MECWORK_DEVPARTS:
				{
					Car car = group.car_;
					Vector slots = new Vector();
					for(int i = 0; i < car.parts_.Length; i++)
					{
						if(car.parts_[i][Car.PARTS_COMPLETE] == 0 && car.parts_[i][Car.PARTS_ID] != -1)
						{
							car.parts_[i][Car.PARTS_COMPLETE] = 1;
							slots.AddElement(new JInteger(i));
						}
					}
					car.ChangeState(Car.STATE_NORMAL);
					form = new SubForm(SubForm.TYPE_DEVELOPED_PARTS);
					form.arg1_ = group.id_;
					form.list4_ = IntegerVectorToIntAry(slots);
				}
				break;
			case Group.MECWORK_RESEARCH:
				{
					ItemData item = itemData_[group.mecResearch_];
					item.ChangeState(ItemData.STATE_COMPLETE);
					save_.ints[8] = group.GetMainTalkChara();
					ExecuteScript(item.execsScript_, true, item.name_, null, 0);
				}
				break;
			case Group.MECWORK_TUNEPARTS:
				{
					PartsData parts = partsData_[group.mecParts_];
					if(parts.tuneCount_ < parts.tuneMax_)
					{
						int rank = group.GetDevelopRank(parts.rank_, true);
						for(int i = 0; i < parts.performance_.Length && i < parts.tuneBonus_[parts.tuneCount_].Length; i++)
						{
							parts.tuneBonus_[parts.tuneCount_][i] = GetTuneBonus(rank);
						}
						parts.tuneCount_++;
					}
					form = new SubForm(SubForm.TYPE_TUNEUPD_PARTS);
					form.arg1_ = group.id_;
					form.arg2_ = group.mecParts_;
				}
				break;
			case Group.MECWORK_TUNECAR:
				{
					CarData carData = carData_[group.mecCar_];
					carData.tuneBonus_ = GetTuneBonus(group.GetDevelopRank(carData.rank_, true));
					carData.tuneCount_[group.mecCarTune_]++;
					form = new SubForm(SubForm.TYPE_TUNEUPD_MACHINE);
					form.arg1_ = group.id_;
					form.arg2_ = group.mecCar_;
					form.arg3_ = group.mecCarTune_;
				}
				break;
			}
			// 作業に使ったｵｰﾗは終わり
			if(group.driver_ != -1)
			{
				Character driver = characters_[group.driver_];
				if(driver.useAuraType_ >= 1 && driver.useAuraType_ <= 3)
				{
					driver.useAuraType_ = -1;
				}
			}
			group.ResetWork();
			if(form != null)
			{
				save_.ints[8] = group.GetMainTalkChara();
				Push(form);
			}
		}

		// 改良のﾎﾞｰﾅｽ（開発ﾗﾝクが高いほど出やすい）
		private static int GetTuneBonus(int developRank)
		{
			if(Random(100) < developRank * 10)
			{
				return 1 + Random(1 + developRank / 2);
			}
			return 0;
		}

		// 手の空いたグループは修理の要る車を直す
		private void StartRepair(Group group)
		{
			for(int i = 0; i < garage_.Length; i++)
			{
				Car car = garage_[i];
				if(!NeedRepair(car))
				{
					continue;
				}
				bool used = false;
				for(int j = 0; j < groups_.Length; j++)
				{
					if(groups_[j].mecWork_ == Group.MECWORK_REPAIR && groups_[j].repair_ == car)
					{
						used = true;
					}
				}
				if(used)
				{
					continue;
				}
				group.repair_ = car;
				group.SetCar(car);
				group.SetMechanicWork(Group.MECWORK_REPAIR, 0);
				return;
			}
		}

		private void ClearReport(int term)
		{
			for(int i = 0; i < recordReports_[term].Length; i++)
			{
				for(int j = 0; j < recordReports_[term][i].Length; j++)
				{
					recordReports_[term][i][j] = 0;
				}
			}
		}

		/**
		 * 今週レースがあるエントリー（GPを優先）、無ければ -1
		 */
		public int GetRaceEntry()
		{
			int[] running = {save_.ints[24], save_.ints[23]};
			for(int i = 0; i < running.Length; i++)
			{
				if(running[i] == -1)
				{
					continue;
				}
				EntryData entry = entryData_[running[i]];
				if(entry.nextCircuit_ < entry.circuits_.Length && entry.progressWeek_ >= entry.circuits_[entry.nextCircuit_][EntryData.CIRCUIT_OPEN_WEEK])
				{
					return entry.id_;
				}
			}
			return -1;
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  グループとガレージ
		//  - - - - - - - - - - - - - - - - - - - -
		// 開発ランクから基本速度
		public int GetSpeedFromDevelopRank(int rank)
		{
			return DEVELOP_SPEED[Clamp(rank, 0, DEVELOP_SPEED.Length - 1)];
		}

		public int SearchGarage(Car car)
		{
			if(car == null)
			{
				return -1;
			}
			for(int i = 0; i < garage_.Length; i++)
			{
				if(garage_[i] == car)
				{
					return i;
				}
			}
			return -1;
		}

		// キャラの人物
		public Human SearchHuman(int chara)
		{
			for(int i = 0; i < humans_[Human.TYPE_STAFF].Size(); i++)
			{
				Human human = (Human)humans_[Human.TYPE_STAFF].ElementAt(i);
				if(human.characterIndex_ == chara)
				{
					return human;
				}
			}
			return null;
		}

		// 車の人物
		public Human SearchCar(Car car)
		{
			for(int i = 0; i < humans_[Human.TYPE_CAR].Size(); i++)
			{
				Human human = (Human)humans_[Human.TYPE_CAR].ElementAt(i);
				if(human.car_ == car)
				{
					return human;
				}
			}
			return null;
		}

		public int GetCarGroup(Car car)
		{
			return car.GetGroup();
		}

		// 修理が必要な車の数
		public int GetRepairCars()
		{
			int count = 0;
			for(int i = 0; i < garage_.Length; i++)
			{
				if(NeedRepair(garage_[i]))
				{
					count++;
				}
			}
			return count;
		}

		// 走れる状態で耐久が減っている車
		private static bool NeedRepair(Car car)
		{
			return car != null && car.state_ == Car.STATE_NORMAL && car.durability_ < car.GetStatus(3);
		}

		// グループのメカニックの上限
		public int GetMechanicMax()
		{
			return ROOM_MECHANIC[Clamp(save_.ints[16], 0, ROOM_MECHANIC.Length - 1)];
		}

		// その車種を改良中のグループ
		public int GetTuneCarGroup(int carId)
		{
			for(int i = 0; i < groups_.Length; i++)
			{
				if(groups_[i].mecWork_ == Group.MECWORK_TUNECAR && groups_[i].mecCar_ == carId)
				{
					return i;
				}
			}
			return -1;
		}

		// そのﾊﾟｰﾂを改良中のグループ
		public int GetTunePartsGroup(int partsId)
		{
			for(int i = 0; i < groups_.Length; i++)
			{
				if(groups_[i].mecWork_ == Group.MECWORK_TUNEPARTS && groups_[i].mecParts_ == partsId)
				{
					return i;
				}
			}
			return -1;
		}

		/**
		 * 新車の開発を始める
		 * @param slot ガレージの番号
		 * @param group グループ
		 */
		public void StartDevelopCar(int slot, int group, int carId, int driveId)
		{
			Group g = groups_[group];
			CarData carData = carData_[carId];
			Car car = NewTeamCar(carId, driveId);
			// 開発しない性能は設計値
			for(int i = 0; i < car.status_.Length; i++)
			{
				if(!BitUtil.Check(CarData.STATUSFLAG[i], 128))
				{
					car.status_[i] = carData.GetStatus(driveId, i);
				}
			}
			car.ChangeState(Car.STATE_DEVELOP);
			garage_[slot] = car;
			g.SetCar(car);
			g.mecCar_ = carId;
			// 開発ﾀｽｸの間隔(最大90)が4つ以上入る長さ、ｾｰﾌﾞ(short)に収まる長さ
			int time = Clamp(carData.GetBaseSpeed() * 86400 / 432, 40 + 90 * 5, 30000);
			g.SetMechanicWork(Group.MECWORK_DEVCAR, time);
		}

		// チームの新しい車（ﾊﾟｰﾂ枠は空、チームカラー）
		private Car NewTeamCar(int carId, int driveId)
		{
			Car car = new Car(0, save_.ints[4]++, carId, driveId);
			car.parts_ = JTool.MakeArray<int[][]>(CAR_PARTS_SLOT, Car.PARTS_END);
			for(int i = 0; i < car.parts_.Length; i++)
			{
				car.parts_[i][Car.PARTS_ID] = -1;
			}
			car.color_ = teamData_[0].color_;
			return car;
		}

		/**
		 * ﾊﾟｰﾂの組み込みを始める
		 * @param slot ガレージの番号
		 * @param group グループ
		 */
		public void StartDevelopParts(int slot, int group)
		{
			Group g = groups_[group];
			Car car = garage_[slot];
			int time = 0;
			int count = 0;
			for(int i = 0; i < car.parts_.Length; i++)
			{
				if(car.parts_[i][Car.PARTS_COMPLETE] == 0 && car.parts_[i][Car.PARTS_ID] != -1)
				{
					time += partsData_[car.parts_[i][Car.PARTS_ID]].GetBaseSpeed() * 86400 / 432 / 4;
					count++;
				}
			}
			time = Clamp(time, 40 + (Group.REPAIR_INTERVAL + 10) * ClampMin(count, 1), 30000);
			car.ChangeState(Car.STATE_PARTS);
			g.SetCar(car);
			g.SetMechanicWork(Group.MECWORK_DEVPARTS, time);
		}

		// ガレージから車を除く
		public void RemoveGarageCar(int slot)
		{
			Car car = garage_[slot];
			if(car == null)
			{
				return;
			}
			for(int i = 0; i < groups_.Length; i++)
			{
				Group group = groups_[i];
				if(group.repair_ == car)
				{
					group.repair_ = null;
					if(group.mecWork_ == Group.MECWORK_REPAIR)
					{
						group.ResetWork();
					}
				}
				if(group.car_ == car)
				{
					group.SetCar(null);
				}
			}
			Human human = SearchCar(car);
			if(human != null)
			{
				RemoveHuman(human);
			}
			garage_[slot] = null;
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  スポンサー
		//  - - - - - - - - - - - - - - - - - - - -
		public void SponsorContract(SponsorData sponsor)
		{
			sponsor.ChangeState(SponsorData.STATE_CONTRACT);
			sponsor.month_ = 0;
			sponsor.attention_ = 0;
			sponsor.satisfaction_ = 0;
			sponsor.bonusGet_ = false;
			for(int i = 0; i < sponsors_.Size(); i++)
			{
				if(((JInteger)sponsors_.ElementAt(i)).IntValue() == sponsor.id_)
				{
					return;
				}
			}
			sponsors_.AddElement(new JInteger(sponsor.id_));
		}

		// 契約解除（半年は再契約できない）
		public void SponsorCancel(SponsorData sponsor)
		{
			for(int i = sponsors_.Size() - 1; i >= 0; i--)
			{
				if(((JInteger)sponsors_.ElementAt(i)).IntValue() == sponsor.id_)
				{
					sponsors_.RemoveElementAt(i);
				}
			}
			sponsor.ChangeState(SponsorData.STATE_FINDED);
			sponsor.disableWeeks_ = 24;
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  規模
		//  - - - - - - - - - - - - - - - - - - - -
		public int GetRoomLevelMax()
		{
			return ROOM_GROUPS.Length - 1;
		}

		// 規模を1つ上げる（グループとガレージを増やす）
		public void RoomLevelUp()
		{
			int level = ClampMax(save_.ints[16] + 1, GetRoomLevelMax());
			save_.ints[16] = level;
			if(groups_.Length < ROOM_GROUPS[level])
			{
				Group[] groups = new Group[ROOM_GROUPS[level]];
				JSystem.Arraycopy(groups_, 0, groups, 0, groups_.Length);
				for(int i = groups_.Length; i < groups.Length; i++)
				{
					groups[i] = new Group(i);
				}
				groups_ = groups;
			}
			if(garage_.Length < ROOM_GARAGE[level])
			{
				Car[] garage = new Car[ROOM_GARAGE[level]];
				JSystem.Arraycopy(garage_, 0, garage, 0, garage_.Length);
				garage_ = garage;
			}
		}

		//  - - - - - - - - - - - - - - - - - - - -
		//	  ルームのオブジェクト
		//  - - - - - - - - - - - - - - - - - - - -
		/**
		 * グループの人物と車をルームに合わせ直す
		 */
		public void ResetRoomObjects(int group)
		{
			if(group < 0 || group >= groups_.Length)
			{
				return;
			}
			// いなくなったキャラと車
			for(int i = allHumans_.Size() - 1; i >= 0; i--)
			{
				Human human = (Human)allHumans_.ElementAt(i);
				if(human.type_ == Human.TYPE_STAFF && characters_[human.characterIndex_].GetGroup() == -1)
				{
					RemoveHuman(human);
				}
				else if(human.type_ == Human.TYPE_CAR && SearchGarage(human.car_) == -1)
				{
					RemoveHuman(human);
				}
			}
			Group g = groups_[group];
			int n = 0;
			if(g.driver_ != -1)
			{
				PlaceHuman(g.driver_, group, n++);
			}
			for(int i = 0; i < g.mechanic_.Size(); i++)
			{
				PlaceHuman(((JInteger)g.mechanic_.ElementAt(i)).IntValue(), group, n++);
			}
			// ガレージの車（グループの車はグループの場所）
			Car groupCar = g.repair_ != null ? g.repair_ : g.car_;
			for(int i = 0; i < garage_.Length; i++)
			{
				Car car = garage_[i];
				if(car == null)
				{
					continue;
				}
				Human human = SearchCar(car);
				if(human == null)
				{
					human = new Human(Human.TYPE_CAR, 1000 + car.base_);
					human.car_ = car;
					human.x_ = 40 + 60 * i;
					human.y_ = 60;
					AddHuman(human);
				}
				human.color_ = car.color_;
				if(car == groupCar)
				{
					human.x_ = 70 + 110 * group;
					human.y_ = 110;
				}
			}
		}

		private void PlaceHuman(int chara, int group, int n)
		{
			Human human = SearchHuman(chara);
			if(human == null)
			{
				human = new Human(Human.TYPE_STAFF, chara);
				AddHuman(human);
			}
			human.x_ = 40 + 110 * group + 20 * n;
			human.y_ = 150;
		}

		private void AddHuman(Human human)
		{
			allHumans_.AddElement(human);
			humans_[human.type_].AddElement(human);
		}

		private void RemoveHuman(Human human)
		{
			for(int i = allHumans_.Size() - 1; i >= 0; i--)
			{
				if(allHumans_.ElementAt(i) == human)
				{
					allHumans_.RemoveElementAt(i);
				}
			}
			Vector list = humans_[human.type_];
			for(int i = list.Size() - 1; i >= 0; i--)
			{
				if(list.ElementAt(i) == human)
				{
					list.RemoveElementAt(i);
				}
			}
		}

		// 修理完了のｴﾌｪｸﾄ
		public void AddEffectRepair(int x, int y, int kind)
		{
			objects_.AddElement(new int[]{kind, x, y, 0, -1});
		}

		// 破壊の煙
		public void AddEffectDestructSmoke(int x, int y)
		{
			objects_.AddElement(new int[]{EFFECT_DESTRUCT_SMOKE, x, y, 0, -1});
		}
	}
}
