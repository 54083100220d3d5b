using data;
using form;
using game;
using kairo.unity.util;
using main;
using Xunit;

namespace Program.Tests
{
	// Cars, parts and research: the machine menu, the garage, the lab, the tune menu and the group work of the weeks.
	public class CarTests : System.IDisposable
	{
		// Leaves no talk waiting for the next test's title.
		public void Dispose()
		{
			AppData.GetInstance().ResetScriptQueue();
		}

		// Reads through the talks that the events put up.
		private static void Talks(GameDriver d)
		{
			for (int i = 0; i < 60 && (d.Type == 0 || d.Type == 8); i++)
			{
				d.Key("SELECT", 3);
			}
		}

		// Presses a key on the screen under the talks, then reads the talks it brings.
		private static void K(GameDriver d, string key)
		{
			Talks(d);
			d.Key(key, 3);
			Talks(d);
		}

		// A new game whose group has the driver 大河.
		private static GameDriver NewTeam()
		{
			AppData.GetInstance().ResetScriptQueue();
			GameDriver d = GameDriver.Start();
			d.NewGame();
			// 開幕のイベント（研究・改良のメニューが出る）まで
			for (int i = 0; i < 300 && !BitUtil.Check(d.Data.save_.ints[6], 8); i++)
			{
				d.Wait(1);
				d.ToRoom();
			}
			d.Data.groups_[0].Emproy(d.Data.characters_[4]);
			d.Data.ResetRoomObjects(0);
			return d;
		}

		// Closes a result screen once its animation is over.
		private static void CloseResult(GameDriver d)
		{
			d.Wait(95);
			d.Key("SELECT");
			d.ToRoom();
		}

		// A mini car (FR) developed by group 0 into the slot.
		private static Car ReadyCar(GameDriver d, int slot)
		{
			d.Data.StartDevelopCar(slot, 0, 0, 0);
			d.RunUntil(SubForm.TYPE_DEVELOPED_MACHINE);
			CloseResult(d);
			return d.Data.garage_[slot];
		}

		// Opens a screen from the room by a key, or by a tap when key is null (a talk that comes up first takes it).
		private static void OpenFromRoom(GameDriver d, string key, int type)
		{
			for (int i = 0; i < 5 && d.Type != type; i++)
			{
				d.ToRoom();
				if (key == null)
				{
					d.Tap(20, 225);
				}
				else
				{
					d.Key(key, 3);
				}
				Talks(d);
			}
			Assert.Equal(type, d.Type);
		}

		private static void OpenMachineMenu(GameDriver d)
		{
			OpenFromRoom(d, null, SubForm.TYPE_MACINE_MENU);
		}

		private static void OpenGarage(GameDriver d)
		{
			OpenMachineMenu(d);
			K(d, "DOWN");
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_GARAGE, d.Type);
		}

		private static void OpenMainMenu(GameDriver d, int row)
		{
			OpenFromRoom(d, "SOFT2", SubForm.TYPE_MAIN_MENU);
			for (int i = 0; i < row; i++)
			{
				K(d, "DOWN");
			}
			K(d, "SELECT");
		}

		[Fact]
		public void NewCarIsDevelopedOverTheWeeksIntoTheGarage()
		{
			GameDriver d = NewTeam();
			long money = d.Data.save_.lngs[0];
			OpenMachineMenu(d);
			K(d, "SELECT");
			Assert.Contains("ﾐﾆｶｰ", d.Screen());
			K(d, "SELECT");
			K(d, "RIGHT");
			Assert.Contains("FF", d.Screen());
			K(d, "SELECT");
			Assert.Contains("設計通りの性能で作れそうです", d.Screen());
			K(d, "SELECT");
			Car car = d.Data.garage_[0];
			Group group = d.Data.groups_[0];
			Assert.Equal(Car.STATE_DEVELOP, car.state_);
			Assert.Equal(Group.MECWORK_DEVCAR, group.mecWork_);
			// 開発費は駆動方式で変わる (FF -10%)
			Assert.Equal(money - 270, d.Data.save_.lngs[0]);
			d.RunUntil(SubForm.TYPE_DEVELOPED_MACHINE);
			Assert.Contains("マシンの開発結果", d.Screen());
			Assert.Equal(0, group.developTask_.Size());
			CloseResult(d);
			Assert.Equal(Car.STATE_NORMAL, car.state_);
			Assert.Equal(car.GetStatus(3), car.durability_);
			Assert.Equal(1, car.GetData().devcnt_);
			Assert.Equal(Group.MECWORK_NOTHING, group.mecWork_);
			OpenGarage(d);
			Assert.Contains("パーツの組み込み", d.Screen());
		}

