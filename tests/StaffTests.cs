using data;
using form;
using kairo.unity.ui;
using main;
using Xunit;

namespace Program.Tests
{
	// Issue 5: hiring, the member screens, training, level up, dismissal, contracts and staff growth.
	public class StaffTests
	{
		// Characters of res/character.txt
		private const int HAYAMI = 1, KAZAMA = 2, KUDOU = 5, SUZUKI = 6, TETSUYAMA = 7;

		// Taps the last drawn text that reads s (the topmost screen draws last).
		private static void TapText(GameDriver d, string s)
		{
			d.TapText(s);
			d.Wait(3);
			Read(d);
		}

		// Reads the talks shown over the screen (events run on the next frame).
		private static void Read(GameDriver d)
		{
			d.Wait(2);
			for (int i = 0; i < 40 && d.Type == SubForm.TYPE_TALK; i++)
			{
				d.Key("SELECT", 3);
			}
		}

		// A key, then the talks it brings.
		private static void Press(GameDriver d, string key)
		{
			d.Key(key, 3);
			Read(d);
		}

		// Reads talks and result screens (a press counts once they have opened) until the room stays on top.
		private static void Room(GameDriver d)
		{
			for (int i = 0; i < 60; i++)
			{
				d.Wait(2);
				if (d.Top is RoomForm)
				{
					return;
				}
				int type = d.Type;
				Assert.True(type == SubForm.TYPE_TALK || type == SubForm.TYPE_DIALOG || type == SubForm.TYPE_GETITEM || type == SubForm.TYPE_SPONSOR_INTRODUCTION, type + ":\n" + d.Screen());
				d.Wait(18);
				d.Key("SELECT");
			}
			Assert.True(d.Top is RoomForm, d.Type + ":\n" + d.Screen());
		}

		// From the room: the main menu's row, then the submenu's item.
		private static void Menu(GameDriver d, string row, string item)
		{
			Room(d);
			d.Key("SOFT2", 5);
			TapText(d, row);
			TapText(d, item);
		}

		// The room after a new game, with mechanics open to hire (event 4 has run) when asked.
		private static GameDriver NewGame(bool mechanics)
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			if (mechanics)
			{
				d.Data.save_.ints[6] |= 16;
			}
			return d;
		}

		// Joins the group as the hire does, without its screens.
		private static Character Join(GameDriver d, int chara, int group)
		{
			Character c = d.Data.characters_[chara];
			d.Data.groups_[group].Emproy(c);
			d.Data.ResetRoomObjects(group);
			return c;
		}

		// Runs the room to the next month, reading the talks on the way.
		private static void ToNextMonth(GameDriver d)
		{
			int month = d.Data.save_.ints[1];
			for (int i = 0; i < 200 && d.Data.save_.ints[1] == month; i++)
			{
				d.Wait(5);
				if (d.Type == SubForm.TYPE_TALK)
				{
					d.Key("SELECT");
				}
			}
			Assert.NotEqual(month, d.Data.save_.ints[1]);
			Read(d);
		}

		[Fact]
		public void HiredDriverAndMechanicShowInTheMemberListAndGroupInfo()
		{
			GameDriver d = NewGame(true);
			Menu(d, "人材", "雇用する");
			Assert.Equal(60, d.Type);
			TapText(d, "速水ﾀｹｼ");
			Assert.Equal(61, d.Type);
			Press(d, "SELECT");
			Assert.Equal(HAYAMI, d.Data.groups_[0].driver_);
			Assert.Equal(3000 - 300, d.Data.save_.lngs[0]);
			Assert.Equal(12, d.Data.characters_[HAYAMI].contract_);
			Assert.Equal(300, d.Data.recordReports_[0][1][2]);

			Press(d, "SOFT2");
			Press(d, "SOFT2");
			Menu(d, "人材", "雇用する");
			Press(d, "UP");
			TapText(d, "工藤ｹﾞﾝ");
			Press(d, "SELECT");
			Assert.Equal(1, d.Data.groups_[0].mechanic_.Size());
			Assert.Equal(100, d.Data.recordReports_[0][1][3]);
			Press(d, "SOFT2");
			Press(d, "SOFT2");

			Menu(d, "本部", "ﾒﾝﾊﾞｰﾘｽﾄ");
			Assert.Equal(57, d.Type);
			Assert.Contains("速水ﾀｹｼ", d.Screen());
			Assert.Contains("工藤ｹﾞﾝ", d.Screen());
			Press(d, "RIGHT");
			Assert.Contains("40", d.Screen());
			Press(d, "SOFT2");

			Room(d);
			Press(d, "SOFT1");
			Assert.Equal(43, d.Type);
			Assert.Contains("ｸﾞﾙｰﾌﾟ - 速水ﾀｹｼ", d.Screen());
			Press(d, "DOWN");
			Assert.Contains("工藤ｹﾞﾝ", d.Screen());
			Assert.Contains("ﾒｶﾆｯｸを雇用する", d.Screen());
		}

