using game;
using java.io;
using Xunit;

namespace Program.Tests
{
	public class CoreTests
	{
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
