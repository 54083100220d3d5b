using data;
using form;
using kairo.unity.ui;
using main;
using Xunit;

namespace Program.Tests
{
	// Issue 7: sponsors, their half-year pay, the balance sheet, the team information,
	// the end of the game (clear points, high scores, a new game carrying a car over).
	public class MoneyTests
	{
		private const int MARUICHI = 0, SMILE = 1, FUTURE = 3, CLEAN = 4;

		// Taps the last drawn text that reads s, then reads the talks that follow.
		private static void TapText(GameDriver d, string s)
		{
			d.TapText(s);
			Read(d);
		}

		private static void Key(GameDriver d, string key)
		{
			d.Key(key);
			Read(d);
		}

		// Events run on the next frame, over the screen that started them.
		private static void Read(GameDriver d)
		{
			d.Wait(2);
			d.ReadTalks();
		}

		// From the room: the main menu, 本部, then an item.
		private static void Office(GameDriver d, string item)
		{
			d.Key("SELECT");
			TapText(d, "本部");
			TapText(d, item);
		}

		// The room's clock to the last step of a week, so that the next frame ends it.
		private static void EndOfWeek(GameDriver d, int year, int month, int week)
		{
			d.Data.save_.ints[0] = year;
			d.Data.save_.ints[1] = month;
			d.Data.save_.ints[2] = week;
			d.Data.save_.ints[3] = AppData.WEEK_STEPS - 1;
			d.Wait(1);
			Read(d);
		}

		// SELECT until the screen of this type closes (the pay counts up before it takes it).
		private static void SelectThrough(GameDriver d, int type)
		{
			for (int i = 0; i < 100 && d.Type == type; i++)
			{
				d.Wait(4);
				d.Key("SELECT");
			}
			Assert.NotEqual(type, d.Type);
		}

		private static GameDriver NewGame()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			return d;
		}

		[Fact]
		public void SignTwoSponsorsAndCancelOne()
		{
			GameDriver d = NewGame();
			AppData ad = d.Data;
			// 3週目に本部のｽﾎﾟﾝｻｰが開く
			for (int i = 0; i < 60 && (ad.save_.ints[6] & 2) == 0; i++)
			{
				d.Wait(10);
				d.ReadTalks();
			}
			d.ToRoom();
			Office(d, "ｽﾎﾟﾝｻｰ");
			Assert.Equal(SubForm.TYPE_SPONSOR_SPACE, d.Type);
			Assert.Contains("契約 1社", d.Screen());
			Key(d, "DOWN");
			Key(d, "SELECT");
			Assert.Contains("ｽﾎﾟﾝｻｰ候補 1/2", d.Screen());
			Assert.Contains("ﾏﾙｲﾁ食品", d.Screen());
			d.Key("SELECT");
			Assert.Contains("ｽﾎﾟﾝｻｰ契約を結びます", d.Screen());
			Key(d, "SELECT");
			Key(d, "SELECT");
			Assert.Contains("ｽﾏｲﾙ銀行", d.Screen());
			d.Key("SELECT");
			Key(d, "SELECT");
			Assert.Equal(SubForm.TYPE_SPONSOR_SPACE, d.Type);
			Assert.Contains("契約 3社", d.Screen());
			Assert.Contains("160万", d.Screen());
			Assert.Equal(SponsorData.STATE_CONTRACT, ad.sponsorData_[SMILE].state_);

			Key(d, "UP");
			Key(d, "SELECT");
			Assert.Contains("現在のｽﾎﾟﾝｻｰ 1/3", d.Screen());
			Assert.Contains("ｸﾘｰﾝｻｰﾋﾞｽ", d.Screen());
			d.Key("SELECT");
			Key(d, "SELECT");
			Assert.Contains("契約 2社", d.Screen());
			Assert.Equal(2, ad.sponsors_.Size());
			// 半年は候補に戻らない
			Assert.Equal(SponsorData.STATE_FINDED, ad.sponsorData_[CLEAN].state_);
			Assert.False(ad.sponsorData_[CLEAN].CheckEnable());
		}

