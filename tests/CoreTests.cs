using data;
using form;
using game;
using java.io;
using kairo.common.cfg;
using main;
using Xunit;

namespace Program.Tests
{
	public class CoreTests
	{
		// Opens the main menu's row (0 ﾚｰｽ … 4 ｼｽﾃﾑ) and returns the screen it opens.
		private static void OpenMainMenu(GameDriver d, int row)
		{
			d.ToRoom();
			d.Key("SOFT2", 5);
			Assert.Equal(2, d.Type);
			for (int i = 0; i < row; i++)
			{
				d.Key("DOWN");
			}
			d.Key("SELECT", 5);
		}

		[Fact]
		public void StartShowsTheTitleAndItsSaveMenu()
		{
			GameDriver d = GameDriver.Start();
			Assert.Contains("データを選んでください", d.Screen());
			d.Key("SELECT");
			string s = d.Screen();
			Assert.Contains("続きから", s);
			Assert.Contains("最初から", s);
			Assert.Contains("削除する", s);
		}

		[Fact]
		public void NewGameReachesTheRoomWhereWeeksAndMonthsPass()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			Assert.Contains("1年目 1月", d.Screen());
			for (int i = 0; i < 60 && d.Data.save_.ints[1] == 0; i++)
			{
				d.Wait(10);
				d.ToRoom();
			}
			Assert.Contains("1年目 2月 第1週", d.Screen());
		}