		[Fact]
		public void HireIsRefusedWithoutTheMoney()
		{
			GameDriver d = NewGame(false);
			d.Data.SubMoney(2000);
			Menu(d, "人材", "雇用する");
			TapText(d, "ｴﾚﾅ･ﾌﾞﾙｰ");
			Press(d, "SELECT");
			Assert.Contains("お金が足りません", d.Screen());
			Assert.Equal(-1, d.Data.groups_[0].driver_);
			Assert.Equal(1000, d.Data.save_.lngs[0]);
		}

		[Fact]
		public void HireIntoAFullGroupReplacesTheMemberChosenOnTheLayoffScreen()
		{
			GameDriver d = NewGame(true);
			Join(d, HAYAMI, 0);
			Join(d, KUDOU, 0);
			Join(d, SUZUKI, 0);
			Menu(d, "人材", "雇用する");
			TapText(d, "風間ﾘｮｳ");
			Press(d, "SELECT");
			// a second driver: the one in place is shown to dismiss
			Assert.Equal(62, d.Type);
			Assert.Contains("速水ﾀｹｼ", d.Screen());
			Press(d, "SELECT");
			Press(d, "LEFT");
			Press(d, "SELECT");
			Assert.Equal(KAZAMA, d.Data.groups_[0].driver_);
			Assert.Equal(-1, d.Data.characters_[HAYAMI].team_);
			Assert.Equal(3000 - 600, d.Data.save_.lngs[0]);

			// a third mechanic over GetMechanicMax (2): back on the layoff screen keeps both
			Press(d, "SOFT2");
			Press(d, "SOFT2");
			Menu(d, "人材", "雇用する");
			Press(d, "UP");
			TapText(d, "鉄山ｺﾞﾛｳ");
			Press(d, "SELECT");
			Assert.Equal(62, d.Type);
			Press(d, "SOFT2");
			Assert.Equal(2, d.Data.groups_[0].mechanic_.Size());
			Assert.Equal(-1, d.Data.characters_[TETSUYAMA].team_);
		}

		[Fact]
		public void HireWithTwoGroupsAsksForTheGroup()
		{
			GameDriver d = NewGame(false);
			d.Data.RoomLevelUp();
			Join(d, HAYAMI, 0);
			Menu(d, "人材", "雇用する");
			TapText(d, "風間ﾘｮｳ");
			Press(d, "SELECT");
			Assert.Equal(49, d.Type);
			Press(d, "RIGHT");
			Press(d, "SELECT");
			Assert.Equal(KAZAMA, d.Data.groups_[1].driver_);
			Assert.Equal(HAYAMI, d.Data.groups_[0].driver_);
		}

		[Fact]
		public void TrainingPaysUsesStaminaAndRaisesTheStatus()
		{
			GameDriver d = NewGame(false);
			Character c = Join(d, HAYAMI, 0);
			int accel = c.status_[Character.STATUS_ACCEL];
			int shift = c.status_[Character.STATUS_SHIFT];
			Room(d);
			Press(d, "SOFT1");
			Press(d, "SELECT");
			Assert.Equal(41, d.Type);
			Assert.Contains("基礎ﾄﾚｰﾆﾝｸﾞ", d.Screen());
			Press(d, "SELECT");
			Assert.Equal(3000 - 10, d.Data.save_.lngs[0]);
			d.Wait(70);
			Assert.Equal(c.status_[Character.STATUS_STAMINA] - 10, c.stamina_);
			d.Wait(70);
			Press(d, "SELECT");
			Assert.IsType<RoomForm>(d.Top);
			// 3-10 and 2-10, doubled by a big success
			Assert.InRange(c.status_[Character.STATUS_ACCEL] - accel, 3, 20);
			Assert.InRange(c.status_[Character.STATUS_SHIFT] - shift, 2, 20);
		}

		[Fact]
		public void TrainingIsRefusedWithoutStaminaOrMoneyAndStaminaComesBackWeekly()
		{
			GameDriver d = NewGame(false);
			Character c = Join(d, HAYAMI, 0);
			c.stamina_ = 5;
			Room(d);
			Press(d, "SOFT1");
			Press(d, "SELECT");
			Press(d, "SELECT");
			Assert.Contains("体力が足りません", d.Screen());
			Press(d, "SELECT");
			c.stamina_ = 100;
			d.Data.SubMoney(3000);
			Press(d, "SELECT");
			Assert.Contains("お金が足りません", d.Screen());
			Assert.Equal(100, c.stamina_);
			Press(d, "SELECT");
			Press(d, "SOFT2");
			Press(d, "SOFT2");

			c.stamina_ = 5;
			d.Data.NextWeek();
			Assert.Equal(30, c.stamina_);
			Room(d);
		}

