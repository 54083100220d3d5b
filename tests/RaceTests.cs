using System.Linq;
using data;
using form;
using game;
using kairo.unity.util;
using main;
using record;
using Xunit;

namespace Program.Tests
{
	// Races and grands prix: entry, the race week, preparation, test run, race, result, prize, points and records.
	public class RaceTests
	{
		private const int GRASS = 0;
		private const int GP = 2;

		// A mini car built as StartDevelopCar builds it, finished, its speed, acceleration and curve at power.
		private static Car MakeCar(AppData ad, int power)
		{
			Car car = new Car(0, ad.save_.ints[4]++, 0, 0);
			car.parts_ = JTool.MakeArray<int[][]>(AppData.CAR_PARTS_SLOT, Car.PARTS_END);
			foreach (int[] p in car.parts_)
			{
				p[Car.PARTS_ID] = -1;
			}
			for (int i = 0; i < car.status_.Length; i++)
			{
				car.status_[i] = i < 3 ? power : ad.carData_[0].GetStatus(0, i);
			}
			car.color_ = ad.teamData_[0].color_;
			car.ChangeState(Car.STATE_NORMAL);
			car.durability_ = car.GetStatus(3);
			return car;
		}

		// A new game; the driver 大河 in group 0 when asked, and a car far faster than the rivals in the garage.
		private static GameDriver NewTeam(bool driver)
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			if (driver)
			{
				d.Data.groups_[0].Emproy(d.Data.characters_[4]);
				d.Data.ResetRoomObjects(0);
			}
			d.Data.garage_[0] = MakeCar(d.Data, 400);
			return d;
		}

		// From the preparation: starts, goes through the test run (65) and the start, skips to the goal.
		private static RaceForm RunRace(GameDriver d, bool retire = false)
		{
			Assert.Equal(SubForm.TYPE_RACE_READY, d.Type);
			d.Key("SOFT2", 2);
			d.ReadTalks();
			Assert.Equal(SubForm.TYPE_SETUP, d.Type);
			for (int i = 0; i < 60 && !(d.Top is RaceForm); i++)
			{
				d.Key("SELECT", 5);
			}
			RaceForm race = Assert.IsType<RaceForm>(d.Top);
			if (retire)
			{
				// the menu opens once the cars run; リタイア is its third row, then はい
				for (int i = 0; i < 60 && d.Type != SubForm.TYPE_RACE_MENU; i++)
				{
					d.Key("SOFT2");
				}
				Assert.Equal(SubForm.TYPE_RACE_MENU, d.Type);
				d.Key("DOWN");
				d.Key("DOWN");
				d.Key("SELECT", 2);
				Assert.Contains("レースを棄権します", d.Screen());
				d.Key("LEFT");
				d.Key("SELECT", 2);
			}
			// skip to the goal, reading the talks that come up over the race
			for (int i = 0; i < 60 && !(d.Top == race && d.Screen().Contains("レース結果")); i++)
			{
				// the level-ups of the car and its parts (72) come up over the result
				d.Key(d.Type == 0 || d.Type == 72 ? "SELECT" : "SOFT1", d.Type == 72 ? 80 : 2);
			}
			Assert.Same(race, d.Top);
			Assert.Contains("レース結果", d.Screen());
			return race;
		}

		[Fact]
		public void GrassRaceFromEntryToResultPaysThePrizeAndRecordsIt()
		{
			GameDriver d = NewTeam(true);
			AppData ad = d.Data;
			EntryData ed = ad.entryData_[GRASS];
			// main menu ﾚｰｽ → the entry list (39) → エントリーする → はい
			d.Key("SOFT2", 3);
			d.Key("SELECT", 3);
			d.RunUntil(SubForm.TYPE_ENTRY_RACE);
			Assert.Contains(ed.name_, d.Screen());
			d.Key("SELECT", 2);
			d.Key("SELECT", 2);
			d.ToRoom();
			Assert.Equal(GRASS, ad.save_.ints[23]);
			Assert.Equal(1, ed.entryCount_);

			d.RunUntil(SubForm.TYPE_RACE_READY);
			Assert.Contains("大河ﾏｻﾙ", d.Screen());
			Assert.Contains("ﾐﾆｶｰ", d.Screen());
			long money = ad.save_.lngs[0];
			int races = ad.save_.ints[51];
			int wins = ad.save_.ints[52];
			int publicity = ad.save_.ints[50];
			SponsorData sponsor = ad.sponsorData_[((java.lang.JInteger)ad.sponsors_.ElementAt(0)).IntValue()];
			int attention = sponsor.attention_;
			RunRace(d);

			RaceRecord rr = ed.record_.records_[0];
			Assert.True(rr.IsFinished());
			Assert.Equal(ed.racers_.Length + 1, rr.racers_.Length);
			Assert.Equal(new[] {0, 4}, new[] {rr.racers_[0][0], rr.racers_[0][1]});
			Assert.Equal(0, ed.GetRaceRank(0, 0));
			Assert.Equal(money + ed.GetPrize(0, 0), ad.save_.lngs[0]);
			Assert.Equal(races + 1, ad.save_.ints[51]);
			Assert.Equal(wins + 1, ad.save_.ints[52]);
			int gain = ad.garage_[0].GetStatus(5);
			Assert.True(gain > 0);
			Assert.Equal(publicity + gain, ad.save_.ints[50]);
			Assert.Equal(System.Math.Min(attention + gain, sponsor.GetMaxSatisfaction()), sponsor.attention_);
			Assert.Contains("賞金 100万円", d.Screen());
			Assert.Contains("金ﾄﾛﾌｨｰ獲得", d.Screen());

			d.Key("SELECT", 2);
			Assert.IsType<RoomForm>(d.Top);
			Assert.Equal(-1, ad.save_.ints[23]);
			Assert.Equal(0, ed.highRank_);
			Assert.Equal(1, ed.championCount_);
			Assert.Equal(ed.appearWeeks_, ed.appearWeeksWait_);
		}