		[Fact]
		public void AContractPastTheLimitIsRefused()
		{
			GameDriver d = NewGame();
			d.Data.save_.ints[6] |= 2;
			d.Data.save_.ints[34] = 1;
			Office(d, "ｽﾎﾟﾝｻｰ");
			Key(d, "DOWN");
			Key(d, "SELECT");
			d.Key("SELECT");
			d.Wait(40);
			Assert.Contains("今は1社までしか契約できません", d.Flat());
			d.ReadTalks();
			Assert.Equal(SubForm.TYPE_SPONSOR_CONTRACT, d.Type);
			Assert.Equal(1, d.Data.sponsors_.Size());
		}

		[Fact]
		public void AnIntroductionFindsANewSponsor()
		{
			GameDriver d = NewGame();
			d.Data.save_.ints[6] |= 2;
			d.Data.ExecEvent(5);
			Read(d);
			Assert.Equal(SubForm.TYPE_SPONSOR_INTRODUCTION, d.Type);
			Assert.Contains("ﾌｭｰﾁｬｰ技研", d.Screen());
			d.Key("SELECT");
			d.Key("SELECT");
			d.Wait(30);
			Assert.Contains("ﾌｭｰﾁｬｰ技研開発部からｽﾎﾟﾝｻｰの話が来ています", d.Flat());
			Read(d);
			Assert.Equal(SubForm.TYPE_GETITEM, d.Type);
			Assert.Contains("がスポンサー候補になりました", d.Screen());
			Assert.Equal(SponsorData.STATE_FINDED, d.Data.sponsorData_[FUTURE].state_);
			d.ToRoom();
			Office(d, "ｽﾎﾟﾝｻｰ");
			Key(d, "DOWN");
			Key(d, "SELECT");
			Assert.Contains("ｽﾎﾟﾝｻｰ候補 1/3", d.Screen());
			d.Key("LEFT");
			Assert.Contains("ﾌｭｰﾁｬｰ技研", d.Screen());
		}

		[Fact]
		public void HalfYearPayWithItsBonus()
		{
			GameDriver d = NewGame();
			AppData ad = d.Data;
			SponsorData clean = ad.sponsorData_[CLEAN];
			clean.attention_ = clean.GetMaxSatisfaction();
			long money = ad.save_.lngs[0];

			EndOfWeek(d, 0, 5, 3);
			Assert.Equal(SubForm.TYPE_SPONSOR_PAY, d.Type);
			d.Wait(40);
			Assert.Contains("ｽﾎﾟﾝｻｰ料  上半期", d.Screen());
			Assert.Contains("受け取る", d.Screen());
			SelectThrough(d, SubForm.TYPE_SPONSOR_PAY);
			// 基本料 30 + ﾎﾞｰﾅｽ 30×120/80 (10万単位)
			Assert.Equal(money + 70, ad.save_.lngs[0]);
			Assert.Equal(70, ad.recordReports_[0][0][1]);
			Assert.Equal(70, ad.recordReports_[1][0][1]);
			Assert.Equal(clean.GetMaxSatisfaction(), clean.satisfaction_);
			Assert.Equal(0, clean.attention_);
			Assert.True(clean.bonusGet_);

			// ﾎﾞｰﾅｽのスクリプトは20ｽﾃｯﾌﾟ後
			Assert.Equal(1, ad.delayEvents_.Size());
			d.Wait(30);
			Assert.Contains("ｸﾘｰﾝｻｰﾋﾞｽからﾎﾞｰﾅｽが届きました!", d.Flat());
			d.ReadTalks();
			Assert.Equal(money + 170, ad.save_.lngs[0]);
			Assert.Equal(100, ad.recordReports_[0][0][5]);

			// 年明けは下半期、満足したｽﾎﾟﾝｻｰのﾎﾞｰﾅｽは一度だけ
			d.ToRoom();
			EndOfWeek(d, 0, 11, 3);
			d.Wait(2);
			Assert.Contains("下半期", d.Screen());
			SelectThrough(d, SubForm.TYPE_SPONSOR_PAY);
			Assert.Equal(0, ad.delayEvents_.Size());
		}