		[Fact]
		public void MechanicLevelUpSpendsResearchDataAndRaisesThePay()
		{
			GameDriver d = NewGame(false);
			Character c = Join(d, KUDOU, 0);
			d.Data.AddResearch(15);
			int tech = c.status_[Character.STATUS_TECK];
			Menu(d, "人材", "ﾚﾍﾞﾙｱｯﾌﾟ");
			Assert.Equal(57, d.Type);
			Press(d, "SELECT");
			Assert.Equal(58, d.Type);
			Press(d, "SELECT");
			Assert.Contains("研究ﾃﾞｰﾀを 10 消費して", d.Flat());
			Press(d, "SELECT");
			Assert.Equal(42, d.Type);
			Assert.Equal(5, d.Data.save_.ints[22]);
			d.Wait(120);
			Assert.Contains("月給 100万 → 110万", d.Screen());
			Press(d, "SELECT");
			Assert.Equal(2, c.level_);
			Assert.Equal(110, c.cost_);
			Assert.True(c.status_[Character.STATUS_TECK] > tech);

			// Lv.2 needs 20: refused with 5 left
			Press(d, "SELECT");
			Assert.Contains("研究データが足りません", d.Screen());
		}

		[Fact]
		public void DismissFromTheTalentMenuAndFromTheMemberInTheRoom()
		{
			GameDriver d = NewGame(false);
			Character driver = Join(d, HAYAMI, 0);
			Character mechanic = Join(d, KUDOU, 0);
			Menu(d, "人材", "解雇する");
			Assert.Equal(57, d.Type);
			Press(d, "SELECT");
			Assert.Equal(62, d.Type);
			Press(d, "SELECT");
			Press(d, "LEFT");
			Press(d, "SELECT");
			Assert.Equal(-1, d.Data.groups_[0].driver_);
			Assert.Equal(-1, driver.team_);
			Assert.Equal(-1, driver.offerWeek_);
			Assert.Equal(24, driver.layoffWait_);

			Press(d, "SOFT2");
			Room(d);
			TapText(d, mechanic.omit_);
			Assert.Equal(59, d.Type);
			TapText(d, "解雇する");
			Press(d, "SELECT");
			Assert.Equal(0, d.Data.groups_[0].mechanic_.Size());
			Assert.Equal(-1, mechanic.team_);

			// back on the offer list once the wait is over
			driver.layoffWait_ = 1;
			d.Data.NextWeek();
			Assert.Equal(0, driver.offerWeek_);
			Menu(d, "人材", "雇用する");
			Assert.Contains("速水ﾀｹｼ", d.Screen());
		}

		[Fact]
		public void MonthPaysTheMechanicsAndEndsTheDriversContract()
		{
			GameDriver d = NewGame(false);
			Character driver = Join(d, HAYAMI, 0);
			Join(d, KUDOU, 0);
			driver.contract_ = 1;
			Room(d);
			ToNextMonth(d);
			Assert.Equal(3000 - 100, d.Data.save_.lngs[0]);
			Assert.Equal(100, d.Data.recordReports_[1][1][3]);

			// the contract runs out: renew for GetReContractCost
			Assert.Equal(74, d.Type);
			Assert.Contains("更新料", d.Screen());
			Press(d, "SELECT");
			Press(d, "SELECT");
			Assert.Equal(12, driver.contract_);
			Assert.Equal(3000 - 100 - 150, d.Data.save_.lngs[0]);

			// or end it
			driver.contract_ = 1;
			Room(d);
			d.Data.UpdateStaff(true);
			d.Wait(1);
			Assert.Equal(74, d.Type);
			Press(d, "RIGHT");
			Press(d, "SELECT");
			Press(d, "LEFT");
			Press(d, "SELECT");
			Assert.Equal(-1, d.Data.groups_[0].driver_);
			Assert.Equal(-1, driver.team_);
		}

		[Fact]
		public void StaffGrowWithTheWeeks()
		{
			GameDriver d = NewGame(false);
			Character driver = Join(d, HAYAMI, 0);
			Character mechanic = Join(d, KUDOU, 0);
			int before = Sum(driver) + Sum(mechanic);
			Room(d);
			for (int i = 0; i < 20; i++)
			{
				d.Wait(40);
				Room(d);
			}
			// a raise every week or two: more than the two (of at most +3) that a bubble never ending would allow
			Assert.True(Sum(driver) + Sum(mechanic) + d.Data.save_.ints[22] - before > 6);
		}

		private static int Sum(Character c)
		{
			int sum = 0;
			foreach (int s in Character.MAIN_STATUS)
			{
				sum += c.status_[s];
			}
			return sum;
		}
	}
}
