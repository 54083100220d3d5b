using form;
using game;
using kairo.common.cfg;
using main;
using Xunit;

namespace Program.Tests
{
	// The debug menu (DebugForm), opened from the room with the 0 key when Config.DEBUG_CMD is on.
	public class DebugTests
	{
		// A new game in slot 1, up to the room.
		private static GameDriver NewGameRoom()
		{
			GameDriver d = GameDriver.Start();
			d.Wait(5);
			d.Key("SELECT");
			d.Wait(3);
			d.Key("DOWN");
			d.Key("SELECT");
			d.Wait(10);
			d.Tap(80, 140);
			d.Wait(20);
			Assert.IsType<RoomForm>(d.Top);
			return d;
		}

		[Fact]
		public void DebugMenuCommandsChangeTheGameData()
		{
			bool old = Config.DEBUG_CMD;
			Config.DEBUG_CMD = true;
			try
			{
				GameDriver d = NewGameRoom();
				AppData ad = d.Data;
				ad.garage_[0] = new Car(0, 1, 0);
				int speed = ad.garage_[0].status_[0];
				long money = ad.save_.lngs[0];
				int research = ad.save_.ints[22];
				int year = ad.save_.ints[0];

				d.Key("0");
				Assert.IsType<DebugForm>(d.Top);
				Assert.Contains("研究データ", d.Screen());

				d.Key("RIGHT");
				d.Key("DOWN");
				d.Key("RIGHT");
				d.Key("DOWN");
				d.Key("RIGHT");
				Assert.Equal(money + 1000L, ad.save_.lngs[0]);
				Assert.Equal(research + 10, ad.save_.ints[22]);
				Assert.Equal(year + 1, ad.save_.ints[0]);
				Assert.Contains((year + 2) + " 年", d.Screen());

				// フラグ, 車種, パーツ, エントリー, スポンサー, 規模
				d.Key("DOWN");
				d.Key("DOWN");
				d.Key("SELECT");
				Assert.Equal(255, ad.save_.ints[6] & 255);
				d.Key("DOWN");
				d.Key("SELECT");
				Assert.Contains("車種ALL", d.Screen());
				foreach (data.CarData c in ad.carData_)
				{
					Assert.Equal(1, c.state_);
				}
				d.Key("DOWN");
				d.Key("SELECT");
				foreach (data.PartsData p in ad.partsData_)
				{
					Assert.Equal(2, p.state_);
				}
				d.Key("DOWN");
				d.Key("SELECT");
				foreach (data.EntryData e in ad.entryData_)
				{
					Assert.Equal(1, e.state_);
				}
				d.Key("DOWN");
				d.Key("SELECT");
				foreach (data.SponsorData s in ad.sponsorData_)
				{
					Assert.Equal(1, s.state_);
				}
				d.Key("DOWN");
				d.Key("SELECT");
				Assert.Equal(1, ad.save_.ints[16]);
				Assert.Equal(2, ad.groups_.Length);

				// キャラクタ確認
				d.Key("DOWN");
				d.Key("SELECT");
				d.Wait(1);
				Assert.Contains("キャラ  <<  0 >>", d.Screen());
				d.Key("SOFT2");

				// 車確認: 10色目まで
				d.Key("DOWN");
				d.Key("SELECT");
				d.Key("UP");
				d.Wait(1);
				Assert.Contains(ad.carData_[0].name_, d.Screen());
				Assert.Contains("↑シルバー↓", d.Screen());
				d.Key("SOFT2");

				// マシン強化
				d.Key("DOWN");
				d.Key("SELECT");
				Assert.Equal(speed + 10, ad.garage_[0].status_[0]);

				d.Key("SOFT2");
				Assert.IsType<RoomForm>(d.Top);
			}
			finally
			{
				Config.DEBUG_CMD = old;
			}
		}

		[Fact]
		public void DebugMenuDoesNotOpenWhenOff()
		{
			bool old = Config.DEBUG_CMD;
			Config.DEBUG_CMD = false;
			try
			{
				GameDriver d = NewGameRoom();
				d.Key("0");
				Assert.IsType<RoomForm>(d.Top);
			}
			finally
			{
				Config.DEBUG_CMD = old;
			}
		}
	}
}