		[Fact]
		public void MainMenuEntriesOpenTheirScreens()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			// ﾚｰｽ with no car: its talk (event 221) and the garage instead of the entry
			int[] expected = {54, 54, 45, 6, 4};
			for (int row = 0; row < expected.Length; row++)
			{
				OpenMainMenu(d, row);
				d.ReadTalks();
				Assert.Equal(expected[row], d.Type);
				Assert.True(row > 0 || d.Data.CheckAlreadyEvent(221));
				d.Key("SOFT2", 5);
				d.ToRoom();
			}
		}

		[Fact]
		public void SavedGameComesBackAfterARestart()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			d.Data.AddMoney(1234);
			d.Data.save_.ints[2] = 3;
			OpenMainMenu(d, 4);
			d.Key("SELECT", 5);
			Assert.Contains("ゲームセーブ完了", d.Screen());
			long money = d.Data.save_.lngs[0];

			d = GameDriver.Restart();
			Assert.Contains("1年目 1月 第4週", d.Screen());
			d.Data.save_.lngs[0] = 0;
			d.Key("SELECT");
			d.Key("SELECT");
			d.ToRoom();
			Assert.Equal(money, d.Data.save_.lngs[0]);
			Assert.Contains("1年目 1月 第4週", d.Screen());
		}

		[Fact]
		public void ContinueOnAnEmptyOrDeletedSlotIsRefused()
		{
			GameDriver d = GameDriver.Start();
			d.Key("SELECT");
			d.Key("SELECT", 3);
			Assert.Contains("セーブデータがありません", d.Screen());
			d.Key("SELECT");

			d.NewGame();
			OpenMainMenu(d, 4);
			d.Key("SELECT", 5);
			d = GameDriver.Restart();
			d.Key("SELECT");
			d.Key("DOWN");
			d.Key("DOWN");
			d.Key("SELECT");
			Assert.Contains("消えてしまいます", d.Screen());
			d.Key("LEFT");
			d.Key("SELECT", 3);
			Assert.Contains("データ1を削除しました", d.Screen());
			d.Key("SELECT");
			Assert.Contains("データなし", d.Screen());
			d.Key("SELECT");
			d.Key("SELECT", 3);
			Assert.Contains("セーブデータがありません", d.Screen());
		}

		[Fact]
		public void ConfigChangeSurvivesARestart()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			int bgm = d.Data.sysSave_.ints[0];
			OpenMainMenu(d, 4);
			d.Key("DOWN");
			d.Key("SELECT", 5);
			Assert.Equal(9, d.Type);
			d.Key("DOWN");
			d.Key("DOWN");
			d.Key("LEFT");
			d.Key("SOFT2", 5);
			Assert.Equal(bgm - 1, d.Data.sysSave_.ints[0]);
			d = GameDriver.Restart();
			Assert.Equal(bgm - 1, d.Data.sysSave_.ints[0]);
		}

		[Fact]
		public void SystemMenuManualQuitTitleAndTrialNotice()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			OpenMainMenu(d, 4);
			d.Key("DOWN");
			d.Key("DOWN");
			d.Key("SELECT", 5);
			Assert.Equal(10, d.Type);
			Assert.Contains("遊び方 1/", d.Screen());
			d.Key("RIGHT", 3);
			Assert.Contains("遊び方 2/", d.Screen());
			d.Key("SELECT", 3);
			Assert.IsType<RoomForm>(d.Top);

			OpenMainMenu(d, 4);
			for (int i = 0; i < 3; i++)
			{
				d.Key("DOWN");
			}
			d.Key("SELECT", 15);
			Assert.True(Config.TRIAL_VERSION);
			Assert.IsNotType<RankForm>(d.Top);
			Assert.Contains("ハイスコアは正式版でご利用頂けます!!", d.Flat());
			d.ToRoom();
			OpenMainMenu(d, 4);
			for (int i = 0; i < 5; i++)
			{
				d.Key("DOWN");
			}
			d.Key("SELECT", 3);
			Assert.IsType<TitleForm>(d.Top);
		}

		[Fact]
		public void QuitAfterItsConfirmationEndsTheGame()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			OpenMainMenu(d, 4);
			for (int i = 0; i < 4; i++)
			{
				d.Key("DOWN");
			}
			d.Key("SELECT", 3);
			Assert.Contains("ゲームを終了します", d.Screen());
			d.Key("SELECT", 3);
			Assert.Equal(4, d.Type);
			d.Key("SELECT", 3);
			kairo.unity.ui.Canvas.GetInstance().PressKey(kairo.unity.ui.Canvas.KEY_LEFT);
			Assert.True(d.game_.Frame());
			kairo.unity.ui.Canvas.GetInstance().PressKey(kairo.unity.ui.Canvas.KEY_SELECT);
			Assert.True(d.game_.Frame());
			Assert.False(d.game_.Frame());
		}

		[Fact]
		public void NewGameResetsTheTablesAndBuildsTheCheckScripts()
		{
			GameDriver d = GameDriver.Start();
			AppData a = d.Data;
			a.NewGame();
			a.driveData_[2].ChangeState(DriveData.STATE_FINDED);
			a.save_.lngs[0] = 1;
			a.NewGame();
			Assert.Equal(DriveData.STATE_UNFINDED, a.driveData_[2].state_);
			Assert.Equal(DriveData.STATE_FINDED, a.driveData_[0].state_);
			Assert.Equal(AppData.defSaveL_[0], a.save_.lngs[0]);
			int grouped = 0;
			for (int i = 1; i < 6; i++)
			{
				Assert.Equal(a.checkScriptData_[i].Length, a.checkScriptIndex_[i]);
				grouped += a.checkScriptData_[i].Length;
			}
			Assert.True(grouped > 0);
			Assert.Empty(a.checkScriptData_[0]);
		}

		[Fact]
		public void EventShowsItsTextWithArgumentsInTheTalk()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			Assert.False(d.Data.CheckAlreadyEvent(116));
			d.Data.ExecEvent(116, "3");
			d.Wait(15);
			Assert.Equal(0, d.Type);
			Assert.Contains("契約できそうなｽﾎﾟﾝｻｰが3社あります", d.Flat());
			Assert.True(d.Data.CheckAlreadyEvent(116));
		}

		[Fact]
		public void ScriptTermsDecideAndAFindShowsTheGetItemScreen()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			AppData a = d.Data;
			int[][] term = {new int[]{EventData.TERM_MONEY, (int)a.save_.lngs[0] + 1}, new int[]{EventData.TERM_YEAR, 0}};
			Assert.False(a.CheckTermScript(term));
			a.AddMoney(1);
			Assert.True(a.CheckTermScript(term));
			Assert.True(a.CheckTermScript(new int[0][]));

			a.ExecuteScript(new int[][]{new int[]{EventData.SCR_DRIVE, 2}}, true, null, null, 0);
			d.Wait(2);
			Assert.Equal(53, d.Type);
			Assert.Equal(new int[]{1, 2}, ((SubForm)d.Top).list1_);
			Assert.Equal(DriveData.STATE_FINDED, a.driveData_[2].state_);
		}

		[Fact]
		public void DelayedEventRunsWhenItsTimeComes()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			AppData a = d.Data;
			int row = EventData.Search(a.eventData_, 116);
			a.AddDelayScript(a.eventData_[row].execsScript_, "5", null, 40);
			d.Wait(1);
			Assert.IsType<RoomForm>(d.Top);
			d.Wait(30);
			Assert.Equal(0, d.Type);
			Assert.Contains("契約できそうなｽﾎﾟﾝｻｰが5社あります", d.Flat());
		}

		[Fact]
		public void DelayEventComesBackFromItsSaveBytes()
		{
			DelayEvent e = new DelayEvent(7, 3, 12, -1, 5, "ドライバー\t二人", new int[]{4, -9});
			ByteArrayOutputStream os = new ByteArrayOutputStream();
			e.Serialize(os);
			DelayEvent back = new DelayEvent();
			back.Deserialize(new ByteArrayInputStream(os.ToByteArray()));
			Assert.Equal(new object[]{7, 3, 12, -1, 5, "ドライバー\t二人"}, new object[]{back.delayId_, back.line_, back.wait_, back.hour_, back.rideChara_, back.args_});
			Assert.Equal(new int[]{4, -9}, back.argi_);
		}
	}
}