		[Fact]
		public void TheBalanceSheetKeepsTheMonthAndTheYear()
		{
			GameDriver d = NewGame();
			AppData ad = d.Data;
			ad.AddReport(0, 1, 130);
			ad.AddReport(1, 4, 300);
			EndOfWeek(d, 0, 3, 3);
			ad.AddReport(1, 4, 50);
			Office(d, "収支情報");
			Assert.Equal(SubForm.TYPE_REPORT, d.Type);
			Assert.Contains("収支報告(月間) 1/2", d.Screen());
			Assert.DoesNotContain("130万", d.Screen());
			Assert.Contains("50万", d.Screen());
			d.Key("RIGHT");
			Assert.Contains("収支報告(年間) 2/2", d.Screen());
			Assert.Contains("130万", d.Screen());
			Assert.Contains("350万", d.Screen());
		}

		[Fact]
		public void TheTeamInformation()
		{
			GameDriver d = NewGame();
			Office(d, "ﾁｰﾑ情報");
			Assert.Equal(SubForm.TYPE_TEAMINFO, d.Type);
			string s = d.Screen();
			Assert.Contains("ﾁｰﾑ情報 1/2", s);
			Assert.Contains("ﾋﾞｷﾞﾅｰｽﾞｶｯﾌﾟ", s);
			Assert.Contains("0人", s);
			Assert.Contains("0戦0勝", s);
			Assert.Contains("4種", s);
			d.Key("RIGHT");
			Assert.Contains("手に入れた車種の一覧", d.Screen());
		}

		[Fact]
		public void TheLastYearEndsWithTheClearPointTally()
		{
			GameDriver d = NewGame();
			AppData ad = d.Data;
			// 最後の年の前に集計はない
			EndOfWeek(d, 0, 11, 3);
			Assert.Equal(SubForm.TYPE_SPONSOR_PAY, d.Type);
			SelectThrough(d, SubForm.TYPE_SPONSOR_PAY);
			d.ToRoom();

			ad.groups_[0].Emproy(ad.characters_[4]);
			Assert.Equal(0, ad.sysSave_.ints[11]);
			ad.save_.lngs[0] = 10000;
			ad.save_.ints[22] = 100;
			ad.save_.ints[50] = 1000;
			ad.entryData_[0].highRank_ = 0;
			ad.entryData_[2].highRank_ = 0;
			for (int i = 0; i < ad.carData_.Length; i++)
			{
				ad.carData_[i].state_ = i == 2 ? CarData.STATE_FINDED : CarData.STATE_UNFINDED;
			}
			for (int i = 0; i < ad.partsData_.Length; i++)
			{
				ad.partsData_[i].state_ = i == 1 ? PartsData.STATE_POSSESS : PartsData.STATE_UNFINDED;
			}
			EndOfWeek(d, AppData.GAME_YEARS - 1, 11, 3);
			Assert.Equal(SubForm.TYPE_CLEARPOINT, d.Type);
			Assert.Contains("ｸﾘｱﾎﾟｲﾝﾄ 1/2", d.Screen());
			Assert.Contains("最終資金  10,000万", d.Screen());
			d.Key("SELECT");
			// 資金3000 研究3000 優勝ﾚｰｽ2000 優勝GP15000
			Assert.Contains("小計 23,000P", d.Screen());
			d.Key("SELECT");
			Assert.Contains("ｸﾘｱﾎﾟｲﾝﾄ 2/2", d.Screen());
			d.Key("SELECT");
			// 車種2500 ﾊﾟｰﾂ1300 ｽﾎﾟﾝｻｰ候補2社1900 累計宣伝2000
			Assert.Contains("合計 30,700P !!", d.Screen());
			d.Key("SELECT");
			Assert.Equal(SubForm.TYPE_SPONSOR_PAY, d.Type);
			SelectThrough(d, SubForm.TYPE_SPONSOR_PAY);

			d = GameDriver.Restart();
			ad = d.Data;
			Assert.Equal(30700, ad.sysSave_.lngs[0]);
			Assert.Equal(10000, ad.sysSave_.lngs[1]);
			Assert.Equal("ﾏｲﾁｰﾑ", ad.sysSave_.strs[0]);
			Assert.Equal(1, ad.takeCars_[2][0]);
			Assert.Equal(1, ad.takeParts_[1][0]);
			// ｸﾘｱ済み、ﾁｰﾑの仲間は次のﾁｰﾑ候補
			Assert.Equal(1, ad.sysSave_.ints[11]);
			Assert.Equal(1, ad.sysSave_.bins[0][4]);
			Assert.Equal(0, ad.sysSave_.bins[0][5]);
		}