		[Fact]
		public void PartsAreFittedToAGarageCarAndDeveloped()
		{
			GameDriver d = NewTeam();
			Car car = ReadyCar(d, 0);
			long money = d.Data.save_.lngs[0];
			OpenGarage(d);
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_PARTS_EQUIP, d.Type);
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_PARTS_CHANGE, d.Type);
			K(d, "SELECT");
			Assert.Contains("ﾉｰﾏﾙﾀｲﾔ", d.Screen());
			for (int i = 0; i < 5; i++)
			{
				K(d, "DOWN");
			}
			K(d, "SELECT");
			Assert.Contains("50万円支払い", d.Flat());
			K(d, "SELECT");
			Assert.Equal(Car.STATE_PARTS, car.state_);
			Assert.Equal(money - 50, d.Data.save_.lngs[0]);
			d.RunUntil(SubForm.TYPE_DEVELOPED_PARTS);
			Assert.Equal(1, car.parts_[0][Car.PARTS_COMPLETE]);
			Assert.InRange(car.parts_[0][Car.PARTS_RATIO], 90, 110);
			CloseResult(d);
			Assert.Equal(Car.STATE_NORMAL, car.state_);
			Assert.True(car.GetStatus(2) > car.GetStatus(2, false));
		}

		[Fact]
		public void ItemIsResearchedInItsEstimatedWeeksAndUnlocksItsCar()
		{
			GameDriver d = NewTeam();
			AppData ad = d.Data;
			ad.AddResearch(20);
			OpenMainMenu(d, 2);
			Assert.Equal(SubForm.TYPE_LABORATORY, d.Type);
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_RESEARCH_GROUP, d.Type);
			ItemData item = ad.itemData_[0];
			int weeks = ad.groups_[0].GetEstimateWeek(item);
			Assert.Contains(weeks + "週間", d.Screen());
			K(d, "SELECT");
			Assert.Equal(ItemData.STATE_RESEARCH, item.state_);
			Assert.Equal(0, ad.save_.ints[22]);
			int start = (ad.save_.ints[1] * 4 + ad.save_.ints[2]) * AppData.WEEK_STEPS + ad.save_.ints[3];
			for (int i = 0; i < 400 && item.state_ != ItemData.STATE_COMPLETE; i++)
			{
				d.Wait(1);
				d.ToRoom();
			}
			int steps = (ad.save_.ints[1] * 4 + ad.save_.ints[2]) * AppData.WEEK_STEPS + ad.save_.ints[3] - start;
			Assert.Equal(ItemData.STATE_COMPLETE, item.state_);
			Assert.Equal(weeks, (steps + AppData.WEEK_STEPS - 1) / AppData.WEEK_STEPS);
			Assert.Equal(CarData.STATE_FINDED, ad.carData_[1].state_);
		}

		[Fact]
		public void PartAndCarModelAreTunedWithResearchData()
		{
			GameDriver d = NewTeam();
			AppData ad = d.Data;
			ad.AddResearch(10);
			PartsData tire = ad.partsData_[0];
			OpenMainMenu(d, 3);
			K(d, "DOWN");
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_TUNE_PARTS_LIST, d.Type);
			K(d, "SELECT");
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_TUNEUP_GROUP, d.Type);
			K(d, "SELECT");
			Assert.Equal(Group.MECWORK_TUNEPARTS, ad.groups_[0].mecWork_);
			Assert.Equal(5, ad.save_.ints[22]);
			d.RunUntil(SubForm.TYPE_TUNEUPD_PARTS);
			Assert.Equal(1, tire.tuneCount_);
			CloseResult(d);

			CarData mini = ad.carData_[0];
			int speed = mini.status_[0];
			OpenMainMenu(d, 3);
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_TUNE_MACHINE_LIST, d.Type);
			K(d, "SELECT");
			K(d, "SELECT");
			K(d, "SELECT");
			Assert.Equal(Group.MECWORK_TUNECAR, ad.groups_[0].mecWork_);
			d.RunUntil(SubForm.TYPE_TUNEUPD_MACHINE);
			Assert.Equal(1, mini.tuneCount_[0]);
			Assert.Equal(speed + mini.GetTuneUpValue(0, 1) + mini.tuneBonus_, mini.status_[0]);
			CloseResult(d);
			Assert.Equal(0, mini.tuneBonus_);
		}

		[Fact]
		public void GarageSellsDismantlesAndRepaintsCars()
		{
			GameDriver d = NewTeam();
			AppData ad = d.Data;
			Car sold = ReadyCar(d, 0);
			Car scrap = ReadyCar(d, 1);
			ad.save_.ints[6] |= 32;
			long money = ad.save_.lngs[0];
			int price = sold.GetSalePrice();
			OpenGarage(d);
			K(d, "DOWN");
			K(d, "SELECT");
			Assert.Contains(price + "万円で売却します", d.Flat());
			K(d, "LEFT");
			K(d, "SELECT");
			Assert.Null(ad.garage_[0]);
			Assert.Equal(money + price, ad.save_.lngs[0]);

			K(d, "RIGHT");
			K(d, "DOWN");
			K(d, "DOWN");
			K(d, "DOWN");
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_PAINT, d.Type);
			K(d, "RIGHT");
			K(d, "SELECT");
			K(d, "SELECT");
			Assert.Equal(1, scrap.color_);
			Assert.Equal(money + price - AppData.TEAMCOLOR_COST[1], ad.save_.lngs[0]);

			int research = ad.save_.ints[22];
			K(d, "DOWN");
			K(d, "UP");
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_ANALYSIS, d.Type);
			CloseResult(d);
			Assert.Null(ad.garage_[1]);
			Assert.Equal(research + scrap.GetResearchFromAnalyze(), ad.save_.ints[22]);
		}

		[Fact]
		public void RepairOrderAndIdleGroupsRestoreDurability()
		{
			GameDriver d = NewTeam();
			AppData ad = d.Data;
			Group group = ad.groups_[0];
			Car car = ReadyCar(d, 0);
			car.durability_ -= 2;
			OpenFromRoom(d, "SOFT1", SubForm.TYPE_GROUPINFO);
			K(d, "RIGHT");
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_REPAIR_CAR, d.Type);
			K(d, "SELECT");
			Assert.Equal(Group.MECWORK_REPAIR, group.mecWork_);
			Assert.Same(car, group.repair_);
			for (int i = 0; i < 200 && group.mecWork_ == Group.MECWORK_REPAIR; i++)
			{
				d.Wait(5);
				d.ToRoom();
			}
			Assert.Equal(car.GetStatus(3), car.durability_);
			Assert.Null(group.repair_);

			// 他の作業に移ったグループの修理の指示が残っていても、手が空けば自分で直す
			group.repair_ = car;
			car.durability_--;
			for (int i = 0; i < 20 && group.mecWork_ != Group.MECWORK_REPAIR; i++)
			{
				d.Wait(1);
				d.ToRoom();
			}
			Assert.Equal(Group.MECWORK_REPAIR, group.mecWork_);
		}

		[Fact]
		public void CarDevelopPlanReachesTheDesignByDueTasks()
		{
			GameDriver d = NewTeam();
			AppData ad = d.Data;
			foreach (int[] members in new int[][]{new int[]{4}, new int[]{4, 6}})
			{
				for (int seed = 0; seed < 30; seed++)
				{
					ad.NewGame();
					foreach (int m in members)
					{
						ad.groups_[0].Emproy(ad.characters_[m]);
					}
					AppData.random.SetSeed(seed);
					ad.StartDevelopCar(0, 0, 0, 0);
					Group g = ad.groups_[0];
					g.CreateCarDevelopTask();
					int[] status = (int[])g.car_.status_.Clone();
					int due = 40;
					for (int i = 0; i < g.developTask_.Size(); i++)
					{
						int[] task = (int[])g.developTask_.ElementAt(i);
						Assert.InRange(task[Group.DTASK_FRAME], due, g.mecMaxTime_ - 1);
						Assert.Equal(128, CarData.STATUSFLAG[task[Group.DTASK_TYPE]]);
						due = task[Group.DTASK_FRAME];
						status[task[Group.DTASK_TYPE]] += task[Group.DTASK_VALUE];
					}
					int[] ratio = g.GetDevelopRatio(0, true);
					for (int s = 0; s < 3; s++)
					{
						int design = ad.carData_[0].GetStatus(0, s);
						Assert.InRange(status[s], design * ratio[0] / 100 - 1, design * ratio[1] / 100 + 1);
					}
				}
			}
		}

		[Fact]
		public void PartsPlanGivesEverySlotItsRatio()
		{
			GameDriver d = NewTeam();
			AppData ad = d.Data;
			for (int seed = 0; seed < 30; seed++)
			{
				ad.NewGame();
				ad.groups_[0].Emproy(ad.characters_[4]);
				ad.StartDevelopCar(0, 0, 0, 0);
				Car car = ad.garage_[0];
				car.ChangeState(Car.STATE_NORMAL);
				int[] parts = {0, 4, 6};
				for (int i = 0; i < parts.Length; i++)
				{
					car.parts_[i][Car.PARTS_ID] = parts[i];
				}
				AppData.random.SetSeed(seed);
				ad.StartDevelopParts(0, 0);
				Group g = ad.groups_[0];
				Assert.Equal(Car.STATE_PARTS, car.state_);
				g.CreatePartsDevelopTask();
				int[] sum = new int[car.parts_.Length];
				int[] count = new int[car.parts_.Length];
				for (int i = 0; i < g.developTask_.Size(); i++)
				{
					int[] task = (int[])g.developTask_.ElementAt(i);
					Assert.InRange(task[Group.DTASK_FRAME], 40, g.mecMaxTime_ - 1);
					sum[task[Group.DTASK_TYPE]] += task[Group.DTASK_VALUE];
					count[task[Group.DTASK_TYPE]]++;
				}
				for (int i = 0; i < parts.Length; i++)
				{
					int[] ratio = g.GetDevelopRatio(ad.partsData_[parts[i]].rank_, true);
					Assert.True(count[i] > 0);
					Assert.InRange(sum[i], ratio[0], ratio[1]);
				}
				Assert.Equal(0, count[3]);
			}
		}

		[Fact]
		public void SalePriceFallsWithThePriceBand()
		{
			GameDriver d = NewTeam();
			Car car = ReadyCar(d, 0);
			Assert.Equal(180, car.GetSalePrice());
			car.parts_[0][Car.PARTS_ID] = 0;
			Assert.Equal(210, car.GetSalePrice());
			car.status_[14] = 4949;
			Assert.Equal(2740, car.GetSalePrice());
			car.status_[14] = 4950;
			Assert.Equal(2500, car.GetSalePrice());
			car.status_[14] = 9950;
			Assert.Equal(3000, car.GetSalePrice());
			car.ChangeState(Car.STATE_DEVELOP);
			Assert.Equal(0, car.GetSalePrice());
		}

		[Fact]
		public void RefusalsShowTheirMessages()
		{
			GameDriver d = NewTeam();
			AppData ad = d.Data;
			OpenMainMenu(d, 2);
			K(d, "SELECT");
			Assert.Contains("研究データが不足しています", d.Screen());
			Assert.Equal(ItemData.STATE_FINDED, ad.itemData_[0].state_);

			ad.save_.lngs[0] = 100;
			OpenMachineMenu(d);
			K(d, "SELECT");
			K(d, "SELECT");
			Assert.Contains("お金が足りません", d.Screen());
			K(d, "SELECT");
			K(d, "SOFT2");

			ad.save_.lngs[0] = 3000;
			ad.StartDevelopCar(0, 0, 0, 0);
			OpenMachineMenu(d);
			K(d, "SELECT");
			K(d, "SELECT");
			K(d, "SELECT");
			Assert.Contains("マシンを開発しています", d.Screen());
			K(d, "SELECT");
			Assert.Equal(SubForm.TYPE_DEVCAR_GROUP, d.Type);
			Assert.True(ad.CheckAlreadyEvent(144));
			Assert.Null(ad.garage_[1]);

			ad.garage_[1] = new Car(0, 9, 0, 0);
			OpenMachineMenu(d);
			K(d, "SELECT");
			Assert.Contains("ガレージに空きがありません", d.Screen());
		}

		[Fact]
		public void RaceExperienceLevelsUpCarModelAndFittedParts()
		{
			GameDriver d = NewTeam();
			AppData ad = d.Data;
			Car car = ReadyCar(d, 0);
			car.parts_[0][Car.PARTS_ID] = 0;
			car.parts_[0][Car.PARTS_COMPLETE] = 1;
			car.parts_[1][Car.PARTS_ID] = 6;
			CarData mini = ad.carData_[0];
			int curve = mini.status_[2];
			mini.exp_ = mini.GetLevelExp() - car.GetStatus(8);
			Assert.Equal(2, ad.AddCarExp(car, 4));
			d.Wait(1);
			Talks(d);
			Assert.Equal(1, mini.level_);
			Assert.Equal(1, ad.partsData_[0].level_);
			Assert.Equal(0, ad.partsData_[6].exp_);
			Assert.Equal(SubForm.TYPE_LEVELUP_MACHINE_PARTS, d.Type);
			Assert.Equal(curve + mini.GetLevelUpValue(1)[2], mini.status_[2]);
			d.Wait(80);
			K(d, "SELECT");
			Assert.Equal(0, mini.exp_);
			d.Wait(80);
			K(d, "SELECT");
			Assert.Equal(0, ad.partsData_[0].exp_);
			d.ToRoom();
			Assert.Equal(0, ad.AddCarExp(car, 4));
		}
	}
}