		[Fact]
		public void GrandPrixAddsPointsOverRoundsRanksByThemAndFinishes()
		{
			GameDriver d = NewTeam(true);
			AppData ad = d.Data;
			EntryData ed = ad.entryData_[GP];
			// a grand prix of its first two rounds
			ed.circuits_ = new[] {ed.circuits_[0], ed.circuits_[1]};
			ed.Entry();
			d.Wait(1);
			d.ToRoom();
			Assert.Equal(GP, ad.save_.ints[24]);

			int total = 0;
			for (int round = 0; round < 2; round++)
			{
				d.RunUntil(SubForm.TYPE_RACE_READY);
				Assert.Contains(ed.name_ + " R" + (round + 1), d.Screen());
				RunRace(d);
				Assert.Equal(round, ed.nextCircuit_);
				total += ed.GetRacePoint(round, 0);
				Assert.Equal(ed.GetPoint(ed.GetRaceRank(round, 0)), ed.GetRacePoint(round, 0));
				int[][] teams = ed.record_.temas_;
				Assert.Equal(total, System.Array.Find(teams, t => t[0] == 0)[1]);
				for (int i = 1; i < teams.Length; i++)
				{
					Assert.True(teams[i - 1][1] >= teams[i][1]);
				}

				// the ranking (21) lists the teams in that order with their points
				for (int i = 0; i < 10 && d.Type != SubForm.TYPE_RANK; i++)
				{
					d.Key("SELECT", 3);
				}
				Assert.Equal(SubForm.TYPE_RANK, d.Type);
				string s = d.Screen();
				int at = s.IndexOf("チーム順位");
				for (int i = 0; i < teams.Length; i++)
				{
					int next = s.IndexOf((i + 1) + "位\n" + ad.teamData_[teams[i][0]].name_ + "\n" + teams[i][1] + "pt", at);
					Assert.True(next > at, "rank " + (i + 1) + " in " + s);
					at = next;
				}
				d.Key("SOFT2", 3);
				d.ToRoom();
			}
			// the last round finishes the entry
			Assert.Equal(2, ed.nextCircuit_);
			Assert.Equal(-1, ad.save_.ints[24]);
			Assert.Equal(ed.appearWeeks_, ed.appearWeeksWait_);
			int rank = System.Array.FindIndex(ed.record_.temas_, t => t[0] == 0);
			Assert.Equal(rank, ed.highRank_);
			Assert.Equal(-1, ad.GetRaceEntry());
		}

		[Fact]
		public void RetireFromTheRaceMenuPaysNothingAndRecordsTheTeamRetired()
		{
			GameDriver d = NewTeam(true);
			AppData ad = d.Data;
			EntryData ed = ad.entryData_[GRASS];
			ed.Entry();
			d.RunUntil(SubForm.TYPE_RACE_READY);
			long money = ad.save_.lngs[0];
			int races = ad.save_.ints[51];
			int wins = ad.save_.ints[52];
			RunRace(d, true);

			Assert.Contains(ad.teamData_[0].name_ + "は棄権しました", d.Screen());
			Assert.DoesNotContain("賞金", d.Screen());
			Assert.Equal(money, ad.save_.lngs[0]);
			Assert.Equal(races + 1, ad.save_.ints[51]);
			Assert.Equal(wins, ad.save_.ints[52]);
			RaceRecord rr = ed.record_.records_[0];
			Assert.True(rr.IsFinished());
			Assert.Equal(ed.racers_.Length, rr.racers_.Length);
			Assert.DoesNotContain(rr.racers_, r => r[0] == 0);
			Assert.Equal(-1, ed.GetRaceRank(0, 0));
			Assert.Equal(-1, ed.GetRacePoint(0, 0));

			d.Key("SELECT", 2);
			Assert.IsType<RoomForm>(d.Top);
			Assert.Equal(-1, ad.save_.ints[23]);
			Assert.Equal(0, ed.championCount_);
		}