		[Fact]
		public void ANewGameCarriesACarOver()
		{
			GameDriver d = GameDriver.Start();
			d.Data.sysSave_.bins[1][2] = 1;
			d.Data.sysSave_.bins[2][1] = 1;
			d.Data.SaveSystem();
			d = GameDriver.Restart();
			d.Key("SELECT");
			d.Key("DOWN");
			d.Key("SELECT");
			d.Key("LEFT");
			d.Key("SELECT");
			d.Wait(3);
			Assert.Equal(SubForm.TYPE_MAKE_TEAM, d.Type);
			Assert.Contains("ﾗﾘｰｶｰ", d.Screen());
			Assert.Contains("ﾊｲｸﾞﾘｯﾌﾟﾀｲﾔ", d.Screen());
			// 戻ると始まらない
			d.Key("SOFT2");
			d.Wait(1);
			Assert.IsType<TitleForm>(d.Top);

			d.Key("SELECT");
			d.Key("DOWN");
			d.Key("SELECT");
			d.Key("LEFT");
			d.Key("SELECT");
			d.Wait(3);
			d.Key("SELECT");
			Assert.Equal(SubForm.TYPE_TAKECARS, d.Type);
			Assert.Contains("引き継ぐ車種の選択 1/1", d.Screen());
			// 再起動の後も車種の設計値と開発費
			Assert.Contains("1,200万", d.Screen());
			d.Key("SELECT");
			d.Key("DOWN");
			d.Key("SELECT");
			Assert.Equal(SubForm.TYPE_TAKEPARTS, d.Type);
			d.Key("SOFT1");
			d.Wait(1);
			Assert.Contains("なし", d.Screen());
			d.Key("DOWN");
			d.Key("SELECT");
			d.ToRoom();
			AppData ad = d.Data;
			Assert.Equal(2, ad.garage_[0].base_);
			Assert.Equal(ad.garage_[0].GetStatus(3), ad.garage_[0].durability_);
			Assert.Equal(CarData.STATE_FINDED, ad.carData_[2].state_);
			Assert.Equal(PartsData.STATE_UNFINDED, ad.partsData_[1].state_);
			Assert.Contains("ガレージ 1/2", d.Screen());
		}

		[Fact]
		public void TheHighScoresKeepTheBestAndShowBehindTheTrialCheck()
		{
			GameDriver d = NewGame();
			AppData ad = d.Data;
			ad.sysSave_.lngs[0] = 50000;
			ad.sysSave_.strs[0] = "前のﾁｰﾑ";
			ad.save_.lngs[0] = 4000;
			ad.SetClearPoint(20000);
			Assert.Equal(50000, ad.sysSave_.lngs[0]);
			Assert.Equal(4000, ad.sysSave_.lngs[1]);

			// ｼｽﾃﾑﾒﾆｭｰのﾊｲｽｺｱは体験版のお知らせ
			d.Key("SELECT");
			TapText(d, "ｼｽﾃﾑ");
			d.TapText("ハイスコア");
			d.Wait(30);
			Assert.Contains("ハイスコアは正式版でご利用頂けます!!", d.Flat());
			d.ToRoom();

			d.Top.Push(new RankForm());
			d.Wait(2);
			Assert.IsType<RankForm>(d.Top);
			string s = d.Screen();
			Assert.Contains("ハイスコア 1/2", s);
			Assert.Contains("最高クリアポイント", s);
			Assert.Contains("前のﾁｰﾑ", s);
			Assert.Contains("50,000P", s);
			d.Key("RIGHT");
			s = d.Screen();
			Assert.Contains("ハイスコア 2/2", s);
			Assert.Contains("最高利益合計", s);
			Assert.Contains("ﾏｲﾁｰﾑ", s);
			Assert.Contains("4,000万円", s);
			d.Key("SOFT2");
			Assert.IsType<RoomForm>(d.Top);
		}
	}
}