		[Fact]
		public void RaceWeekWithNoDriverOrNoIdleCarWithdraws()
		{
			GameDriver d = NewTeam(false);
			AppData ad = d.Data;
			EntryData ed = ad.entryData_[GRASS];
			ed.Entry();
			d.RunUntil(1);
			Assert.Contains("ﾄﾞﾗｲﾊﾞｰがいないので" + ed.name_ + "を棄権しました", d.Flat());
			Assert.Equal(-1, ad.save_.ints[23]);
			Assert.True(ed.record_.records_[0].IsFinished());
			Assert.Equal(-1, ed.GetRaceRank(0, 0));
			d.ToRoom();

			ad.groups_[0].Emproy(ad.characters_[4]);
			ad.garage_[0].ChangeState(Car.STATE_DEVELOP);
			long money = ad.save_.lngs[0];
			ed.Entry();
			d.RunUntil(1);
			Assert.Contains("出走できるﾏｼﾝがないので" + ed.name_ + "を棄権しました", d.Flat());
			Assert.Equal(-1, ad.save_.ints[23]);
			Assert.Equal(money, ad.save_.lngs[0]);
			d.ToRoom();
			Assert.Equal(-1, ad.GetRaceEntry());
		}

		[Fact]
		public void FasterCarGivesAShorterLap()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			AppData ad = d.Data;
			EntryData ed = ad.entryData_[GRASS];
			CircuitData cd = ed.GetCircuit();
			Car slow = MakeCar(ad, 100);
			Car fast = MakeCar(ad, 150);
			Assert.True(cd.GetPreliminary(ed, 0, fast, false) < cd.GetPreliminary(ed, 0, slow, false));
			fast.driveBonus_[0] = 50;
			Assert.True(cd.GetPreliminary(ed, 0, fast, true) < cd.GetPreliminary(ed, 0, fast, false));
			// a rival's pace from its row: more speed, acceleration or curve each shortens it
			int[] r = ed.racers_[0];
			int team = r[EntryData.RACER_TEAM];
			int lap = cd.GetPreliminary(ed, team, r[3], r[4], r[5]);
			Assert.True(cd.GetPreliminary(ed, team, r[3] + 20, r[4], r[5]) < lap);
			Assert.True(cd.GetPreliminary(ed, team, r[3], r[4] + 20, r[5]) < lap);
			Assert.True(cd.GetPreliminary(ed, team, r[3], r[4], r[5] + 20) < lap);
		}

		[Fact]
		public void PlacesGoByTimeAndPointsByPlace()
		{
			GameDriver d = GameDriver.Start();
			d.NewGame();
			AppData ad = d.Data;
			EntryData ed = ad.entryData_[GP];
			ed.Entry();
			d.Wait(1);
			d.ToRoom();
			ed.Retire();
			RaceRecord rr = ed.record_.records_[0];
			int laps = ed.circuits_[0][EntryData.CIRCUIT_LAPS];
			for (int i = 0; i < rr.racers_.Length; i++)
			{
				int[] racer = rr.racers_[i];
				int[] row = System.Array.Find(ed.racers_, x => x[EntryData.RACER_CHARA] == racer[1] && x[EntryData.RACER_TEAM] == racer[0]);
				Assert.Equal(ed.GetCircuit().GetPreliminary(ed, racer[0], row[3], row[4], row[5]) * laps, racer[2]);
				Assert.True(i == 0 || rr.racers_[i - 1][2] <= racer[2]);
			}
			// a team scores by its best place; teams go by points; a team that did not run has -1
			foreach (int[] team in rr.teams_)
			{
				if (team[2] != -1)
				{
					Assert.Equal(team[0], rr.racers_[team[2]][0]);
					Assert.Equal(ed.GetPoint(team[2]), ed.GetRacePoint(0, team[0]));
				}
			}
			Assert.Equal(-1, ed.GetRacePoint(0, 0));
			Assert.Equal(-1, ed.GetRacePoint(1, 5));
			Assert.Equal(new[] {13, 10, 8, 6, 5, 4, 3, 2, 1, 0, 0}, new[] {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 20}.Select(ed.GetPoint));
		}

		[Fact]
		public void PrizeGoesByPlace()
		{
			GameDriver d = GameDriver.Start();
			EntryData grass = d.Data.entryData_[GRASS];
			EntryData gp = d.Data.entryData_[GP];
			// the race's prize (a grand prix's by round) times 100 50 30 20 15 … %, down to ten
			Assert.Equal(new[] {100, 50, 30, 20, 10, 10}, new[] {0, 1, 2, 3, 4, 5}.Select(r => grass.GetPrize(0, r)));
			Assert.Equal(new[] {500, 250, 150, 100, 70}, new[] {0, 1, 2, 3, 4}.Select(r => gp.GetPrize(0, r)));
			Assert.Equal(new[] {700, 350, 210}, new[] {0, 1, 2}.Select(r => gp.GetPrize(2, r)));
		}
	}
}
